using UnityEngine;

public class PourFruitSound : MonoBehaviour
{
	public AudioClip ClipPour;

	// Use this for initialization
	void Start ()
	{
		SoundManager.instance.PlayLongEffect (ClipPour);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
