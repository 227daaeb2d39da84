/*
 * Runs two phases. Both canvases are hidden for 3 s, then phase 1 shows. Each
 * TestA22GameManager_Next waits 1.5 s and adds one. The first swaps to phase 2, and the second and
 * later hide both canvases and post WinTheGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestA22GameManager : MonoBehaviour {
    int Count = 0;
    public Canvas CvsPhase1;
    public Canvas CvsPhase2;
    // Use this for initialization
    void Start () {
        NotificationCenter.DefaultCenter().AddObserver(this, "TestA22GameManager_Next");
        StartCoroutine(Start_Show());
    }

    IEnumerator Start_Show()
    {
        CvsPhase1.enabled = false;
        CvsPhase2.enabled = false;
        yield return new WaitForSeconds(3);
        CvsPhase1.enabled = true;
    }

    private void TestA22GameManager_Next()
    {
        StartCoroutine(Start_Next());
    }

    IEnumerator Start_Next()
    {
        yield return new WaitForSeconds(1.5f);

        // Counting happens after the wait, so two notifications within 1.5 s still advance one
        // phase each, in order.
        Count++;

        if (Count == 1)
        {
            CvsPhase1.GetComponent<Canvas>().enabled = false;
            CvsPhase2.GetComponent<Canvas>().enabled = true;
        }
        else if(Count >= 2)
        {
            CvsPhase1.GetComponent<Canvas>().enabled = false;
            CvsPhase2.GetComponent<Canvas>().enabled = false;
            NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
