using UnityEngine;

public class TestA42ShelfBlock : MonoBehaviour
{
	public string ColliderMateName;
	// Use this for initialization
	void Start ()
	{
		
	}

	void OnTriggerStay2D(Collider2D collider2D)
	{
		Debug.Log("OnTriggerStay2D");
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		Debug.Log("OnTriggerEnter2D");
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		Debug.Log("OnTriggerExit2D");
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
