/*
 * Handles taps on one item in a paired spot-the-item puzzle. Every instance casts a ray on each
 * press and stores the name of any hit collider tagged InteractObject. Only the instance with that
 * name acts on the next release. A correct item plays ClipRight and posts "GameManagerA11_Right"
 * with its name. It then spawns a one-second celebration effect over itself and over MyPartner,
 * shows both circles and disables both components. A wrong item plays its sounds and runs a squash
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestA61Item : MonoBehaviour
{
    public bool IsAnswer;
    public bool Found;
    public TestA61Item MyPartner;

    public SpriteRenderer MyCircle;
    public AudioClip ClipRight;
    public AudioClip ClipWrong;
    public AudioClip ClipWrongVoice;
    public GameObject ParticleCelebrate;
    private string whowasclicked;

    public float FLTTime = 0.2f;
    public float Strenth = 0.2f;
    private bool isMouseDown;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit_mouseDown = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // A press that hits nothing tagged InteractObject leaves whowasclicked unchanged. Only
            // the selected item's release resets its own isMouseDown, and that reset stops the
            // next release from firing it again.
            if (hit_mouseDown.collider != null && hit_mouseDown.collider.tag == "InteractObject")
            {
                
                
                    isMouseDown = true;
                    whowasclicked = hit_mouseDown.collider.name;
                


            }
        }


        // Items are told apart by name, so two items with the same name would both react to one
        // tap.
        if (whowasclicked != gameObject.name)
            return;

        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            if (IsAnswer)
            {
                // The correct branch runs only when ClipRight is assigned; without it, a correct
                // tap does nothing. The wrong branch likewise needs ClipWrong.
                if (ClipRight != null)
                {
                    SoundManager.instance.PlaySingle2(ClipRight);

                    NotificationCenter.DefaultCenter().PostNotification(this, "GameManagerA11_Right", gameObject.name);

                    GameObject GoParticle = Instantiate(ParticleCelebrate, gameObject.transform.position, Quaternion.identity);
                    GameObject GoParticle2 = Instantiate(ParticleCelebrate, MyPartner.transform.position, Quaternion.identity);
                    Destroy(GoParticle, 1);
                    Destroy(GoParticle2, 1);



                    MyPartner.MyCircle.enabled = true;
                    // Disabling the two components stops their Update calls, so neither item of
                    // the pair reacts again.
                    MyPartner.enabled = false;
                    MyCircle.enabled = true;
                    enabled = false;
                }
            }
            else
            {
                if (ClipWrong != null)
                {
                    StartCoroutine(StartAnimation());

                    SoundManager.instance.PlayChannel2(ClipWrongVoice);
                    SoundManager.instance.PlaySingle2(ClipWrong);
                }
            }

            isMouseDown = false;
        }


    }



    IEnumerator StartAnimation()
    {
        // The collider stays off for the whole animation, so rays pass through the item and a
        // repeat tap cannot restart the animation halfway.
        gameObject.GetComponent<PolygonCollider2D>().enabled = false;

        float originalScaleX = gameObject.transform.localScale.x;
        float originalScaleY = gameObject.transform.localScale.y;
        float originalScaleZ = gameObject.transform.localScale.z;

        // With Strenth 0.2, width grows to 1.2× and height shrinks to 0.8×, then both return to
        // normal.
        float targetScaleX = originalScaleX * (1 + Strenth);
        float targetScaleY = originalScaleY * (1 - Strenth);

        float currentScaleX = originalScaleX;
        float currentScaleY = originalScaleY;

        float time = FLTTime;
        float dur = 0f;
        // Each phase lerps from the current value with t = dur/time. The motion therefore eases
        // out, and it lands exactly on the target once t reaches 1. With FLTTime 0.2 at 60 fps,
        // each phase takes about 12 frames.
        while (dur <= time)
        {
            dur += Time.deltaTime;
            currentScaleX = Mathf.Lerp(currentScaleX, targetScaleX, (dur / time));
            currentScaleY = Mathf.Lerp(currentScaleY, targetScaleY, (dur / time));
            gameObject.transform.localScale = new Vector3(currentScaleX, currentScaleY, originalScaleZ);

            yield return null;
        }

        dur = 0;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            currentScaleX = Mathf.Lerp(currentScaleX, originalScaleX, (dur / time));
            currentScaleY = Mathf.Lerp(currentScaleY, originalScaleY, (dur / time));
            gameObject.transform.localScale = new Vector3(currentScaleX, currentScaleY, originalScaleZ);

            yield return null;
        }

        gameObject.GetComponent<PolygonCollider2D>().enabled = true;
    }
}
