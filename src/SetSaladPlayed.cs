using UnityEngine;

public class SetSaladPlayed : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameData2.SetPlaySalad("y");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
