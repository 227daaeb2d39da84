using UnityEngine;

public class SetRestaurantIndex : MonoBehaviour {
    public int RestaurantIndex;
	// Use this for initialization
	void Awake () {
        GameData2.RestaurantIndex = this.RestaurantIndex;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
