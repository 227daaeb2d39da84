/*
 * This drag variant reports its state through notifications and does not slide to a target. On the
 * frame of a press on it, it posts DragMethodName. If let go away from a target, it snaps back and
 * posts ComeBackMethodName. If let go after "Enter" with no later "Leave", it posts
 * TouchMethodName with its own name and disables itself.
 */
using UnityEngine;

public class MovingObject3 : MonoBehaviour {
	
	//move gameobject in x or y axis
	//add this script to the child objects with destination is position
	Vector3 lastMousePosition = Vector3.zero;
	Vector3 originalPosition = Vector3.zero;
	/// <summary>
	/// This is public, but Start overwrites it with the current position, so any Inspector value is
	/// lost.
	/// </summary>
	public Vector3 originalPos;
	
	bool isMouseDown;
    bool isCollided;

    public string TouchMethodName = "charactorEat_Eat";
    public string DragMethodName = "charactorEat_OpenMouth";
    public string ComeBackMethodName = "charactorEat_Normal";

	string whowasclicked;
    bool canSend = true;

	// Use this for initialization
	void Start () {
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
        
        // canSend is cleared every frame and set again only on a press or release frame, so each
        // notification is posted at most once per press or release.
        canSend = false;
	    if (Input.GetMouseButtonDown(0)) {	
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // A press on any "Ingrediant" collider sets canSend and isMouseDown in every instance,
            // but instances whose name differs from the hit collider's name return just below.
            if (hit.collider != null && hit.collider.tag.Contains("Ingrediant"))
            {
                canSend = true;
				isMouseDown = true;
				whowasclicked = hit.collider.name;	
			}
		}
		if(whowasclicked != this.gameObject.name){
			return;	
		}
			
		if (Input.GetMouseButtonUp(0)){
			if(isMouseDown){
                canSend = true;
        		isMouseDown = false;
				lastMousePosition = Vector3.zero;
			}
		}
		
		if(isMouseDown){		
			if(lastMousePosition != Vector3.zero){
				Vector3 move = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
				GameObject.Find(whowasclicked).transform.position += move;
			}
			
			lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (canSend && !string.IsNullOrEmpty(DragMethodName))
            {
                NotificationCenter.DefaultCenter().PostNotification(this, DragMethodName);
                canSend = false;
            }
		}
		else {
            if (!isCollided)
            {
                if (transform.position != originalPosition)
                {
                    transform.position = originalPosition;
                }

                if (canSend && !string.IsNullOrEmpty(ComeBackMethodName))
                {
                    NotificationCenter.DefaultCenter().PostNotification(this, ComeBackMethodName);
                    canSend = false;
                }
            }
            else
            {
                if (canSend && !string.IsNullOrEmpty(TouchMethodName))
                {
                    NotificationCenter.DefaultCenter().PostNotification(this, TouchMethodName, this.gameObject.name);
                    canSend = false;
                }
                // Disabling stops Update, so the object stays where it was dropped instead of
                // snapping back.
                this.gameObject.GetComponent<MovingObject3>().enabled = false;
            }
		}  		
	}
}
