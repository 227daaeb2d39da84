/*
 * Listens for two notifications. GameManagerA21_Win waits 0.5 s, deactivates every active object
 * tagged Line and posts WinTheGame. GameManagerA11_LookAtAnswer sets every ImgAnswer image's color
 * to white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManagerA21 : MonoBehaviour {
    public Image[] ImgAnswer;
	// Use this for initialization
	void Start () {
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA11_LookAtAnswer");

        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA21_Win");
    }

    private void GameManagerA21_Win()
    {
        StartCoroutine(Start_GameManagerA21_Win());
    }

    IEnumerator Start_GameManagerA21_Win()
    {
        yield return new WaitForSeconds(0.5f);

        GameObject[] lines = GameObject.FindGameObjectsWithTag("Line");
        foreach(GameObject line in lines)
        {
            line.SetActive(false);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
    }

    /// <summary>
    /// An Image's color tints its sprite, so white shows each answer image in its sprite's own
    /// colors.
    /// </summary>
    private void GameManagerA11_LookAtAnswer()
    {
        foreach (Image image in ImgAnswer)
        {
            image.GetComponent<Image>().color = Color.white;
        }
    }

	// Update is called once per frame
	void Update () {
		
	}
}
