/*
 * Turns a collider into a confirm button. A mouse press ray-casts at the cursor and stores the hit
 * collider's name. A later release posts TestA33GameManager_CheckBalance, but only if that stored
 * name is this button's own name.
 */
using UnityEngine;

public class TestA33ConfirmButton :MonoBehaviour
{
	public bool isMouseDown = false;
	private bool isCollided=false;
	private string whowasclicked;
	
	
	private Vector3 lastMousePosition = Vector3.zero;
	private Vector3 originalPosition = Vector3.zero;
	void Start()
	{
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
		// Every clickable script here runs the same ray cast each frame; only the instance whose
		// name matches goes on past this check.
		if (whowasclicked != this.gameObject.name) {
			return;
		}
		
		if (Input.GetMouseButtonUp (0) && isMouseDown == true)
		{
			isMouseDown = false;
			lastMousePosition = Vector3.zero;
			NotificationCenter.DefaultCenter().PostNotification(this,"TestA33GameManager_CheckBalance");
		} 
		
	}
}
