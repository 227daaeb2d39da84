using UnityEngine;

public class MeatInClip : MonoBehaviour {
    public Sprite SpritePork;
    public Sprite SpriteBeef;

	// Use this for initialization
	void Start () {
        if (GameData2.CurrentOrderID == 1)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = SpritePork;
        }
        else if (GameData2.CurrentOrderID == 2)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = SpriteBeef;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
