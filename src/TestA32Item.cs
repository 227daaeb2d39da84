/*
 * Lets a 2D piece be dragged and snapped onto the nearest slot. A press records the ray-cast hit's
 * name, and while the button is held the instance with that name eases toward the cursor. On
 * release it searches InteractObject colliders within DistanceMin, snaps to the closest one and
 * spawns ParticleFix. If that slot's name part after '_' equals its own name, it reports
 * TestA32GameManager_Check and disables itself. With no slot in range it glides back to its start
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestA32Item : MonoBehaviour {
	public GameObject ParticleFix;
	public bool isMouseDown = false;
	private bool isCollided=false;
	private string whowasclicked;
    private bool dontTouchMe=false;
    public float DistanceMin=0.25f;
    public float DistanceMax = 0.5f;
	
	private Vector3 lastMousePosition = Vector3.zero;
	private Vector3 originalPosition = Vector3.zero;
	void Start () {
		originalPosition  = this.gameObject.transform.position;
	}

	void Update()
	{
		// True during the glide back, so input is ignored until the piece has returned.
		if (dontTouchMe) {
			return;
		}
		
		if ((Input.GetMouseButtonDown (0))) {
			RaycastHit2D raycastHit = Physics2D.Raycast( Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
			if(raycastHit.collider!= null){
				isMouseDown = true;
				whowasclicked = raycastHit.collider.name;
			}
		}
		if (whowasclicked != this.gameObject.name) {
			return;
		}
		
		if (Input.GetMouseButtonUp (0) && isMouseDown == true) {
			isMouseDown = false;
			lastMousePosition = Vector3.zero;

			// The search circle is centred on the piece's current position with radius
			// DistanceMin. The piece's own collider is skipped below by comparing names.
			Collider2D[] colliders =Physics2D.OverlapCircleAll (this.gameObject.transform.position,DistanceMin,LayerMask.GetMask("InteractObject"));

			SortedList<float,GameObject> byDistance = new SortedList<float,GameObject>();
			
			foreach (var collider in colliders)
			{
				if(collider.name==this.gameObject.name)
				{
					continue;
				}
				// SortedList keys are distances, so Values[0] below is the nearest slot; Add
				// throws if two colliders lie at exactly the same distance.
				byDistance.Add(   Vector2.Distance( collider.gameObject.transform.position,this.gameObject.transform.position),collider.gameObject);
			}

			if(byDistance.Count<1)
			{
				TestA1OptionObject_MoveBack();
			}
			else
			{
				GameObject GoNearest = byDistance.Values[0].gameObject;
				// The z offset of -1 puts the piece one unit in front of the slot along z, and the
				// particle a further unit in front.
				this.gameObject.transform.position = GoNearest.transform.position + new Vector3(0,0,-1);

				GameObject.Instantiate(ParticleFix,this.gameObject.transform.position+new Vector3(0,0,-2),Quaternion.identity);

				// Slot names are split on '_', e.g. a slot named Slot_Apple matches the piece
				// named Apple. A wrong slot leaves the piece snapped there, still draggable.
				string[] names = GoNearest.name.Split('_');
				if(names[1] == this.gameObject.name)
				{
					NotificationCenter.DefaultCenter().PostNotification(this,"TestA32GameManager_Check");
					// Disabling the script stops Update, so a correctly placed piece can no longer
					// be dragged.
					this.enabled = false;
				}
		}
		} 
		
		if (isMouseDown) {
			
			
			
			
			// Zero marks the first held frame, which only records the cursor so the piece does not
			// jump from the origin.
			if (lastMousePosition != Vector3.zero) {
				
				// Lerp by Time.deltaTime keeps the piece just behind the cursor. At 60 fps it
				// moves to about 1/60 of the way from last frame's cursor point toward the current
				// one.
				Vector3 nextPosition = Vector3.Lerp (lastMousePosition, Camera.main.ScreenToWorldPoint (Input.mousePosition), Time.deltaTime);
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
		// dur/time passes 1 on the last step and Lerp clamps it, so the piece ends exactly at
		// endPos; 0.3 s is about 18 frames at 60 fps.
		while(dur<= time)
		{
			dur += Time.deltaTime;
			transform.position = Vector3.Lerp(startPos,endPos,dur/time);
			
			yield return null;
		}

		Debug.Log("移动结束" + gameObject.name);

        dontTouchMe = false;
		// Clearing the stored name means a fresh press is needed before this piece reacts again.
		whowasclicked = string.Empty;
	}


}
