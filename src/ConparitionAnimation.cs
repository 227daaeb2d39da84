/*
 * Finish posts the WinTheGame notification; PlaySound has an empty body.
 */
using UnityEngine;

public class ConparitionAnimation : MonoBehaviour {
	public AudioClip ClipGaGa;

	void Start () {
	
	}
	
	public void PlaySound()
	{
	}

	public void Finish()
	{
		NotificationCenter.DefaultCenter ().PostNotification (this, "WinTheGame");
	}

	void Update () {
	
	}
}
