/*
 * Lets the player drag the finished cup to the character's mouth and drink it. While the cup's
 * drink point stays within DrinkMinDistance of the mouth, the juice texture drains over
 * DrinkFinishTime. Releasing early snaps the cup back and pauses the drink. Once the time is used
 * up, it posts the after-drink notification, disables itself and marks the juice flavor as played.
 */
using UnityEngine;

public class JuiceCupReadyToDrink : MonoBehaviour
{
	public GameObject JuiceDecoration1;
	public GameObject JuiceDecoration2;

	public AudioClip ClipDrink;

	public Sprite[] Sprites1;
	public Sprite[] Sprites2;

	//纹理，果汁的颜色
	public Texture2D[] JuiceInCupTextures;

	//展示拖拽到嘴边的落点
	public GameObject DrinkPoint;
	public float DrinkMinDistance=0.3f;

	//一旦放到嘴边，可以喝的时间
	public float DrinkFinishTime=3f;

	//嘴的名字
	public string MouthPointName;
	// 嘴
	private GameObject mouthPoint;

	//果汁
	public GameObject JuiceInCup;

	#region  移动

	private Vector3 lastMousePosition = Vector3.zero;
	private Vector3 originalPosition = Vector3.zero;

	private bool isMouseDown;
	private string whowasclicked;
	private bool drinking;
	private float drinkDistance;

	private bool isExectued;
	private bool isDrinkupExecuted;
	#endregion

	void Start ()
	{

		Debug.Log ("JuiceCupReadyToDrink 调用了 Start");

		originalPosition = gameObject.transform.position;

		JuiceInCup.GetComponent<SpriteRenderer>().materials[0].SetTexture("_MainTex3",JuiceInCupTextures[GameData2.CurrentOrderID]);

		// A stored number of 0 means that decoration was not chosen, so the sprite is hidden;
		// otherwise the number indexes Sprites1 or Sprites2.
		if (GameData2.JuiceDecoration1Number != 0) {
			JuiceDecoration1.GetComponent<SpriteRenderer> ().enabled=true;
			JuiceDecoration1.GetComponent<SpriteRenderer> ().sprite = Sprites1 [GameData2.JuiceDecoration1Number];

		}else{
			JuiceDecoration1.GetComponent<SpriteRenderer> ().enabled=false;
		}


		if (GameData2.JuiceDecoration2Number != 0) {
			JuiceDecoration2.GetComponent<SpriteRenderer> ().enabled=true;
			JuiceDecoration2.GetComponent<SpriteRenderer> ().sprite = Sprites2 [GameData2.JuiceDecoration2Number];

		}else{
			JuiceDecoration2.GetComponent<SpriteRenderer> ().enabled=false;
		}


	}

	/// <summary>
	/// Adds up only while drinking and is never reset, so several short sips together add up to
	/// DrinkFinishTime.
	/// </summary>
	float timePassed;
	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);

			if (hit.collider != null && hit.collider.tag.Contains ("Ingrediant")) {
				isMouseDown = true;

				whowasclicked = hit.collider.name;

			}
		}


		// Every press on an Ingrediant-tagged collider sets isMouseDown, but only the object whose
		// name was clicked goes on from here.
		if (whowasclicked != gameObject.name) {
			return;
		}

		if (Input.GetMouseButtonUp (0) && isMouseDown) {
			isMouseDown = false;
			lastMousePosition = Vector3.zero;
		}


		if (isMouseDown) {
			// A zero last position marks the first held frame. That frame only records the
			// pointer, so the cup does not jump.
			if (lastMousePosition != Vector3.zero) {
				Vector3 movement = Camera.main.ScreenToWorldPoint (Input.mousePosition) - lastMousePosition;
				GameObject.Find (whowasclicked).transform.position += movement;
			}
			lastMousePosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);

			//检测距离
			if (mouthPoint == null) {
				mouthPoint = GameObject.Find (MouthPointName);
			}
			drinkDistance = Vector2.Distance (DrinkPoint.transform.position, mouthPoint.transform.position);

			if (drinkDistance <= DrinkMinDistance) {
				drinking = true;

			} else {
				drinking = false;
			}
		} else {
			transform.position = originalPosition;

			if (drinking) {

				SoundManager.instance.StopSingle();
				NotificationCenter.DefaultCenter().PostNotification(this, "charactorDrink_PauseDrink");
				drinking = false;
				// Clearing this lets the drink sound and notification play again on the next
				// contact.
				isExectued = false;
			}
		}


		if (drinking) {
			if (!isExectued) {
				isExectued = true;
				SoundManager.instance.PlaySingle (ClipDrink);
				NotificationCenter.DefaultCenter().PostNotification(this, "charactorDrink_Drink");
			}

			if (timePassed <= DrinkFinishTime) {
				timePassed += Time.deltaTime;

				// With DrinkFinishTime 3, 1.5 seconds of contact gives an offset of 0.5, running
				// from 0 to 1, the opposite way to the filling scroll.
				float percentage = timePassed / DrinkFinishTime;	

				JuiceInCup.GetComponent<SpriteRenderer>().materials[0].SetTextureOffset ("_MainTex3", new Vector2 (0, percentage));

			} else if (!isDrinkupExecuted) {
				NotificationCenter.DefaultCenter().PostNotification(this, "charactorDrink_AfterDrink");
				isDrinkupExecuted = false;

				transform.position = originalPosition;
				// Disabling the component stops Update, so this finishing branch runs once.
				this.enabled = false;
				SetPlayed ();
			}
		}

	}

	void SetPlayed(){
		// Orders 7 and 8 count toward the first juice flavor flag, and every other order counts
		// toward the second.
		if (GameData2.CurrentOrderID == 7 || GameData2.CurrentOrderID == 8) {
			GameData2.SetJuiceFlavor1Played ("y");
		} else {
			GameData2.SetJuiceFlavor2Played ("y");

		}
	}


}
