using UnityEngine;

public class TestA41GameManager : MonoBehaviour
{
	// Use this for initialization
	void Start () 
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "TestA41GameManager");
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
