/*
 * Runs a three-stage matching game. After a 1.5 s delay only Stage1 is shown. Match notifications
 * carry a point letter. For that point, every candidate object except the one named as the correct
 * frame is destroyed, and StageCorrectCount goes up. Stage 1 moves on at 2 matches and stages 2
 * and 3 at 3. Each transition waits 1 s, triggers the board animation, changes the camera
 * background, shows the next stage, then after another second hides the previous one and resets
 * the count. Stage 3 ends by posting WinTheGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManagerA113 : MonoBehaviour {

    public GameObject Stage1;
    public GameObject Stage2;
    public GameObject Stage3;

    public Color Stage2Color;
    public Color Stage3Color;

    public GameObject AnswerTips;
    public GameObject TwoCircleBG;

    // 第一关框框
    public string CorrectAnswerFrameS1A = "TestA131FlowerS1A2";

    public string CorrectAnswerFrameS1B = "TestA131HeartS1B3";
    // 第二关框框
    public string CorrectAnswerFrameS2A = "TestA131FlowerS2A2";

    public string CorrectAnswerFrameS2B = "TestA131FlowerS2B1";

    public string CorrectAnswerFrameS2C = "TestA131FlowerS2C3";

    // 第三关框框
    public string CorrectAnswerFrameS3A = "TestA131FlowerS3A2";

    public string CorrectAnswerFrameS3B = "TestA131FlowerS3B3";

    public string CorrectAnswerFrameS3C = "TestA131FlowerS3C3";

    /// <summary>
    /// Candidate objects per stage and point. On a match, each entry whose name differs from that
    /// point's CorrectAnswerFrame string is destroyed, leaving only the correct one in the scene.
    /// </summary>
    public GameObject[] S1As;
    public GameObject[] S1Bs;

    public GameObject[] S2As;
    public GameObject[] S2Bs;
    public GameObject[] S2Cs;

    public GameObject[] S3As;
    public GameObject[] S3Bs;
    public GameObject[] S3Cs;

    /// <summary>
    /// Matches counted in the current stage. A repeated letter counts again, so this tracks
    /// notifications rather than distinct points.
    /// </summary>
    int StageCorrectCount = 0;

    public int StageIndex = 1;
    public GameObject GoBoard;

    public Camera MainCamera;
    // Use this for initialization
    void Start () {
        StartCoroutine(Start_Delay(1.5f));
        // Observers are registered by method name. The match handlers expect Notification data to
        // be a string.
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA113_S1Match");
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA113_S2Match");
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA113_S3Match");
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA11_LookAtAnswer");
    }

    IEnumerator Start_Delay(float Seconds)
    {
        Stage1.SetActive(false);
        Stage2.SetActive(false);
        Stage3.SetActive(false);
        yield return new WaitForSeconds(Seconds);
        Stage1.SetActive(true);
        Stage2.SetActive(false);
        Stage3.SetActive(false);
    }

    private void GameManagerA113_S1Match(Notification noti)
    {
        // A letter other than A or B changes nothing but still reaches the count check below.
        string arrivalPoint = (string)noti.data;
        if(arrivalPoint == "A")
        {
            foreach(GameObject go in S1As)
            {
                if(go.name != CorrectAnswerFrameS1A)
                {
                    Destroy(go);
                }
            }
            StageCorrectCount++;
        }
        else if (arrivalPoint == "B")
        {
            foreach (GameObject go in S1Bs)
            {
                if (go.name != CorrectAnswerFrameS1B)
                {
                    Destroy(go);
                }
            }
            StageCorrectCount++;
        }

        // Exactly 2 starts the transition. For example, A then B gives 2 and starts it once. A
        // third notification makes 3 and does not start it again.
        if(StageCorrectCount == 2)
        {
            StartCoroutine(StartMoveToStage2());
        }
    }

    /// <summary>
    /// Stage2 is activated before Stage1 is hidden, so both are active for about one second. The
    /// count is reset only at the end, so matches posted during that second add to the old count.
    /// </summary>
    IEnumerator StartMoveToStage2()
    {
        yield return new WaitForSeconds(1);
        GoBoard.GetComponent<Animator>().SetTrigger("MoveToStage2");
        MainCamera.backgroundColor = Stage2Color;
        Stage2.SetActive(true);

        yield return new WaitForSeconds(1);
        Stage1.SetActive(false);
        StageCorrectCount = 0;

        Debug.Log("触发下一关");
    }

    /// <summary>
    /// Same pattern as stage 1 with a third point, C. Three matches lead to stage 3.
    /// </summary>
    private void GameManagerA113_S2Match(Notification noti)
    {
        string arrivalPoint = (string)noti.data;
        if (arrivalPoint == "A")
        {
            foreach (GameObject go in S2As)
            {
                if (go.name != CorrectAnswerFrameS2A)
                {
                    Destroy(go);
                }
            }
            StageCorrectCount++;
        }
        else if (arrivalPoint == "B")
        {
            foreach (GameObject go in S2Bs)
            {
                if (go.name != CorrectAnswerFrameS2B)
                {
                    Destroy(go);
                }
            }
            StageCorrectCount++;
        }
        else if (arrivalPoint == "C")
        {
            foreach (GameObject go in S2Cs)
            {
                if (go.name != CorrectAnswerFrameS2C)
                {
                    Destroy(go);
                }
            }
            StageCorrectCount++;
        }
        Debug.Log("StageCorrectCount " + StageCorrectCount);
        // Uses == like stage 1, so only the notification that brings the count to exactly 3 starts
        // the transition.
        if (StageCorrectCount == 3)
        {
            StartCoroutine(StartMoveToStage3());
        }
    }

    IEnumerator StartMoveToStage3()
    {
        yield return new WaitForSeconds(1);
        GoBoard.GetComponent<Animator>().SetTrigger("MoveToStage3");
        MainCamera.backgroundColor = Stage3Color;
        Stage3.SetActive(true);

        yield return new WaitForSeconds(1);
        Stage2.SetActive(false);
        StageCorrectCount = 0;

        Debug.Log("触发下一关");
    }

    private void GameManagerA113_S3Match(Notification noti)
    {
        string arrivalPoint = (string)noti.data;
        if (arrivalPoint == "A")
        {
            foreach (GameObject go in S3As)
            {
                if (go.name != CorrectAnswerFrameS3A)
                {
                    Destroy(go);
                }
            }
            StageCorrectCount++;
        }
        else if (arrivalPoint == "B")
        {
            foreach (GameObject go in S3Bs)
            {
                if (go.name != CorrectAnswerFrameS3B)
                {
                    Destroy(go);
                }
            }
            StageCorrectCount++;
        }
        else if (arrivalPoint == "C")
        {
            foreach (GameObject go in S3Cs)
            {
                if (go.name != CorrectAnswerFrameS3C)
                {
                    Destroy(go);
                }
            }
            StageCorrectCount++;
        }
        // The match that brings stage 3's count to 3 ends the game one second later through
        // StartFinish.
        if (StageCorrectCount == 3)
        {
            StartCoroutine(StartFinish());
        }
    }

    IEnumerator StartFinish()
    {
        yield return new WaitForSeconds(1);
    NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
    }
	
    /// <summary>
    /// Public and parameterless, called through the GameManagerA11_LookAtAnswer registration. It
    /// reveals the answer tips and hides TwoCircleBG.
    /// </summary>
    public void GameManagerA11_LookAtAnswer()
    {
        AnswerTips.SetActive(true);

        TwoCircleBG.SetActive(false);
    }
	// Update is called once per frame
	void Update () {
		
	}
}
