/*
 * Runs the shelf memory test. After 30 seconds it hides each Finish-tagged sprite at 0.4 s
 * intervals, then reveals each Player-tagged sprite at 0.1 s intervals. Each
 * TestA42GameManager_Right notification carries a bool. After six notifications, six rights post
 * WinTheGame. Otherwise RightShelf is shown, ClipVoiceError plays and Test_A_4_2 reloads two
 * seconds later. Peeking only shows RightShelf.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestA42GameManager :MonoBehaviour
{
	public GameObject RightShelf;
	public GameObject LeftShelf;
	public GameObject Timer;
	public AudioClip ClipVoiceIntro;
	public AudioClip ClipVoiceError;
	int Count;
	int RightCount;
	void Start ()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"TestA42GameManager_Right");
		NotificationCenter.DefaultCenter().AddObserver(this,"GameManagerA11_LookAtAnswer");
		StartCoroutine(Start_Hide());
	}

	IEnumerator Start_Hide()
	{

		yield return new WaitForSeconds(30);
		var slots = GameObject.FindGameObjectsWithTag("Finish");

		foreach (var slot in slots)
		{
			yield return new WaitForSeconds(0.4f);
			slot.GetComponent<SpriteRenderer>().enabled = false;
		}
		
		var players = GameObject.FindGameObjectsWithTag("Player");
		foreach (var player in players)
		{
			yield return new WaitForSeconds(0.1f);
			player.GetComponent<SpriteRenderer>().enabled = true;
		}
	}

	void GameManagerA11_LookAtAnswer()
	{
		RightShelf.SetActive(true);
	}

	void TestA42GameManager_Right(Notification noti)
	{
		// noti.data must hold a boxed bool, or this cast throws.
		bool Right = (bool)noti.data;
		Count++;
		if(Right)
		{
			RightCount++;
			Debug.Log("Count"+Count);
			Debug.Log("RightCount"+RightCount);
		}
		// For example, 5 right out of 6 fails. Count keeps rising, so any later notification
		// enters this branch again.
		if(Count>=6)
		{
			if(RightCount>=6)
			{
				Debug.Log("正确");
				NotificationCenter.DefaultCenter().PostNotification(this,"WinTheGame");
			}
			else
			{
				Debug.Log("错误");
				RightShelf.SetActive(true);
				Debug.Log("三秒钟进入下一步");
				StartCoroutine(Start_Reload());
			}
		}


	}

	IEnumerator Start_Reload()
	{
		SoundManager.instance.PlayChannel2(ClipVoiceError);
		yield return new WaitForSeconds(2f);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Test_A_4_2");
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
