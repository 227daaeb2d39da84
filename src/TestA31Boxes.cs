/*
 * Drives the counting animation. TestA31Boxes_StartCount, which a correct TestA31Item click posts,
 * fires the StartCount trigger and plays ClipCount. Peeking sets Peeked and starts the same count.
 * Finish, called from outside, posts WinTheGame only if the player did not peek, and plays
 * ClipCelebrate in either case. PlaySound plays Clips[index] on channel 2.
 */
using UnityEngine;

public class TestA31Boxes : MonoBehaviour {
	public AudioClip[] Clips;
	public AudioClip ClipCelebrate;
	public bool Peeked;
	public AudioClip ClipCount;
	void Start () {
		NotificationCenter.DefaultCenter().AddObserver(this,"TestA31Boxes_StartCount");
		NotificationCenter.DefaultCenter().AddObserver(this,"TestA23Manager_Finish");
		NotificationCenter.DefaultCenter ().AddObserver (this, "GameManagerA11_LookAtAnswer");
	}
	// Update is called once per frame
	void Update () {
	
	}

	void GameManagerA11_LookAtAnswer()
	{
		Peeked=true;
		TestA31Boxes_StartCount();
	}

	void TestA31Boxes_StartCount()
	{
		this.gameObject.GetComponent<Animator>().SetTrigger("StartCount");
		SoundManager.instance.PlayChannel2(ClipCount);
	}
	public void Finish()
	{
		if(!Peeked)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
		}
		SoundManager.instance.PlayChannel2 (ClipCelebrate);
	}

	public void PlaySound(int index)
	{
		if(Clips!= null && Clips.Length>0)
		{
			SoundManager.instance.PlayChannel2(Clips[index]);
		}
		Debug.Log("index:"+index);
	}
}
