/*
 * Sets the two decoration sprites from the choices stored in GameData2. Step1Choice and
 * Step2Choice index the two sprite arrays, so each must be below its array's length.
 */
using UnityEngine;

public class DecorationReadyToServe : MonoBehaviour {
    public GameObject Decoration1;
    public GameObject Decoration2;

    public Sprite[] Decoration1Sprites;
    public Sprite[] Decoration2Sprites;

	// Use this for initialization
	void Start () {
        InitSprite();
	}

    void InitSprite()
    {
        Decoration1.GetComponent<SpriteRenderer>().sprite = Decoration1Sprites[GameData2.Step1Choice];
        Decoration2.GetComponent<SpriteRenderer>().sprite = Decoration2Sprites[GameData2.Step2Choice];
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
