/*
 * Coordinates a question-then-answer flow through notifications registered in Awake, so the
 * observers exist before other scripts' Start methods run. Next hides the timer canvas, disables
 * every ZoomWhenIClick under QuetionBG, plays the board's MoveToOne animation and enables every
 * AnswerObject under AnswerBoard. LookAtAnswer destroys the Timer object and plays MoveToTwo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMangerA11 : MonoBehaviour {
    public GameObject QuetionBG;
    public GameObject AnswerBoard;

    public Canvas CVSTimer;
    public GameObject Timer;
    public GameObject GoBoard;
	// Use this for initialization
	void Awake () {
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA11_Next");

        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA11_Finish");

        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA11_LookAtAnswer");
    }

    private void GameManagerA11_LookAtAnswer()
    {
        // The Timer is gone for the rest of the scene. A repeated LookAtAnswer only re-triggers
        // MoveToTwo.
        Destroy(this.Timer);
        GoBoard.GetComponent<Animator>().SetTrigger("MoveToTwo");
    }

    IEnumerator Start_LookAtAnswer()
    {
        GoBoard.GetComponent<Animator>().SetTrigger("MoveToTwo");

        yield return new WaitForSeconds(1);

    }

    void GameManagerA11_Next()
    {
        // 关闭倒计时
        CVSTimer.enabled = false;

        // Disabling each ZoomWhenIClick stops its Update calls on the question pictures.
        ZoomWhenIClick[] questionPictures = QuetionBG.GetComponentsInChildren<ZoomWhenIClick>();
        foreach (ZoomWhenIClick c in questionPictures)
        {
            c.enabled = false;
        }

        // 向左移动
        GoBoard.GetComponent<Animator>().SetTrigger("MoveToOne");

        // 开启小答题按钮

        AnswerObject[] answers = AnswerBoard.GetComponentsInChildren<AnswerObject>();
        // A disabled AnswerObject gets no Update calls, so enabling the tiles here is what lets
        // them react to clicks.
        foreach (AnswerObject answer in answers)
        {
            answer.enabled = true;
        }
    }

    void GameManagerA11_Finish()
    {

    }
	// Update is called once per frame
	void Update () {
		
	}
}
