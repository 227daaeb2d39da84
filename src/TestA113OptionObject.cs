/*
 * Makes an option draggable and lets it snap into a frame. A press on this object's collider
 * starts a drag, and the option follows the cursor until release. Enter and Exit notifications
 * from the frames set isCollided, frameName and TargetPos. On release, an option outside every
 * frame glides back to where it stood at Start. One inside a frame is placed just in front of it.
 * If that frame is CorrectFrameName, the option either posts MatchMethod or becomes the frame's
 * child, sending back any option already there. Any other frame sends it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestA113OptionObject : MonoBehaviour {

    public string CorrectFrameName;
    public string CodeNumber;

    public string MatchMethod;

    public bool AmItheAnswer;

    public bool isMouseDown;
    bool isCollided;
    string whowasclicked;
    Vector3 TargetPos;
    string frameName;
    bool dontTouchMe;
    /// <summary>
    /// Vector3.zero means "no previous sample", so the first frame of a drag only records the
    /// cursor. A cursor exactly at the world origin is also read as unset.
    /// </summary>
    Vector3 lastMousePosition = Vector3.zero;
    Vector3 originalPosition = Vector3.zero;
    // Use this for initialization
    void Start()
    {
        originalPosition = this.gameObject.transform.position;
        NotificationCenter.DefaultCenter().AddObserver(this, "Enter");
        NotificationCenter.DefaultCenter().AddObserver(this, "Exit");
    }

    private void Awake()
    {

    }

    void Enter(Notification noti)
    {
        string data = (string)noti.data;
        // Every option receives every Enter. Index 1 is the option's name and index 0 the frame's;
        // a name containing '_' shifts the parts.
        string name = data.Split('_')[1];

        if (name == this.gameObject.name)
        {
            frameName = data.Split('_')[0];
            // The frame is looked up by name at contact time. Its position is where the option
            // snaps on release.
            TargetPos = GameObject.Find(frameName).transform.position;
            isCollided = true;
        }
    }

    void Exit(Notification noti)
    {
        string data = (string)noti.data;
        string name = data.Split('_')[1];

        if (name == this.gameObject.name)
        {
            frameName = data.Split('_')[0];
            // Exit keeps frameName but clears isCollided, so a release after leaving a frame takes
            // the outside path.
            TargetPos = Vector3.zero;
            isCollided = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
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
        }

        if (isMouseDown)
        {
            if (lastMousePosition != Vector3.zero)
            {
                // Lerp with t = Time.deltaTime moves only that fraction from the previous cursor
                // point toward the current one. At 60 fps t is about 0.017, so the option sits
                // almost on the previous frame's cursor point, one frame behind. The next line
                // keeps the option's own z.
                Vector3 nextPosition = Vector3.Lerp(lastMousePosition, Camera.main.ScreenToWorldPoint(Input.mousePosition), Time.deltaTime);
                nextPosition = new Vector3(nextPosition.x, nextPosition.y, this.gameObject.transform.position.z);
                this.gameObject.transform.position = nextPosition;
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        else
        {
            if (string.IsNullOrEmpty(this.whowasclicked))
                return;

            // A release with no movement at all leaves the option in place.
            if (this.gameObject.transform.position == originalPosition)
                return;

            Debug.Log("GameObjectName:" + this.gameObject + "   ");
            // dontTouchMe is set while the return glide runs, so this branch does not restart the
            // glide every frame until it ends.
            if (!isCollided && !dontTouchMe)
            {
                // 返回到规定框中以外的地方，移动回去
                TestA1OptionObject_MoveBack();
            }
            else if (isCollided)
            {
                // The option is placed 1 unit toward the camera from the frame so it draws in
                // front. Clearing whowasclicked makes this snap run once per release.
                this.gameObject.transform.position = TargetPos + new Vector3(0, 0, -1.0f);
                whowasclicked = string.Empty;
                if (!string.IsNullOrEmpty(frameName) && frameName == this.CorrectFrameName)
                {
                    if (AmItheAnswer)
                    {
                        // MatchMethod names the observer method to call and CodeNumber is its
                        // data. For GameManagerA113's match handlers this data must be "A", "B" or
                        // "C".
                        NotificationCenter.DefaultCenter().PostNotification(this, this.MatchMethod, this.CodeNumber);
                    }
                    else
                    {
                        // 如果之前框中×有该物体，强制把该物体移除回去。
                        GameObject go = GameObject.Find(frameName);

                        // An option already under this frame glides back and is moved to this
                        // option's parent, freeing the frame for this one.
                        TestA113OptionObject previousOption = go.GetComponentInChildren<TestA113OptionObject>();
                        if (previousOption != null)
                        {
                            previousOption.TestA1OptionObject_MoveBack();
                            previousOption.transform.parent = this.transform.parent;
                        }
                        // 将该框中物体设置为当前物体的父级
                        this.gameObject.transform.parent = go.transform;
                    }
                }
                else
                {
                    TestA1OptionObject_MoveBack();
                }
            }
        }
    }

    // 移动A的位置到B
    public void TestA1OptionObject_MoveBack()
    {
        StartCoroutine(MoveObject(this.gameObject.transform.position, originalPosition, 0.3f));
    }

    /// <summary>
    /// Lerps from startPos to endPos over time seconds. The last step has dur/time above 1, which
    /// Lerp clamps, so the object ends exactly at endPos. Clearing whowasclicked at the end stops
    /// release handling until the next press.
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
        Debug.Log("移动结束" + transform.gameObject.name);
        dontTouchMe = false;
        whowasclicked = string.Empty;
    }
}
