/*
 * Drives the kettle in the juice scene. The player drags it, and if it is released while over the
 * blender it snaps to destPos and plays its pour rotation once. Once AfterRotate is called, the
 * water is poured. Three seconds later the kettle is removed, the blender lid falls and the
 * blender button is enabled by notification.
 */
using UnityEngine;
using System.Collections;

public class KettleWater : MonoBehaviour
{
	public Vector3 destPos;

	public AudioClip ClipPourWater;
	public AudioClip LidDrop;
	public AudioClip ClipAddWater;

	public string BlenderName="BlenderAllInOne";
	private GameObject blenderPour;

	#region 拖动相关

	private Vector3 lastMousePosition = Vector3.zero;
	private Vector3 originalPosition = Vector3.zero;
	private Vector3 originalPos;
	private float zIndexReleased;
	private float zIndexClicked=-8f;

	private bool isMouseDown;
	//判断是否碰到
	private bool isCollided;

	private string whowasclicked;
	private bool IsTrigger;

	#endregion

	// Use this for initialization
	void Start ()
	{
		originalPos = gameObject.transform.position;
		zIndexReleased = originalPos.z;
		originalPosition = originalPos;

		blenderPour = GameObject.Find (BlenderName);

		// These are registered in Start rather than Awake, so an Enter or Leave posted before this
		// object's first frame is not seen.
		NotificationCenter.DefaultCenter().AddObserver(this, "Enter");
		NotificationCenter.DefaultCenter().AddObserver(this, "Leave");

		SoundManager.instance.PlayLongEffect (ClipAddWater);
	}

	void Enter (){
		isCollided=true;
	}

	void Leave(){
		isCollided = false;
	}
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);

			if (hit.collider != null && hit.collider.tag.Contains ("Ingrediant")) {
				isMouseDown = true;

				whowasclicked = hit.collider.name;

			}
		}


		if (whowasclicked != gameObject.name) {
			return;
		}

		if (Input.GetMouseButtonUp (0) && isMouseDown) {
			isMouseDown = false;
			lastMousePosition = Vector3.zero;
		}

		if (isMouseDown) {
			if (lastMousePosition != Vector3.zero) {
				Vector3 movement = Camera.main.ScreenToWorldPoint (Input.mousePosition) - lastMousePosition;
				Vector3 target = GameObject.Find (whowasclicked).transform.position + movement;
				// While dragged, the kettle is held at z -8 whatever its x and y.
				GameObject.Find (whowasclicked).transform.position = new Vector3 (target.x, target.y, zIndexClicked);
			}
			lastMousePosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);

		} else {
			if (!isCollided) {
				//恢复原来的值
				if (transform.position != originalPosition) {
					transform.position = originalPosition;
				}
			} else {
				// IsTrigger makes the snap and the Rotate trigger happen only once.
				if (!IsTrigger) {
					Debug.Log ("碰到了");
					gameObject.transform.position = destPos;
					gameObject.GetComponent<Animator> ().SetTrigger ("Rotate");
					IsTrigger=true;
				}
			}
		}
	}

	public void AfterRotate(){
		gameObject.GetComponentInChildren<ParticleSystem> ().Play ();
		NotificationCenter.DefaultCenter().PostNotification(this, "BlenderStep1_RiseWater");
		StartCoroutine (CoverFall ());

	}

	IEnumerator CoverFall(){
		SoundManager.instance.PlaySingle (ClipPourWater);
		yield return new WaitForSeconds (3f);
		blenderPour.GetComponent<Animator>().SetTrigger ("Normal");
		// Destroy takes effect at the end of the frame, so the lid sound, the Fall trigger and the
		// notification below still run.
		Destroy (gameObject);
		SoundManager.instance.PlaySingle (LidDrop);
		blenderPour.GetComponent<Animator>().SetTrigger ("Fall");

		NotificationCenter.DefaultCenter().PostNotification(this, "JuicePourManager_EnableButton");
	}
}
