/*
 * Drag-and-drop oil bottle for the salad. A press on its collider lets it follow the cursor at 1.1
 * scale. A release inside the bowl's BoxCollider2D slides it to DestPos over 0.3 seconds and then
 * enables its Animator; a release elsewhere slides it back to its start. PlaySound plays the oil
 * sound and posts SaladIngrediantBowl_AddOil. PourFinish posts SaladAddIngrediantManager_Next and
 * destroys the bottle. dontTouchMe blocks drag handling while either slide runs.
 */
using UnityEngine;
using System.Collections;

public class SaladOil : MonoBehaviour {

    /// <summary>
    /// World position the bottle slides to after a successful drop; its z is used as given.
    /// </summary>
    public Vector3 DestPos;
    public AudioClip ClipOil;
    public string TargetObjectName = "Bowl";
    private GameObject TargetObject;
    private float OriginalSize;
    private Vector3 lastMousePosition = Vector3.zero;
    private Vector3 originalPosition = Vector3.zero;
    bool isMouseDown = false;
    string whowasclicked;
    /// <summary>
    /// True while MoveObject or MoveToTarget runs. Update returns early while it is set, so a drag
    /// is not handled mid-slide.
    /// </summary>
    bool dontTouchMe = false;

    // Use this for initialization
    void Start()
    {
        OriginalSize = this.gameObject.transform.localScale.x;
        TargetObject = GameObject.Find(TargetObjectName);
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
        // The raycast above still records presses during a slide; only their handling is skipped
        // while dontTouchMe is set.
        if (whowasclicked != gameObject.name || dontTouchMe) { return; }

        if (Input.GetMouseButtonUp(0) && isMouseDown == true)
        {
            // Sorting order 6 is applied to every child sprite, both while dragging and on
            // release.
            SpriteRenderer[] renderers = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].sortingOrder = 6;
            }
            isMouseDown = false;
            lastMousePosition = Vector3.zero;

            this.gameObject.transform.localScale = new Vector3(OriginalSize, OriginalSize, OriginalSize);
            bool MovingBack = true;
            BoxCollider2D bc2d = TargetObject.GetComponent<BoxCollider2D>();
            Vector3 v3Position = this.gameObject.transform.position;
            // Only the bottle's pivot is tested, so it counts as in the bowl when its transform
            // position is inside the bowl's box, whatever its sprite overlaps.
            if (bc2d.bounds.Contains(v3Position))
            {
                MovingBack = false;
                StartCoroutine(MoveToTarget(this.gameObject.transform.position, DestPos, 0.3f));
            }
            if (MovingBack) { TestA1OptionObject_MoveBack(); }
        }

        if (isMouseDown == true)
        {
            if (lastMousePosition != Vector3.zero)
            {
                this.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                Vector3 tempPos = Vector3.Lerp(lastMousePosition, Camera.main.ScreenToWorldPoint(Input.mousePosition), Time.deltaTime);
                tempPos = new Vector3(tempPos.x, tempPos.y, this.gameObject.transform.position.z);
                this.gameObject.transform.position = tempPos;

                SpriteRenderer[] renderers = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].sortingOrder = 6;
                }
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    public void PlaySound()
    {
        SoundManager.instance.PlaySingle(ClipOil);
        NotificationCenter.DefaultCenter().PostNotification(this, "SaladIngrediantBowl_AddOil");
    }

    public void PourFinish()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "SaladAddIngrediantManager_Next");
        Destroy(this.gameObject);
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
        // Clearing the name makes the bottle ignore further releases until it is pressed again.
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
        // The Animator is enabled only after the slide ends, so it starts with the bottle already
        // at DestPos.
        this.gameObject.GetComponent<Animator>().enabled = true;
    }
}
