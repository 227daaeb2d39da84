/*
 * Reward coin that, when clicked, flies to EndPos at a fixed speed. It is then destroyed,
 * optionally spawns a particle and plays a ding, and posts the notification names held in
 * MethodName and MinusMethodName.
 */
using UnityEngine;
using System.Collections;

public class RewardCoin : MonoBehaviour {

	public string MethodName = "HotPotManager_CalculateCoins";
	public string MinusMethodName = "HotPotManager_MinusCoins";
	public Vector3 EndPos = new Vector3(6.5f, 4.2f, -9f);	// 移动到相机右上角
	public AudioClip ClipDing;
	public GameObject particleCalculateCoins = null;

	private bool canClicked = false;
	private string whowasclicked;
	private bool isMouseDown = false;
	private bool isExecuted = false;
	// Use this for initialization
	void Start () {


	}

	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.name.Contains ("Table"))
			canClicked = true;
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hit.collider != null) {
				isMouseDown = true;
				whowasclicked = hit.collider.name;
			}
			if (whowasclicked != gameObject.name)
				return;

			// isExecuted lets only the first click start the flight.
			if (!isExecuted) {
				isExecuted = true;
				StartCoroutine (MoveObject_Speed (gameObject.transform.position, EndPos, 30f));
			}
		}
	}

	IEnumerator MoveObject_Speed(Vector3 startPos, Vector3 endPos, float speed) {
		float startTime = Time.time;
		float length = Vector3.Distance(startPos, endPos);
		float frac = 0f;
		while (frac < 1) {
			// frac grows with elapsed time times speed over the path length; e.g. a 15-unit path
			// at speed 30 reaches frac 1 after 0.5 s, and Lerp clamps any overshoot to endPos.
			float dist = (Time.time - startTime) * speed;
			frac = dist / length;
			transform.position = Vector3.Lerp(startPos, endPos, frac);
			yield return null;
		}
		// Destroy takes effect after the current frame, so the lines below still run and read this
		// object's position.
		Destroy(gameObject);
		if(particleCalculateCoins != null)
			Instantiate (particleCalculateCoins, gameObject.transform.position, Quaternion.identity);
		if(ClipDing != null)
			SoundManager.instance.PlaySingle (ClipDing);
		NotificationCenter.DefaultCenter ().PostNotification (this, MethodName);
		NotificationCenter.DefaultCenter ().PostNotification (this, MinusMethodName);
	}

}
