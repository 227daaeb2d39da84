/*
 * Judges the choice dropped into the circle. A "TestA51Circle_Answer" notification carries the
 * InnerCircleOption object. A right choice fires the "Right" animator trigger, hides every "Shop"
 * object that is not an answer and posts "WinTheGame" eight seconds later. A wrong choice is
 * destroyed and ClipWrong plays. "GameManagerA11_LookAtAnswer" runs the right-answer path without
 * any drop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestA51Circle : MonoBehaviour
{
    public AudioClip[] ClipVoices;
    public AudioClip ClipWrong;
    
	// Use this for initialization
	void Start ()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "TestA51Circle_Answer");
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA11_LookAtAnswer");

    }

    void GameManagerA11_LookAtAnswer()
    {
        Debug.Log ("GameManagerA11_LookAtAnswer()");
        gameObject.GetComponent<Animator>().SetTrigger("Right");
        GameObject[] goShops = GameObject.FindGameObjectsWithTag("Shop");
        foreach (GameObject goShop in goShops)
        {
            if (!goShop.GetComponent<InnerCircleOption>().IsAnswer)
            {
                goShop.SetActive(false);
            }
        }
        StartCoroutine(Start_Win());
    }
    
    void TestA51Circle_Answer(Notification noti)
    {
        Debug.Log ("TestA51Circle_Answer(Notification noti)");
        GameObject goShop = (GameObject)noti.data;
        bool isAnswer = goShop.GetComponent<InnerCircleOption>().IsAnswer;
        if (isAnswer)
        {
            gameObject.GetComponent<Animator>().SetTrigger("Right");
            // Every "Shop" object must carry InnerCircleOption, and FindGameObjectsWithTag skips
            // inactive objects, so shops hidden earlier stay hidden.
            GameObject[] goShops = GameObject.FindGameObjectsWithTag("Shop");
            foreach (GameObject goshop in goShops)
            {
                if (!goshop.GetComponent<InnerCircleOption>().IsAnswer)
                {
                    goshop.SetActive(false);
                }
            }
            StartCoroutine(Start_Win());
        }
        else
        {
            // Removing the wrong choice clears the circle area for another attempt.
            Destroy(goShop);
            SoundManager.instance.PlayChannel2(ClipWrong);
            Debug.Log ("错误");
        }
    }
    
    IEnumerator Start_Win()
    {
        yield return new WaitForSeconds(8.0f);
        NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
    }
    
    public void PlaySound(int Index)
    {
        // Index must lie inside ClipVoices, or the array access throws.
        SoundManager.instance.PlayChannel2(ClipVoices[Index]);
    }
    
    public void Finish()
    {
        Debug.Log ("完成Finish()");
    }
    
    // Update is called once per frame
    void Update()
    {
    }
}
