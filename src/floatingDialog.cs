using UnityEngine;

public class floatingDialog : MonoBehaviour
{
	public Sprite[] Sprites;

	public GameObject DialogSprite;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void createASushi()
    {
		Vector3 dialogCenterV3 = GameObject.Find ("dialogCenter").transform.position;
    }
}
