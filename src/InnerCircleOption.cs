/*
 * Lets the player drag this sprite with the mouse and drop it on a single target circle. Update
 * picks the dragged object by the name of the collider under the click, moves it while the button
 * is held, and on release glides it either onto TargetObject or back to where it started. Landing
 * copies this sprite onto the target, posts "TestA51Circle_Answer" with this object for
 * TestA51Circle to judge, and disables this component.
 */
using UnityEngine;
using System.Collections;

public class InnerCircleOption : MonoBehaviour
{
    public GameObject TargetObject;
    public bool isMouseDown = false;
    /// <summary>
    /// TestA51Circle reads this flag to judge the drop, and keeps objects with it set visible when
    /// it hides the other choices.
    /// </summary>
    public bool IsAnswer;
    
    Vector3 lastMousePosition = Vector3.zero;
    Vector3 originalPosition = Vector3.zero;
    
    bool isCollided = false;
    string  whowasclicked = "";
    /// <summary>
    /// Set while a glide coroutine runs, so Update ignores all input until the glide has finished.
    /// </summary>
    bool dontTouchMe = false;
    
    
    // Use this for initialization
    void Start()
    {
        originalPosition = this.gameObject.transform.position;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (dontTouchMe) return;
        
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                isMouseDown = true;
                // Every instance sees the same click and stores the hit name, and only the
                // instance whose name matches goes on, so objects that share a name would all
                // respond.
                whowasclicked = hit.collider.name;
            }
        }
        
        if (whowasclicked != gameObject.name) return;
        
        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;
            lastMousePosition = Vector3.zero;

            bool flagMoveBack = true;

            CircleCollider2D circle = TargetObject.GetComponent<CircleCollider2D>();
            Vector3 point = this.gameObject.transform.position;
            if (circle.bounds.Contains(point))
            {
                flagMoveBack = false;
                StartCoroutine(MoveToTarget(this.gameObject.transform.position, TargetObject.transform.position, 0.3f));
            }

            if (flagMoveBack)
            {
                TestA1OptionObject_MoveBack();
                
            }
        }
        
        if (isMouseDown)
        {
            // Vector3.zero means no cursor sample yet, so the first held frame only records the
            // cursor. Later frames place the object at Lerp(previous cursor, current cursor,
            // deltaTime), keeping its own z. For example, if the cursor moves from (0,0) to (1,0)
            // at 0.02 s per frame, the object lands at (0.02,0).
            if (lastMousePosition != Vector3.zero)
            {
                Vector3 newWorldPosition = Vector3.Lerp(lastMousePosition, Camera.main.ScreenToWorldPoint(Input.mousePosition), Time.deltaTime);
                newWorldPosition = new Vector3(newWorldPosition.x, newWorldPosition.y, this.gameObject.transform.position.z);
                this.gameObject.transform.position = newWorldPosition;
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        
    }
    
    public void TestA1OptionObject_MoveBack()
    {
        StartCoroutine(MoveObject(this.gameObject.transform.position, originalPosition, 0.3f));
    }
    
    IEnumerator MoveObject(Vector3 startPos, Vector3 endPos, float time)
    {
        dontTouchMe = true;
        
        float dur = 0f;
        // Vector3.Lerp clamps dur/time to 1, so the last step lands exactly on endPos, and a 0.3 s
        // glide at 0.02 s frames takes about 15 frames. Clearing the name at the end keeps this
        // object idle until it is clicked again.
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            
            yield return null;
        }
        
        Debug.Log("移动结束" + gameObject.name);
        dontTouchMe = false;
        whowasclicked = string.Empty;
    }
    
    IEnumerator MoveToTarget(Vector3 startPos, Vector3 endPos, float time)
    {        
        dontTouchMe = true;
        
        float dur = 0f;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            
            yield return null;
        }
        
        Debug.Log("移动结束" + gameObject.name);
        dontTouchMe = false;
        whowasclicked = string.Empty;

        TargetObject.GetComponent<SpriteRenderer>().enabled = true;
        TargetObject.GetComponent<SpriteRenderer>().sprite = gameObject.GetComponent<SpriteRenderer>().sprite;

        NotificationCenter.DefaultCenter().PostNotification(this, "TestA51Circle_Answer", this.gameObject);
        this.enabled = false;

    }

}
