using UnityEngine;

public class SelfDestroy : MonoBehaviour {

    public float seconds = 1.5f;

	// Use this for initialization
	void Start () {
        Destroy(this.gameObject, seconds);	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
