/*
 * Runs the TestA12 scene. Charactor is activated 2 s after Start, and Stage2 triggers the board's
 * Stage2 animation. Each Count notification adds one, and the fourth and later ones post
 * WinTheGame. LookAtAnswer hides the sprite of every active Player-tagged item whose TestA12Item
 * is not an answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestA12GameManager : MonoBehaviour {
    public GameObject StageBoard;
    public GameObject Charactor;
    int Count;
	// Use this for initialization
	void Start () {
        NotificationCenter.DefaultCenter().AddObserver(this, "TestA12GameManager_Count");
        NotificationCenter.DefaultCenter().AddObserver(this, "TestA12GameManager_Stage2");

        NotificationCenter.DefaultCenter().AddObserver(this, "TestA12GameManager_Stage2");
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA11_LookAtAnswer");
        StartCoroutine(Start_Delay(2));
    }

    IEnumerator Start_Delay(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);
        Charactor.SetActive(true);
    }

    private void TestA12GameManager_Stage2()
    {
        StageBoard.GetComponent<Animator>().SetTrigger("Stage2");
    }

    private void GameManagerA11_LookAtAnswer()
    {
        GameObject[] items = GameObject.FindGameObjectsWithTag("Player");
        foreach(GameObject item in items)
        {
            // Every object tagged Player must carry a TestA12Item and a SpriteRenderer. Answer
            // items keep their sprites.
            if(item.GetComponent<TestA12Item>().IsAnswer == false)
            item.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    private void TestA12GameManager_Count()
    {
        Count++;

        // Uses >=, so a fifth or later count posts WinTheGame again.
        if(Count >= 4)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
