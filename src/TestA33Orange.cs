/*
 * Makes an orange draggable onto the balance. Start remembers its position and subscribes to Enter
 * and Exit, which set isCollided when the notification's GameObject is this orange. A press
 * records the ray-cast hit name, and while the matching orange is held it eases after the cursor.
 * On release inside the balance trigger it posts TestA33GameManager_AddOrange and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class TestA33Orange : MonoBehaviour {

	public bool isMouseDown = false;
	private bool isCollided=false;
	private string whowasclicked;
    private bool dontTouchMe = false;
	
	
	private Vector3 lastMousePosition = Vector3.zero;
	private Vector3 originalPosition = Vector3.zero;
	void Start()
	{
		originalPosition  = this.gameObject.transform.position;
		NotificationCenter.DefaultCenter().AddObserver(this,"Enter");
		NotificationCenter.DefaultCenter().AddObserver(this,"Exit");
	}

	void Enter(Notification noti)
	{
		// The cast relies on noti.data being a GameObject, as TestA33Balance posts it; Exit below
		// does the same.
		GameObject GoAdded= (GameObject)noti.data;
		if(GoAdded==this.gameObject) isCollided=true;
	}
	
	void Exit(Notification noti)
	{
		GameObject GoAdded= (GameObject)noti.data;
		if(GoAdded==this.gameObject) isCollided=false;
	}
	
	void Update()
	{
		
		if ((Input.GetMouseButtonDown(0))) {
			RaycastHit2D raycastHit = Physics2D.Raycast( Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
			if(raycastHit.collider!= null){
				isMouseDown = true;
				whowasclicked = raycastHit.collider.name;
			}
		}
		if (whowasclicked != this.gameObject.name) {
			return;
		}
		
		if (Input.GetMouseButtonUp (0) && isMouseDown == true)
		{
			isMouseDown = false;
			lastMousePosition = Vector3.zero;
			// Releasing outside the trigger leaves the orange where it was dropped, and it can be
			// picked up again.
			if(isCollided)
			{
				Debug.Log("isCollided:" + isCollided);
				NotificationCenter.DefaultCenter().PostNotification(this,"TestA33GameManager_AddOrange");
				Destroy(this.gameObject);
			}
			
			
		} 
		
		if (isMouseDown) {
			
			
			
			
			if (lastMousePosition != Vector3.zero) {
				
				// Lerping by Time.deltaTime from last frame's cursor point makes the orange trail
				// the cursor by about one frame, moving about 1/60 of the remaining distance at 60
				// fps.
				Vector3 nextPosition = Vector3.Lerp (lastMousePosition, Camera.main.ScreenToWorldPoint (Input.mousePosition), Time.deltaTime);
				// Keeps the orange's own z so dragging does not change its draw depth.
				nextPosition = new Vector3 (nextPosition.x, nextPosition.y, this.gameObject.transform.position.z);
				this.gameObject.transform.position = nextPosition;
			}
			lastMousePosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		}
	}
	
	public void TestA1OptionObject_MoveBack()
	{
		StartCoroutine(  MoveObject(this.gameObject.transform.position,originalPosition,0.3f));
	}
	
	IEnumerator MoveObject(Vector3 startPos,Vector3 endPos,float time)
	{
        dontTouchMe = true;
		float dur = 0;
		// dontTouchMe is set for the 0.3 s glide. Clearing the stored name at the end means a
		// fresh press is needed afterwards.
		while(dur<= time)
		{
			dur += Time.deltaTime;
			transform.position = Vector3.Lerp(startPos,endPos,dur/time);
			
			yield return null;
		}
		
		Debug.Log("移动结束" + gameObject.name);
        dontTouchMe = false;
		whowasclicked = string.Empty;
	}
	
}
