/*
 * Lets the player drag an object tagged "Ingrediant" with the mouse. If it is let go without a
 * pending "Enter" notification, it snaps back to its start. If it is let go after "Enter" with no
 * later "Leave", it slides to destPos over 0.3 seconds, plays clipLand, posts MethodName and
 * disables itself. In tips mode it posts "DragTips_ShowTips" with TipsStart and TipsEnd when it
 * starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovingObject : MonoBehaviour {
	
	//move gameobject in x or y axis
	//add this script to the child objects with destination is position
	
	Vector3 lastMousePosition = Vector3.zero;
	Vector3 originalPosition = Vector3.zero;
	private Vector3 originalPos;
    public Vector3 destPos;
    public string MethodName;
    public Vector3 TipsStart;
    public Vector3 TipsEnd;
    public AudioClip clipLand;
	
	bool isMouseDown;
    bool isCollided;

	string whowasclicked;
    bool imMovingDontTouchMe;

	// Use this for initialization
	void Start () {
        // This replaces any Inspector value with the current x and y at z -8, while TipsEnd keeps
        // its set value.
        TipsStart = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -8.0f);
        if (GameData2.IsTips)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "DragTips_ShowTips", new List<Vector3> { TipsStart, TipsEnd });
        }
        originalPos = this.gameObject.transform.position;

        originalPosition = originalPos;

        NotificationCenter.DefaultCenter().AddObserver(this, "Enter");
        NotificationCenter.DefaultCenter().AddObserver(this, "Leave");
    }

    void Enter()
    {
        isCollided = true;
    }

    void Leave()
    {
        isCollided = false;
    }

	void Update () {	

		if (Input.GetMouseButtonDown(0)) {	
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if (hit.collider != null && hit.collider.tag.Contains ("Ingrediant")) {
					
				isMouseDown = true;
				whowasclicked = hit.collider.name;	
			}
		}
		// Every instance raycasts on a press, but only the instance whose name matches the hit
		// collider's name goes further, so the match is by name alone.
		if(whowasclicked != this.gameObject.name){
			return;	
		}
			
		if (Input.GetMouseButtonUp(0)){
			if(isMouseDown){
        		isMouseDown = false;
				lastMousePosition = Vector3.zero;
			}
		}
		
		if(isMouseDown){		
			// Zero marks the first drag frame, so no move is applied until a previous mouse point
			// exists.
			if(lastMousePosition != Vector3.zero){
				Vector3 move = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
				GameObject.Find(whowasclicked).transform.position += move;
			}
			
			lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
		else {
            if (!isCollided)
            {
                transform.position = originalPosition;
            }
            else
            {
                // This flag is never cleared, so the slide to destPos is started only once even
                // though Update keeps running while it plays.
                if (!imMovingDontTouchMe)
                {
                    imMovingDontTouchMe = true;
                    StartCoroutine(MoveObject(this.gameObject.transform.position, destPos, 0.3f));
                }
            }
		}  
	}
	
	
	IEnumerator MoveObject(Vector3 startPos, Vector3 endPos, float time)
    {
        float dur = 0.0f;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            yield return null;
        }

        if (!string.IsNullOrEmpty(MethodName))
        {
            if (clipLand != null)
            {
                SoundManager.instance.PlaySingle(clipLand);
            }
            NotificationCenter.DefaultCenter().PostNotification(this, MethodName);
        }

        // Disabling the component stops Update, so the object stays at destPos with no further
        // drags or snap-backs.
        this.gameObject.GetComponent<MovingObject>().enabled = false;
        isCollided = false;
    }
}
