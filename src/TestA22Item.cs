/*
 * UI item with tint handlers. Enter, down, up and exit set this Image and Child's Image to
 * ColorOver, ColorClick or ColorNormal. Clicking a wrong item plays its name clip and can be
 * repeated. Clicking the answer plays its description, locks further clicks and posts
 * TestA22GameManager_Next 1.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestA22Item : MonoBehaviour {
    public bool IsAnswer;
    public GameObject Child;
    public GameObject ParticleCelebrate;
    public AudioClip ClipDescription;
    public AudioClip ClipName;
    bool canClicked = true;

    public Color ColorOver;
     public Color ColorClick;

    public Color ColorNormal;

    // Use this for initialization
    void Start () {
		
	}

    public void OnItemClick()
    {
        if (canClicked)
        {
            StartCoroutine(StartClick());
        }
    }

    IEnumerator StartClick()
    {
        if (!IsAnswer)
        {
            SoundManager.instance.PlayChannel2(ClipName);
        }
        else
        {
            // Cleared before the wait, so clicks during the 1.5 s cannot post Next twice. Nothing
            // here sets it back, so the answer item responds once.
            canClicked = false;
            SoundManager.instance.PlayChannel2(ClipDescription);
            yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(1);
            NotificationCenter.DefaultCenter().PostNotification(this, "TestA22GameManager_Next");
        }
    }

    public void OnItemEnter()
    {
        this.gameObject.GetComponent<Image>().color = ColorOver;
        Child.GetComponent<Image>().color = ColorOver;
    }

    /// <summary>
    /// Up restores ColorNormal even while the pointer is still over the item.
    /// </summary>
    public void OnItemUp()
    {
        this.gameObject.GetComponent<Image>().color = ColorNormal;
        Child.GetComponent<Image>().color = ColorNormal;
    }

    public void OnItemDown()
    {
        this.gameObject.GetComponent<Image>().color = ColorClick;
        Child.GetComponent<Image>().color = ColorClick;
    }

    public void OnItemExit()
    {
        this.gameObject.GetComponent<Image>().color = ColorNormal;
        Child.GetComponent<Image>().color = ColorNormal;
    }

	// Update is called once per frame
	void Update () {
		
	}
}
