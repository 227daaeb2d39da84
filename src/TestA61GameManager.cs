/*
 * Runs a find-the-items round. On start it hides the sprite of every object tagged InteractObject
 * for two seconds, then shows them again. A "GameManagerA11_Right" notification carries a clicked
 * item's name and sets one of four found flags. Once all four flags are set, it posts
 * "WinTheGame". A "GameManagerA11_LookAtAnswer" notification shows only the items marked IsAnswer,
 * then posts "WinTheGame" after 0.8 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestA61GameManager : MonoBehaviour
{
    private void Awake()
    {
        // The observers are registered in Awake, so they are already listening before any Start
        // method in the scene posts.
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA11_Right");
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA11_LookAtAnswer");
    }


    private bool AppleFound, ToyCarFound, FlowerFound, BellFound;

    public string TargetName1, TargetName2, TargetName3, TargetName4;


    void Start()
    {
        StartCoroutine(Delay_Start());
    }

    IEnumerator Delay_Start()
    {
        GameObject[] goes = GameObject.FindGameObjectsWithTag("InteractObject");
        foreach (GameObject go in goes)
        {
            go.GetComponent<SpriteRenderer>().enabled = false;
        }


        yield return new WaitForSeconds(2);
        foreach (GameObject go in goes)
        {
            go.GetComponent<SpriteRenderer>().enabled = true;
        }

        yield break;
    }

    void GameManagerA11_LookAtAnswer()
    {
        StartCoroutine(StartLookAtAnswer());
    }

    IEnumerator StartLookAtAnswer()
    {
        GameObject[] goes = GameObject.FindGameObjectsWithTag("InteractObject");
        foreach (GameObject go in goes)
        {
            // Every object tagged InteractObject needs a TestA61Item, or this line throws.
            if (go.GetComponent<TestA61Item>().IsAnswer)
            {
                go.GetComponent<SpriteRenderer>().enabled = true;
            }
            else
            {
                go.GetComponent<SpriteRenderer>().enabled = false;
            }
        }

        yield return new WaitForSeconds(0.8f);

        NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");


        yield break;
    }

    void GameManagerA11_Right(Notification noti)
    {
        string itemName = (string)noti.data;
        // Only the item name is lowercased, so the TargetNames must be lowercase to match. For
        // example, "Apple_01" becomes "apple_01", which contains "apple" but not "Apple".
        if (itemName.ToLower().Contains(TargetName1))
        {
            AppleFound = true;
        }
        else if (itemName.ToLower().Contains(TargetName2))
        {
            ToyCarFound = true;
        }

        if (itemName.ToLower().Contains(TargetName3))
        {
            FlowerFound = true;
        }
        if (itemName.ToLower().Contains(TargetName4))
        {
            BellFound = true;
        }

        // The flags are booleans, so finding the same item twice does not count twice.
        if (AppleFound && ToyCarFound && FlowerFound && BellFound)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
        }

    }

    void Update()
    {

    }
}
