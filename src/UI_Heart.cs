/*
 * Draws three hearts whose fill shows each stage's score as a share of GameData2.TotalScore. In
 * the IceCream app's first restaurant, Start sets all three from the stored scores. Otherwise the
 * hearts keep their scene values until a UI_Heart_UpdateHeart notification animates the current
 * stage's heart upward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_Heart : MonoBehaviour
{
    public GameObject Heart1Content;
    public GameObject Heart2Content;
    public GameObject Heart3Content;

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "UI_Heart_UpdateHeart");
    }
    // Use this for initialization
    void Start ()
    {
        if (GameData2.AppName == "IceCream" && GameData2.RestaurantIndex == 1)
        {

            Image image = this.Heart1Content.GetComponent<Image>();
            image.fillAmount = GameData2.Stage1Score / GameData2.TotalScore;
            image = this.Heart2Content.GetComponent<Image>();
            image.fillAmount = GameData2.Stage2Score / GameData2.TotalScore;
            image = this.Heart3Content.GetComponent<Image>();
            image.fillAmount = GameData2.Stage3Score / GameData2.TotalScore;
        }
	}

    void UI_Heart_UpdateHeart()
    {
        StartCoroutine(this.UpdateHeart());
    }

    IEnumerator UpdateHeart()
    {
        Image image;
        int score;
        // Stage index 3 and any other unexpected value both use the third heart.
        switch (GameData2.CurrentStageIndex)
        {
            case 1:
                image = this.Heart1Content.GetComponent<Image>();
                score = GameData2.Stage1Score;
                break;
            case 2:
                image = this.Heart2Content.GetComponent<Image>();
                score = GameData2.Stage2Score;
                break;
            case 3:
                image = this.Heart3Content.GetComponent<Image>();
                score = GameData2.Stage3Score;
                break;
            default:
                image = this.Heart3Content.GetComponent<Image>();
                score = GameData2.Stage3Score;
                break;
        }

        float currentFill = image.fillAmount;
        float targetFill = 0;
        targetFill=score/GameData2.TotalScore;
        // Steps up by 0.02 every 0.02 s from the current fill toward the target, so going from 0
        // to 0.6 takes about 30 steps, or 0.6 s. The fill only ever rises: a target below the
        // current fill leaves the heart unchanged, and the animation stops at the last step not
        // above the target.
        for (float f = currentFill; f <=targetFill; f += 0.02f)
        {
            yield return new WaitForSeconds(0.02f);
            image.fillAmount=f;
        }
        yield return null;
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
