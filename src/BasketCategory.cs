/*
 * Basket trigger zone: when a collider tagged Ingrediant enters or leaves, it posts
 * FruitDropping_Enter or FruitDropping_Exit with data "objectName_BasketType", which FruitDropping
 * splits on the underscore to match itself and its Type.
 */
using UnityEngine;

public class BasketCategory : MonoBehaviour {


	public string BasketType;
	// Use this for initialization
	void Start () {
		
	}

	void Awake(){
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag == "Ingrediant") {
			NotificationCenter.DefaultCenter ().PostNotification (this, "FruitDropping_Enter", other.gameObject.name + "_" + BasketType);
		}
	}
	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.tag == "Ingrediant") {
			NotificationCenter.DefaultCenter ().PostNotification (this, "FruitDropping_Exit", other.gameObject.name + "_" + BasketType);
		}
	}
}
