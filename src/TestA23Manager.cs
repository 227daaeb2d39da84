/*
 * Reacts to three notifications. A right choice swaps GoChoose for GoRights after half a second.
 * Peeking swaps them at once and sets Peeked. Because of this flag, the later
 * TestA23Manager_Finish posts WinTheGame only if the player never looked at the answer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestA23Manager : MonoBehaviour {

	public GameObject GoRights;
	public GameObject GoChoose;
	public bool Peeked;
	void Start()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"TestA23Manager_Right");
		NotificationCenter.DefaultCenter().AddObserver(this,"TestA23Manager_Finish");
		NotificationCenter.DefaultCenter().AddObserver(this,"GameManagerA11_LookAtAnswer");
	}

	void TestA23Manager_Right()
	{
		StartCoroutine(StartRight());
	}

	void GameManagerA11_LookAtAnswer()
	{
		Peeked=true;
		GoChoose.SetActive(false);
		GoRights.SetActive(true);
	}

	void TestA23Manager_Finish()
	{
		if(!Peeked)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
		}
	}

	IEnumerator StartRight()
	{
		yield return new WaitForSeconds(0.5f);
		GoChoose.SetActive(false);
		GoRights.SetActive(true);
	}
	// Update is called once per frame
	void Update () {
	
	}

}
