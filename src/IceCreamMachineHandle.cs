/*
 * Turns a downward mouse swipe into a pull of the ice cream machine's handle, adding one ice cream
 * ball per pull up to three. Update tracks a press as a small state machine (NULL, TOUCH, ADD) and
 * classifies the swipe once it is long enough. CheckNdo acts only on down swipes and then blocks
 * further pulls until FinishMaking is called. After the third ball, GoToNext plays finishing
 * particles and posts score and next-stage notifications at one-second intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class IceCreamMachineHandle : MonoBehaviour
{
    public string IceCreamBallName = "IceCreamBall";
    public string IceCreamCupName = "IceCreamCup";
    public GameObject ParticleFinish;
    private float fingerBeginX, fingerBeginY;
    private float fingerCurrentX, fingerCurrentY;
    private float fingerSegmentX, fingerSegmentY;
    private int motionStep = 1;
    /// <summary>
    /// Minimum swipe length in pixels, 5% of screen width when the component is created; a 1000 px
    /// wide screen gives 50.
    /// </summary>
    private float fingerActionSensitivity = Screen.width * 0.05f;//滑动的敏感度,在这个基础上减少
    private int fingerTouchState;
    private int FINGER_STATE_NULL = 0;
    private int FINGER_STATE_TOUCH = 1;
    private int FINGER_STATE_ADD = 2;
    private int step = 1;
    private bool canPull = true;
    public AudioClip ClipPullHandle;
    public AudioClip ClipFinish;
    public GameObject TipsFingerDown;


    private bool isShowed = false;
    private GameObject iceCreamCup;

    // Use this for initialization
    void Start()
    {
    Instantiate(TipsFingerDown);

        SoundManager.instance.PlayLongEffect(ClipPullHandle);
    }

    private void showTips()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!isShowed)
        {
            showTips();
        }

        // A press only starts tracking from the NULL state, so one press yields at most one
        // gesture.
        if ((Input.GetKeyDown(KeyCode.Mouse0)) && (fingerTouchState == FINGER_STATE_NULL))
        {
            fingerTouchState = FINGER_STATE_TOUCH;
            fingerBeginX = Input.mousePosition.x;
            fingerBeginY = Input.mousePosition.y;
        }

        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            fingerCurrentX = Input.mousePosition.x;
            fingerCurrentY = Input.mousePosition.y;
            fingerSegmentX = (fingerCurrentX - fingerBeginX);
            fingerSegmentY = (fingerCurrentY - fingerBeginY);
        }
        ////////////////////滑动动作/////////////////////////
        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            // Squared lengths are compared to avoid a square root: a move of (10, -60) gives 3700,
            // above 2500 for a 50 px threshold.
            float fingerSegment = (fingerSegmentX * fingerSegmentX + fingerSegmentY * fingerSegmentY);
            if (fingerSegment > (fingerActionSensitivity * fingerActionSensitivity))
            {
                toAddFingerAction();
            }
        }
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            fingerTouchState = FINGER_STATE_NULL;
        }
    }

    /****************************************
	 *设计状态机
	 ****************************************/
    void toAddFingerAction()
    {
        // Entering ADD stops further classification until the button is released and the state
        // returns to NULL.
        fingerTouchState = FINGER_STATE_ADD;
        string motion = string.Empty;
        //判断前先消除Y轴或X轴的影响
        if (Mathf.Abs(fingerSegmentX) > Mathf.Abs(fingerSegmentY))
        {
            fingerSegmentY = 0F;
        }
        else
        {
            fingerSegmentX = 0F;
        }

        if (fingerSegmentX == 0)
        {
            if (fingerSegmentY > 0)
            {
                motion = "up";
            }
            else
            {
                motion = "down";
            }
        }
        else if (fingerSegmentY == 0)
        {
            if (fingerSegmentX > 0)
            {
                motion = "right";
            }
            else
            {
                motion = "left";
            }
        }
        CheckNdo(motion);
    }
    void CheckNdo(string motion)
    {
        if (!canPull)
        {
            return;
        }

        if (motion == "down")
        {
            canPull = false;
            // step counts pulls from 1. Steps 1 to 3 each make a ball whose Flavor equals the
            // step. step still grows on later down swipes, which then only clear canPull.
            if (step <= 3)
            {
                if (iceCreamCup == null)
                {
                    iceCreamCup = GameObject.Find(IceCreamCupName);
                }

                this.gameObject.GetComponent<Animator>().SetTrigger("PullHandle");

                GameObject iceCreamBall = (GameObject)Instantiate(Resources.Load(IceCreamBallName));
                // Removing the (Clone) suffix keeps the instance name equal to the prefab name.
                iceCreamBall.name = iceCreamBall.name.Replace("(Clone)", string.Empty);

                iceCreamBall.GetComponent<IceCreamBallSprite>().Flavor = step;
                iceCreamBall.transform.parent = iceCreamCup.transform;
                if (step == 3)
                {
                    SoundManager.instance.PlaySingle(ClipFinish);
                    StartCoroutine(GoToNext());
                }
            }
            step = step + 1;
        }
    }
    IEnumerator GoToNext()
    {

        yield return new WaitForSeconds(1.0f);
        // The first burst appears at a fixed world point, the second at the handle.
        Instantiate(ParticleFinish, new Vector3(19.19f, 0, -7), Quaternion.identity);

        yield return new WaitForSeconds(1.0f);
        Instantiate(ParticleFinish, this.gameObject.transform.position, Quaternion.identity);

        NotificationCenter.DefaultCenter().PostNotification(this, "IceCreamPourManager_Score");
        yield return new WaitForSeconds(1.0f);
        NotificationCenter.DefaultCenter().PostNotification(this, "SM_LoadNextStage");
    }
    public void FinishMaking()
    {
        canPull = true;

    }
}
