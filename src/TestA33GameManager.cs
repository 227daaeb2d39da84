/*
 * Runs the orange-balance puzzle in steps. Balance1 appears two seconds after start, FinishStep1
 * shows Balance2, and FinishStep2 shows the interactive Balance and the Orange. Each AddOrange
 * reveals the next orange on the board and raises count. The confirm button's CheckBalance then
 * compares count with eight. Peeking reveals ObjectsPeekAnswer and sets the balance level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestA33GameManager : MonoBehaviour {
	public GameObject Balance1;
	public GameObject Balance2;
	public GameObject Balance;

	public GameObject Orange;
	public GameObject[] OrangesOnBoard;
	public AudioClip ClipVoiceWrongKeeptrying;
	public AudioClip ClipVoiceWrong;
	public GameObject[] ObjectsPeekAnswer;//偷看后显示的信息
	int count;
	void Start()
	{
		
		NotificationCenter.DefaultCenter().AddObserver(this,"TestA33GameManager_FinishStep1");
		NotificationCenter.DefaultCenter().AddObserver(this,"TestA33GameManager_FinishStep2");
		NotificationCenter.DefaultCenter().AddObserver(this,"TestA33GameManager_AddOrange");
		NotificationCenter.DefaultCenter().AddObserver(this,"TestA33GameManager_CheckBalance");
		NotificationCenter.DefaultCenter().AddObserver(this,"GameManagerA11_LookAtAnswer");
		StartCoroutine(Start_Delay(2));
	}

	IEnumerator Start_Delay(float Seconds)
	{
		yield return new WaitForSeconds(Seconds);
		Balance1.SetActive(true);
	}

	void GameManagerA11_LookAtAnswer()
	{
		foreach(var peekObject in ObjectsPeekAnswer)
		{
			peekObject.GetComponent<SpriteRenderer>().enabled = true;
		}
		Balance.GetComponent<Animator> ().SetTrigger ("Middle");//平衡
	}

	void TestA33GameManager_FinishStep1()
	{
		Balance2.SetActive(true);
	}
	
	void TestA33GameManager_FinishStep2()
	{
		Balance.SetActive(true);
		Orange.SetActive(true);
	}
	
	void TestA33GameManager_CheckBalance()
	{
		// Only exactly eight wins. With count 9 the balance tips right, the keep-trying voice
		// plays and Test_A_3_3 reloads after 1.5 s. With count 5 it tips left and only
		// ClipVoiceWrong plays, so more oranges can still be added.
		if(count > 8)
		{
			Balance.GetComponent<Animator>().SetTrigger("Right");
			SoundManager.instance.PlayChannel2(ClipVoiceWrongKeeptrying);
			StartCoroutine(ReloadScene(1.5f));
			Debug.Log("错的声音");
		}
		else if(count < 8)
		{
			Balance.GetComponent<Animator>().SetTrigger("Left");
			SoundManager.instance.PlayChannel2(ClipVoiceWrong);
			Debug.Log("错的声音");
		}
		else if(count == 8)
		{
			Balance.GetComponent<Animator>().SetTrigger("Middle");
			Debug.Log("对的声音");
			NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
		}
	}
	
	IEnumerator ReloadScene(float Seconds)
	{
		yield return new WaitForSeconds(Seconds);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Test_A_3_3");
	}
	
	void TestA33GameManager_AddOrange()
	{
		// count is also the index of the next board slot. Adding one more orange than
		// OrangesOnBoard has entries throws here.
		OrangesOnBoard[count].GetComponent<SpriteRenderer>().enabled = true;
		count++;

	}
	void Update()
	{
		
	}
}
