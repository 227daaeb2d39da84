/*
 * Draggable item for the TestA12 scene. A press on its collider starts a drag. On release, the
 * item checks whether its position lies inside TargetObject's BoxCollider2D. An answer dropped
 * there posts TestA12GameManager_Count, jumps to DropPoint, becomes a dynamic rigidbody, plays its
 * name clip and is destroyed 2 s later. Anything else glides back to the position stored by the
 * last TestA12Item_RememberPos.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestA12Item : MonoBehaviour {
    public GameObject TargetObject;
    public GameObject DropPoint;
    public bool IsAnswer;
    public AudioClip ClipMyName;

    /// <summary>
    /// Only the x of localScale is read, and release sets all three axes to it.
    /// </summary>
    private float OriginalSize;
    private bool isMouseDown;
    private bool isCollided;
    string whowasclicked;


    bool dontTouchMe;
    Vector3 lastMousePosition = Vector3.zero;
    /// <summary>
    /// Stays Vector3.zero until TestA12Item_RememberPos arrives, so a miss before then glides to
    /// the world origin.
    /// </summary>
    Vector3 originalPosition = Vector3.zero;
    // Use this for initialization
    void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "TestA12Item_RememberPos");
        OriginalSize = this.gameObject.transform.localScale.x;
    }

    private void TestA12Item_RememberPos()
    {
        originalPosition = this.gameObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Input is skipped entirely during the 0.3 s return glide, so presses made then are
        // ignored.
        if (dontTouchMe)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit;
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                isMouseDown = true;
                whowasclicked = hit.collider.name;
            }
        }

        if (whowasclicked != gameObject.name)
            return;

        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;

            lastMousePosition = Vector3.zero;
            this.gameObject.transform.localScale = new Vector3(OriginalSize, OriginalSize, OriginalSize);
            
                bool isMoveBack = true;
                

                BoxCollider2D targetCollider = TargetObject.GetComponent<BoxCollider2D>();

                Vector3 start = this.gameObject.transform.position;
                // Only the item's pivot position is tested, not its whole sprite. A non-answer
                // dropped inside still goes back.
                if (targetCollider.bounds.Contains(start) && IsAnswer)
                {
                    isMoveBack = false;
                    NotificationCenter.DefaultCenter().PostNotification(this, "TestA12GameManager_Count");
                    this.gameObject.transform.position = DropPoint.transform.position;
                Debug.Log(DropPoint.transform.position);
                // Dynamic hands the item to physics at DropPoint for the 2 s before Destroy.
                this.gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                SoundManager.instance.PlayChannel2(ClipMyName);
                    Destroy(this.gameObject, 2);
                }
                if (isMoveBack)
                {
                    TestA1OptionObject_MoveBack();
                }
            
        }

        if (isMouseDown)
        {
            if (lastMousePosition != Vector3.zero)
            {
                // Same one-frame-behind follow as in TestA113OptionObject: t = deltaTime keeps the
                // item near the previous cursor point.
                Vector3 nextPosition = Vector3.Lerp(lastMousePosition, Camera.main.ScreenToWorldPoint(Input.mousePosition), Time.deltaTime);
                nextPosition = new Vector3(nextPosition.x, nextPosition.y, this.gameObject.transform.position.z);
                this.gameObject.transform.position = nextPosition;
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    // 移动A的位置到B
    public void TestA1OptionObject_MoveBack()
    {
        StartCoroutine(MoveObject(this.gameObject.transform.position, originalPosition, 0.3f));
    }

    /// <summary>
    /// While the glide runs, dontTouchMe blocks Update. Clamped Lerp ends exactly at endPos, and
    /// clearing whowasclicked means the next drag needs a fresh press.
    /// </summary>
    IEnumerator MoveObject(Vector3 startPos, Vector3 endPos, float time)
    {
        dontTouchMe = true;
        float dur = 0.0f;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            yield return null;
        }
        dontTouchMe = false;
        whowasclicked = string.Empty;
    }

    IEnumerator MoveToTarget(Vector3 startPos, Vector3 endPos, float time)
    {
        dontTouchMe = true;
        float dur = 0.0f;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            yield return null;
        }
        dontTouchMe = false;
        whowasclicked = string.Empty;
    }
}
