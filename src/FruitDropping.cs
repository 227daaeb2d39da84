/*
 * Falling ingredient the player drags into the basket matching its Type. Start looks up the basket
 * and drop point for that Type and sets a downward speed of 2. Basket enter and exit notifications
 * keep isCollided true while it overlaps the right basket. Update drags only the clicked
 * ingredient by the mouse delta. On release it either falls away and expires after 2 s, or drops
 * into the basket, is counted via CategoryObjectEmiter_Correct and expires after 1 s.
 */
using UnityEngine;
using System;
using TweenJS;

public class FruitDropping : MonoBehaviour {

	/// <summary>
	/// Only Fruit and Vegetable pick a basket and drop point in Start.
	/// </summary>
	public string Type;	// Fruit, Vegetable

	public AudioClip[] ClipsCorrect;
	public AudioClip[] ClipsWrong;

	public GameObject SmokeParticle;
	public GameObject StarsParticle;

	private string BasketName;
	private string DropPosName;
	private bool isMouseDown = false;
	private bool isCollided = false;

	private Vector3 lastMousePosition = Vector3.zero;  
	private string whowasclicked;

	private GameObject Basket;
	private bool hasMoveToDropPoint = false;
	private Vector3 originalPosition = Vector3.zero;

	private bool Trigged = false;
	// Use this for initialization
	void Start () {
		originalPosition = this.transform.position;
		if (Type == "Fruit") {
			BasketName = "FruitBasket";
			DropPosName = "FruitDropPos";
		} else if (Type == "Vegetable") {
			BasketName = "VegetableBasket";
			DropPosName = "VegetableDropPos";
		}
		Basket = GameObject.Find (BasketName);
		gameObject.GetComponent<Rigidbody2D> ().velocity = Vector3.down * 2f;
	}

	void FruitDropping_Enter(Notification noti){
		// Data is objectName_BasketType; splitting on the underscore assumes the ingredient name
		// itself contains no underscore.
		string[] parts = ((string)noti.data).Split ('_');
		string objectName = parts[0];
		string type = parts [1];
		// type == Fruit or Vegetable
		if (objectName == gameObject.name && type == Type) {
			isCollided = true;
		}
	}

	void FruitDropping_Exit(Notification noti){
		string[] parts = ((string)noti.data).Split ('_');
		string objectName = parts[0];
		string type = parts [1];
		if (objectName == gameObject.name && type == Type) {
			isCollided = false;
		}
	}


	void Awake () {
		NotificationCenter.DefaultCenter().AddObserver (this, "FruitDropping_Enter");
		NotificationCenter.DefaultCenter().AddObserver (this, "FruitDropping_Exit");
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit2D hit = Physics2D.Raycast ((Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hit.collider != null && hit.collider.tag.Contains("Ingrediant")) {
				isMouseDown = true;
				whowasclicked = hit.collider.name;
			}
		}

		// Every instance raycasts the same click, but only the one whose name was hit carries on.
		if (whowasclicked != gameObject.name)
			return;

		if (Input.GetMouseButtonUp (0) && isMouseDown) {
			isMouseDown = false;  
			lastMousePosition = Vector3.zero;
			Trigged = true;
		}
		if (isMouseDown){  
			// A zero lastMousePosition marks the first drag frame: it only records the pointer, so
			// the object does not jump by the whole pointer position.
			if (lastMousePosition != Vector3.zero) {
				gameObject.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;
				Vector3 offset = Camera.main.ScreenToWorldPoint (Input.mousePosition) - lastMousePosition;  
				GameObject go = GameObject.Find (whowasclicked);
				go.transform.position = new Vector3 (go.transform.position.x, go.transform.position.y, -8f);
				go.transform.position += offset;
			}
			lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		} else if(Trigged){
			if (!isCollided) {
				gameObject.transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, -8f);
				gameObject.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Kinematic;
				gameObject.GetComponent<Rigidbody2D> ().velocity = Vector3.down * 4f;
				gameObject.GetComponent<PolygonCollider2D>().enabled = false;
				Destroy (gameObject, 2f);
			}
			else{
				// hasMoveToDropPoint limits the snap to the drop point to a single move.
				if (!hasMoveToDropPoint) {
					Vector3 pos = GameObject.Find (DropPosName).transform.position;
					gameObject.transform.position = new Vector3 (pos.x, pos.y, UnityEngine.Random.Range(-0.2f,-0.9f));
					hasMoveToDropPoint = true;
				}
				gameObject.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
				gameObject.GetComponent<Rigidbody2D> ().gravityScale = 1f;
				gameObject.GetComponent<Rigidbody2D> ().AddTorque (80f);
				gameObject.GetComponent<PolygonCollider2D>().isTrigger = false;
				SoundManager.instance.PlaySingle (ClipsCorrect [UnityEngine.Random.Range (0, ClipsCorrect.Length)]);
				Destroy (gameObject, 1f);
				// Disabling this component stops Update, so the correct sound, notification and
				// stars happen once even though Trigged stays true.
				gameObject.GetComponent<FruitDropping> ().enabled = false;
				gameObject.transform.parent = Basket.transform;
				NotificationCenter.DefaultCenter ().PostNotification (this, "CategoryObjectEmiter_Correct");
				Instantiate (StarsParticle, gameObject.transform.position, Quaternion.identity);
			}
		}
	}
}
