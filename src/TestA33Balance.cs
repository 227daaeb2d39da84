/*
 * Plays ClipQuestion on start. It rebroadcasts each 2D trigger entry and exit as Enter and Exit
 * notifications carrying the other GameObject, which each TestA33Orange compares with itself.
 */
using UnityEngine;

public class TestA33Balance : MonoBehaviour {

	public AudioClip ClipQuestion;
	void Start () {
		SoundManager.instance.PlayChannel2(ClipQuestion);
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter2D(Collider2D other)
	{
		NotificationCenter.DefaultCenter().PostNotification(this,"Enter",other.gameObject);

	}

	void OnTriggerExit2D(Collider2D other)
	{
		NotificationCenter.DefaultCenter().PostNotification(this,"Exit",other.gameObject);
	}
}
