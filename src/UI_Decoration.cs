/*
 * Runs the two-step juice-cup decorating panel. Each decoration button records that its step was
 * used, shows the next button and forwards the chosen number as a notification. The stage-two
 * button slides the panel down through its Animator. Finish turns the used steps into the
 * third-stage score, shows it, asks the hearts to refill, adds the straw, and four seconds later
 * posts SM_GoToDrink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_Decoration : MonoBehaviour
{
    public GameObject BtnGotoStage2;
	public GameObject BtnNextToFinish;
	public GameObject ParticleNext;

	public AudioClip ClipFinish;
    public AudioClip ClipClick;
    public AudioClip ClipOk;
    public GameObject AddScore2;

    // Use this for initialization
    void Start ()
    {
		BtnGotoStage2.GetComponent<Image>().enabled=true;
		BtnNextToFinish.GetComponent<Image>().enabled=true;
    }
    public bool isDecoration1 = false;
    public bool isDecoration2 = false;
	
	// Update is called once per frame
	void Update ()
    {
		
	}
 
    public void JuiceCupDecorating_AddDecoration1(int number)
    {
        SoundManager.instance.PlaySingle(this.ClipClick);
        this.isDecoration1=true;
        BtnGotoStage2.GetComponent<Image>().enabled=true;
        NotificationCenter.DefaultCenter().PostNotification(this, "JuiceCupDecorating_AddDecoration1", number);
    }
    public void JuiceCupDecorating_AddDecoration2(int number)
    {
        SoundManager.instance.PlaySingle(this.ClipClick);
        this.isDecoration2 = true;
		BtnNextToFinish.GetComponent<Image>().enabled=true;
        NotificationCenter.DefaultCenter().PostNotification(this, "JuiceCupDecorating_AddDecoration2",number);
    }
    public void JuiceCupDecorating_GoToStage2()
    {
        SoundManager.instance.PlaySingle(this.ClipOk);
        BtnGotoStage2.GetComponent<Image>().enabled = false;
        this.gameObject.GetComponent<Animator>().SetTrigger("UI_GoDown");
    }
    public void JuiceCupDecorating_Finish()
    {
        SoundManager.instance.PlaySingle(this.ClipOk);
        int score = 0;
        // Step one is worth 2 and step two is worth 3, so the score is 0, 2, 3 or 5; using both
        // steps gives 5.
        if (isDecoration1)
        {
            score += 2;
        }

        if (isDecoration2)
        {
            score += 3;
        }

        // Stored before UI_Heart_UpdateHeart is posted, because UI_Heart reads Stage3Score when
        // the stage index is 3 or anything other than 1 or 2.
        GameData2.Stage3Score = score;
        GameObject goAddScore2 = Instantiate(this.AddScore2, new Vector3(57.6f, 0, -1), Quaternion.identity);
        goAddScore2.GetComponent<AddScore3>().SetScore(score);
        NotificationCenter.DefaultCenter().PostNotification(this, "UI_Heart_UpdateHeart");


        SoundManager.instance.PlaySingle(this.ClipFinish);
        BtnNextToFinish.GetComponent<Image>().enabled = false;
        GetComponentInChildren<Canvas> ().enabled = false;

        NotificationCenter.DefaultCenter().PostNotification(this, "JuiceCupDecorating_AddStraw");

        StartCoroutine(this.Start_GoToNext());
    }

    IEnumerator Start_GoToNext()
    {
        Instantiate(this.ParticleNext,new Vector3(57.6f,0,-1), Quaternion.identity);
        // The particle plays for four seconds before the scene handler is told to move on.
        yield return new WaitForSeconds(4.0f);
        NotificationCenter.DefaultCenter().PostNotification(this, "SM_GoToDrink");
    }

}
