/*
 * Same trigger watcher as StaticObject, but each Enter and Leave notification carries the
 * ingredient's GameObject name as data, so a listener can look the object up by name. It listens
 * on the same StaticObject_RereshWhoTouchMe name, so both kinds update whoTouchMe from one
 * broadcast.
 */
using UnityEngine;

public class StaticSpecificObject : MonoBehaviour {
	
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
        Debug.Log("OnTriggerEnter2D");


        if (other.gameObject.tag == "Ingrediant")
        {
            
            // A receiver gets only the name, so it must resolve the object by a name lookup, which
            // finds the first match if two ingredients share a name.
            NotificationCenter.DefaultCenter().PostNotification(this,"Enter",other.gameObject.name);
        }

    }

    void OnTriggerExit2D(Collider2D other)
    {
         Debug.Log("OnTriggerExit2D");
         if (other.gameObject.tag == "Ingrediant")
        {
          
            NotificationCenter.DefaultCenter().PostNotification(this,"Leave",other.gameObject.name);
        }
    }
}
