/*
 * Plays ClipVoice on start. FinishStep1 and FinishStep2 post the notifications that make
 * TestA33GameManager show Balance2, and then the Balance with the Orange.
 */
using UnityEngine;

public class TestA33PlaySound : MonoBehaviour {
	public AudioClip ClipVoice;

	void Start () {
		SoundManager.instance.PlayChannel2(ClipVoice);
	}
	
	public void FinishStep1()
	{
		NotificationCenter.DefaultCenter().PostNotification(this,"TestA33GameManager_FinishStep1");
	}
	public void FinishStep2()
	{
		NotificationCenter.DefaultCenter().PostNotification(this,"TestA33GameManager_FinishStep2");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
