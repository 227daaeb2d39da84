/*
 * Posts Enter or Exit, with data "frameName_otherName", whenever a 2D collider enters or leaves
 * this frame's trigger. Listeners split on '_', so neither name may contain one.
 */
using UnityEngine;

public class TestA113Frame : MonoBehaviour {
    public string MethodName;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "Enter", this.gameObject.name + "_" + other.gameObject.name);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "Exit", this.gameObject.name + "_" + other.gameObject.name);
    }
}
