/*
 * Lets one falling item be dragged to a basket. Start records the spawn position, collects every
 * object tagged "Finish" as a basket and finds "WrongPos". While the item is held, it trails the
 * mouse. Once its position is inside a basket whose BasketType equals ItemType, it glides to that
 * basket's DropPoint, plays the right effects, posts "TestA63ObjectEmmiter_Add" and destroys
 * itself. Releasing it before a match, or letting it fall below y = -5, plays the wrong effects,
 * posts both "TestA63ObjectEmmiter_Wrong" and "TestA63ObjectEmmiter_Add", and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestA63Item : MonoBehaviour
{
    public string ItemType;

    public AudioClip ClipRight;
    public AudioClip ClipWrong;

    public GameObject PariticleRight;
    public GameObject GoWrong;
    public GameObject WrongPos;

    /// <summary>
    /// NeverCollide stays true until a matching basket is found, and it decides whether a release
    /// counts as wrong.
    /// </summary>
    bool NeverCollide = true;

    /// <summary>
    /// The move coroutines set dontTouchMe, which blocks all input handling. It does not block the
    /// fall-off check that comes before it in Update.
    /// </summary>
    bool dontTouchMe;
    bool isMouseDown;
    bool isCollided;
    string whowasclicked;

    private Vector3 lastMousePosition = Vector3.zero;

    GameObject[] TargetBoxes;
    private GameObject DropPoint;

    private Vector3 originalPosition = Vector3.zero;

    void Start()
    {
        originalPosition = gameObject.transform.position;
        TargetBoxes = GameObject.FindGameObjectsWithTag("Finish");
        WrongPos = GameObject.Find("WrongPos");
    }

    void Update()
    {
        if (gameObject.transform.position.y <= -5.0f)
        {
            GameObject GoParticle = Instantiate(GoWrong, WrongPos.transform.position, Quaternion.identity);
            SoundManager.instance.PlaySingle(ClipWrong);
            NotificationCenter.DefaultCenter().PostNotification(this, "TestA63ObjectEmmiter_Wrong");
            NotificationCenter.DefaultCenter().PostNotification(this, "TestA63ObjectEmmiter_Add");
            Destroy(GoParticle, 1);
            Destroy(gameObject);
        }


        if (dontTouchMe)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit_mouseDown = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // Any collider counts here, so whowasclicked can hold a basket's name or another
            // item's name. In that case the name check below makes this instance return before
            // dragging.
            if (hit_mouseDown.collider != null)
            {
                isMouseDown = true;
                whowasclicked = hit_mouseDown.collider.name;
            }
        }


        // Items are matched by name; the emitter adds a timestamp to each spawned name so the
        // names differ.
        if (whowasclicked != gameObject.name)
            return;

        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;
            lastMousePosition = Vector3.zero;

            // A release after a match finds NeverCollide false and does nothing, because the item
            // is already moving to its drop point.
            if (NeverCollide)
            {
                gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                gameObject.GetComponent<Rigidbody2D>().gravityScale = 10.0f;
                
                gameObject.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-80f, 80f));
                gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
                GameObject GoParticle = Instantiate(GoWrong, gameObject.transform.position + new Vector3(0.0f, 0.0f, -1.0f), Quaternion.identity);
                SoundManager.instance.PlaySingle(ClipWrong);
                NotificationCenter.DefaultCenter().PostNotification(this, "TestA63ObjectEmmiter_Wrong");
                NotificationCenter.DefaultCenter().PostNotification(this, "TestA63ObjectEmmiter_Add");

                Destroy(GoParticle, 1);
                Destroy(gameObject);
            }
        }


        if (isMouseDown)
        {
            // A zero lastMousePosition marks the first frame of a drag. On that frame the item
            // does not move; only the pointer position is recorded.
            if (lastMousePosition != Vector3.zero)
            {
                // The lerp runs from last frame's pointer position, not from the item, with t =
                // Time.deltaTime. For example, pointers at x 0 then 6 with a deltaTime of 0.016
                // put the item at about x 0.1.
                Vector3 pos = Vector3.Lerp(lastMousePosition, Camera.main.ScreenToWorldPoint(Input.mousePosition), Time.deltaTime);
                // Keeps the item's own z, because ScreenToWorldPoint gives a z from the camera,
                // not the item's depth.
                pos = new Vector3(pos.x, pos.y, gameObject.transform.position.z);
                gameObject.transform.position = pos;
            }

            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);


            foreach (GameObject go in TargetBoxes)
            {
                BoxCollider2D bc = go.GetComponent<BoxCollider2D>();

                Vector3 worldPosition = gameObject.transform.position;
                bool contains = bc.bounds.Contains(worldPosition);
                // Every object tagged Finish needs a BoxCollider2D and a TestA63Basket. The test
                // uses the item's pivot point, not its whole collider.
                if (contains && go.GetComponent<TestA63Basket>().BasketType == ItemType)
                {
                    NeverCollide = false;
                    DropPoint = go.GetComponent<TestA63Basket>().DropPoint;
                    // StartCoroutine runs MoveToTarget up to its first yield at once. dontTouchMe
                    // is therefore already true, and the next Update returns before handling the
                    // drag.
                    StartCoroutine(MoveToTarget(gameObject.transform.position, DropPoint.transform.position, 0.02f));
                    break;
                }
            }
        }


    }

    /// <summary>
    /// Glides back to the spawn point over 0.05 s. dontTouchMe stays true afterwards, so the item
    /// no longer responds to input.
    /// </summary>
    public void TestA1OptionObject_MoveBack()
    {
        StartCoroutine(MoveObject(gameObject.transform.position, originalPosition, 0.05f));
    }

    IEnumerator MoveObject(Vector3 startPos, Vector3 endPos, float time)
    {
        dontTouchMe = true;

        float dur = 0;
        // The loop ends once dur passes time. Lerp clamps t to 1, so the final frame lands exactly
        // on endPos.
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            yield return null;
        }

        whowasclicked = string.Empty;
    }

    IEnumerator MoveToTarget(Vector3 startPos, Vector3 endPos, float time)
    {
        dontTouchMe = true;

        float dur = 0;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            yield return null;
        }

        whowasclicked = string.Empty;

        // After reaching the drop point, the item gets low gravity and a random spin, then is
        // destroyed 0.1 s later.
        gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 0.05f;
        gameObject.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-120f, 120f));
        GetComponent<BoxCollider2D>().isTrigger = false;

        GameObject GoParticle = Instantiate(PariticleRight, gameObject.transform.position, Quaternion.identity);
        SoundManager.instance.PlaySingle(ClipRight);
        // Only Add is posted here, so a correct sort advances the stage count without costing a
        // heart.
        NotificationCenter.DefaultCenter().PostNotification(this, "TestA63ObjectEmmiter_Add");
        Destroy(GoParticle, 1);
        Destroy(gameObject, 0.1f);
    }
}
