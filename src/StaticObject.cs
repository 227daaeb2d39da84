/*
 * Watches for objects tagged Ingrediant entering and leaving this trigger and posts Enter or Leave
 * with no data, so listeners learn only that something touched it. whoTouchMe is filled from a
 * shared notification, so every listening instance receives the same string.
 */
using UnityEngine;

public class StaticObject : MonoBehaviour {
	
	public string whoTouchMe;
	
	// Use this for initialization
	void Start () {

	}

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "StaticObject_RereshWhoTouchMe");
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void StaticObject_RereshWhoTouchMe(Notification noti)
    {
        whoTouchMe =(string)noti.data;
    }

    void OnTriggerEnter2D(Collider2D other)
    {


        if (other.gameObject.tag == "Ingrediant")
        {
            
            NotificationCenter.DefaultCenter().PostNotification(this,"Enter");
        }

    }

    void OnTriggerExit2D(Collider2D other)
    {

         if (other.gameObject.tag == "Ingrediant")
        {
          
            NotificationCenter.DefaultCenter().PostNotification(this,"Leave");
        }
    }
}
