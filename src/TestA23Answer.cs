/*
 * Public hooks that play one of Clips on sound channel 2 and post TestA23Manager_Finish, which
 * TestA23Manager turns into a win unless the player peeked.
 */
using UnityEngine;

public class TestA23Answer : MonoBehaviour {
	public AudioClip[] Clips;

	void Start ()
	{

	}

	public void PlaySound(int index)
	{
		// This guards only against a null or empty array; index must still be below Clips.Length.
		if(Clips != null && Clips.Length > 0)
		{
			SoundManager.instance.PlayChannel2(Clips[index]);
		}
		Debug.Log("index:"+index);
	}

	public void Finish()
	{
		NotificationCenter.DefaultCenter ().PostNotification (this, "TestA23Manager_Finish");
	}


	// Update is called once per frame
	void Update ()
	{

	}
}
