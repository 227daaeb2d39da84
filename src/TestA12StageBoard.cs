/*
 * Posts TestA12Item_RememberPos when RemberPos is called, so each item stores its current position
 * as its return point.
 */
using UnityEngine;

public class TestA12StageBoard : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	public void RemberPos()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "TestA12Item_RememberPos");
    }
	void Update () {
		
	}
}
