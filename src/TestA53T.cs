/*
 * Draggable puzzle piece that snaps into a matching empty slot. While held it follows the cursor
 * at DragSize scale. On release it returns to its original scale and glides either into the first
 * slot tagged Tag whose polygon bounds contain its centre and that is not yet matched, or back to
 * its start. After snapping it marks itself and the slot as placed, hands rotation over to
 * TestA53TRotation, and posts "TestA53GameManager_Check".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI.ProceduralImage;

public class TestA53T : MonoBehaviour
{
    /// <summary>
    /// Tag of the slots this piece may fill, so each piece fits only slots carrying this tag.
    /// </summary>
    public string Tag;
    public bool Condition1Meeted = false;
    public float DragSize = 0.5f;
    private float OriginalSize;

    bool HasMoved = false;

    bool    isMouseDown = false;
    bool    isCollided = false;
    string  whowasclicked = "";
    bool dontTouchMe = false;
    GameObject goTarget;
    
    Vector3 lastMousePosition = Vector3.zero;
    Vector3 originalPosition = Vector3.zero;

	// Use this for initialization
	void Start()
    {
        originalPosition = this.gameObject.transform.position;
        // Only the x scale is stored, and on release the piece is reset to that value on all three
        // axes.
        OriginalSize = this.gameObject.transform.localScale.x;

    }
    
    // Update is called once per frame
    void Update ()
    {
        if(dontTouchMe) return;
        
        if( Input.GetMouseButtonDown(0) )
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if(hit.collider != null)
            {
                isMouseDown = true;
                whowasclicked = hit.collider.name;
            }
        }
        
        if(whowasclicked != gameObject.name) return;
        
        if(Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;
            lastMousePosition = Vector3.zero;
            this.gameObject.transform.localScale = new Vector3(OriginalSize,OriginalSize,OriginalSize);
            bool flagMoveBack = true;
            // HasMoved becomes true after a successful snap, so a placed piece no longer searches
            // for slots or follows the cursor.
            if(!HasMoved)
            {
                GameObject[] goTargets = GameObject.FindGameObjectsWithTag(Tag);
                foreach(GameObject goT in goTargets)
                {
                    goTarget = goT;
                    
                    PolygonCollider2D poly = goTarget.GetComponent<PolygonCollider2D>();
                    Vector3 point = this.gameObject.transform.position;
                    // The bounds are the collider's axis-aligned box, not the polygon itself.
                    // HasMatched keeps two pieces out of one slot, and goTarget keeps the chosen
                    // slot when the loop breaks.
                    if (poly.bounds.Contains(point) && !goTarget.GetComponent<TestA53StarPiece>().HasMatched)
                    {
                        flagMoveBack = false;
                        StartCoroutine(MoveToTarget(this.gameObject.transform.position, goTarget.transform.position, 0.3f));
                        break;
                    }

                }

                if (flagMoveBack)
                {
                    TestA1OptionObject_MoveBack();
                }
            }
        }
        
        if(isMouseDown && !HasMoved)
        {
            if(lastMousePosition != Vector3.zero)
            {
                // The scale switches to DragSize on the second held frame, together with the first
                // move.
                Vector3 newWorldPosition  = Vector3.Lerp( lastMousePosition, Camera.main.ScreenToWorldPoint(Input.mousePosition), Time.deltaTime );
                newWorldPosition          = new Vector3(newWorldPosition.x, newWorldPosition.y, this.gameObject.transform.position.z);
                this.gameObject.transform.position = newWorldPosition;
                this.gameObject.transform.localScale = new Vector3(DragSize,DragSize,DragSize);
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
        while (dur <= time)
        {
            dur += Time.deltaTime;
            // Lerp clamps dur/time to 1, so the final frame lands on endPos.
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            
            yield return null;
        }
        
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
        
        dontTouchMe = false;
        whowasclicked = string.Empty;
        HasMoved = true;
        Condition1Meeted = true;
        this.gameObject.GetComponent<TestA53TRotation>().enabled = true;
        gameObject.GetComponent<TestA53TRotation>().TargetAngel = goTarget.transform.rotation.z;
        goTarget.transform.GetComponent<TestA53StarPiece>().HasMatched = true;
        // Disabling the slot's collider stops later clicks from hitting the filled slot.
        goTarget.GetComponent<PolygonCollider2D>().enabled = false;
        
        // This is posted after Condition1Meeted is set so the manager sees it as true. This
        // component then disables itself, leaving further control to TestA53TRotation.
        NotificationCenter.DefaultCenter().PostNotification(this, "TestA53GameManager_Check", this.gameObject);
        this.enabled = false;

    }
}
