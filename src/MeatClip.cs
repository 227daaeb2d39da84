/*
 * Drives the tongs that lift the fried meat onto the plate in two steps. While dragged, the tongs
 * tilt to -60 degrees and, every frame, test their position against a target's BoxCollider2D. In
 * step 1 the target is MeatFryInPan, which is destroyed as the meat sprite on the tongs appears.
 * In step 2 the target is MeatAfterPlate: on reaching it, the tongs post a MeetAfterPlate_ShowMeat
 * notification and destroy themselves. Step -1 stops the tilt and the target checks.
 */
using UnityEngine;
using System.Collections;

public class MeatClip : MonoBehaviour {
    public SpriteRenderer SRMeat;
    public AudioClip ClipClip;
    public AudioClip ClipPutOnPlate;
    string Step1TargetObjectName = "MeatFryInPan";
    string Step2TargetObjectName = "MeatAfterPlate";
    private GameObject Step1TargetObject;
    private GameObject Step2TargetObject;
    private float OriginalSize;
    private Vector3 lastMousePosition = Vector3.zero;
    private Vector3 originalPosition = Vector3.zero;
    bool isMouseDown = false;
    string whowasclicked;
    bool dontTouchMe = false;
    /// <summary>
    /// 1 while picking up, 2 while carrying, -1 once placed; any other value falls back to the
    /// plate as target.
    /// </summary>
    int step = 1;

    // Use this for initialization
    void Start()
    {
        OriginalSize = this.gameObject.transform.localScale.x;
        Step1TargetObject = GameObject.Find(Step1TargetObjectName);
        Step2TargetObject = GameObject.Find(Step2TargetObjectName);
        originalPosition = this.gameObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hitinfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hitinfo.collider != null)
            {
                isMouseDown = true;
                whowasclicked = hitinfo.collider.name;
            }
        }
        // Only the object whose name matched the last pressed collider continues; other instances
        // return here every frame.
        if (whowasclicked != gameObject.name) { return; }

        if (Input.GetMouseButtonUp(0) && isMouseDown == true)
        {
            isMouseDown = false;
            lastMousePosition = Vector3.zero;
            this.gameObject.transform.localScale = new Vector3(OriginalSize, OriginalSize, OriginalSize);
            
            // A release during step 1 resets the tilt, so the empty tongs lie flat; in step 2 they
            // keep -60 degrees.
            if (step == 1)
            {
                this.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
            }
        }

        if (isMouseDown == true)
        {
            if (lastMousePosition != Vector3.zero)
            {
                this.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                Vector3 tempPos = Vector3.Lerp(lastMousePosition, Camera.main.ScreenToWorldPoint(Input.mousePosition), Time.deltaTime);
                tempPos = new Vector3(tempPos.x, tempPos.y, this.gameObject.transform.position.z);
                this.gameObject.transform.position = tempPos;
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if (step == -1) { return; }

            // Set on every dragged frame, so the tilt comes back after a step 1 release has reset
            // it.
            this.transform.rotation = Quaternion.AngleAxis(-60, Vector3.forward);
            
            bool MovingBack = true;
            GameObject TargetObject;
            
            if (step == 1) { TargetObject = Step1TargetObject; }
            else if (step == 2) { TargetObject = Step2TargetObject; }
            else TargetObject = Step2TargetObject;

            BoxCollider2D bc2d = TargetObject.GetComponent<BoxCollider2D>();
            Vector3 v3Position = this.gameObject.transform.position;
            // This check runs during the drag, not on release, so the pickup and the drop happen
            // as soon as the tongs' pivot enters the target box.
            if (bc2d.bounds.Contains(v3Position))
            {
                if (step == 1)
                {
                    SoundManager.instance.PlaySingle(ClipClip);
                    step = 2;
                    MovingBack = false;
                    SRMeat.enabled = true;
                    // The target is destroyed here, which is why the later steps use only
                    // Step2TargetObject.
                    Destroy(TargetObject);
                }
                else if(step == 2)
                {
                    SoundManager.instance.PlaySingle(ClipPutOnPlate);
                    step = -1;
                    NotificationCenter.DefaultCenter().PostNotification(this, "MeetAfterPlate_ShowMeat");
                    // The notification goes out before Destroy, so the plate shows the meat and
                    // starts its scene change.
                    Destroy(this.gameObject);
                }
            }
        }
    }

    public void TestA1OptionObject_MoveBack()
    {
        StartCoroutine(MoveObject(this.gameObject.transform.position, originalPosition, 0.3f));
    }

    IEnumerator MoveObject(Vector3 startPos, Vector3 endPos, float time)
    {
        dontTouchMe = true;

        float dur = 0.0f;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            this.transform.position = Vector3.Lerp(startPos, endPos, dur / time);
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
            this.transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            yield return null;
        }
        dontTouchMe = false;
        whowasclicked = string.Empty;
    }
}
