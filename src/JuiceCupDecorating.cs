/*
 * Lets the player decorate the filled cup. Start shows the decoration UI, draws the juice at full
 * height and plays a sound. Each decoration notification picks a sprite, shows it and plays a
 * short squash-and-stretch on it. The two decoration choices are written to GameData2 so the
 * drinking scene can show them again.
 */
using UnityEngine;
using System.Collections;

public class JuiceCupDecorating : MonoBehaviour
{

	public GameObject JuiceInCup;
	public Texture2D[] JuiceInCupTextures;

	public GameObject JuiceDecoration1;
	public GameObject JuiceDecoration2;
	public GameObject Straw;

	public Sprite[] Sprites1;
	public Sprite[] Sprites2;

	public AudioClip ClipDecorating;

	public string UI_Name="UI_Decoration";
	private GameObject ui_Decoration;

	void Awake(){
		NotificationCenter.DefaultCenter().AddObserver(this, "JuiceCupDecorating_AddDecoration1");
		NotificationCenter.DefaultCenter().AddObserver(this, "JuiceCupDecorating_AddDecoration2");
		NotificationCenter.DefaultCenter().AddObserver(this, "JuiceCupDecorating_AddStraw");

	}
	// Use this for initialization
	void Start ()
	{
		ui_Decoration = GameObject.Find (UI_Name);
		ui_Decoration.GetComponentInChildren<Canvas> ().enabled = true;

		JuiceInCup.GetComponent<SpriteRenderer>().materials[0].SetTexture("_MainTex3",JuiceInCupTextures[GameData2.CurrentOrderID]);
		JuiceInCup.GetComponent<SpriteRenderer>().materials[0].SetTextureOffset ("_MainTex3", new Vector2 (0, 0));

		SoundManager.instance.PlayLongEffect(ClipDecorating);
	}

	/// <summary>
	/// The notification data must be an int index into Sprites1. The same number is read back when
	/// drinking, where 0 means no decoration.
	/// </summary>
	void JuiceCupDecorating_AddDecoration1(Notification noti){
		int index = (int)noti.data;
		GameData2.JuiceDecoration1Number = index;
		JuiceDecoration1.GetComponent<SpriteRenderer> ().sprite = Sprites1 [index];
		JuiceDecoration1.GetComponent<SpriteRenderer> ().enabled = true;

		StartCoroutine (StartAnimation (JuiceDecoration1));
	}

	void JuiceCupDecorating_AddDecoration2(Notification noti){
		int index = (int)noti.data;
		GameData2.JuiceDecoration2Number = index;
		JuiceDecoration2.GetComponent<SpriteRenderer> ().sprite = Sprites2 [index];
		JuiceDecoration2.GetComponent<SpriteRenderer> ().enabled = true;

		StartCoroutine (StartAnimation (JuiceDecoration2));

	}

	/// <summary>
	/// The straw is only shown; its choice is not stored in GameData2.
	/// </summary>
	void JuiceCupDecorating_AddStraw(){
		Straw.GetComponent<SpriteRenderer> ().enabled = true;

		StartCoroutine (StartAnimation (Straw));

	}

	IEnumerator StartAnimation(GameObject JuiceDecoration){
		float originalScaleX = JuiceDecoration.transform.localScale.x;
		float originalScaleY = JuiceDecoration.transform.localScale.y;
		float originalScaleZ = JuiceDecoration.transform.localScale.z;



		// Widens by 20% and flattens by 20% over the first 0.15 seconds, then returns to the
		// starting scale over the next 0.15.
		float targetScaleX = originalScaleX * 1.2f;
		float targetScaleY = originalScaleY * 0.8f;

		float currentScaleX = originalScaleX;
		float currentScaleY = originalScaleY;

		float time = 0.15f;
		float dur = 0f;

		while (dur <= time) {
			dur += Time.deltaTime;
			// Lerp starts from the current value each frame, so the change eases in. With
			// 0.05-second frames X goes 1 → 1.067 → 1.156 → 1.2, because t reaches 1 and Lerp
			// clamps there.
			currentScaleX = Mathf.Lerp (currentScaleX, targetScaleX, dur / time);
			currentScaleY = Mathf.Lerp (currentScaleY, targetScaleY, dur / time);
			JuiceDecoration.transform.localScale = new Vector3 (currentScaleX, currentScaleY, originalScaleZ);
			yield return null;
		}

		dur = 0f;
		while (dur <= time) {
			dur += Time.deltaTime;
			currentScaleX = Mathf.Lerp (currentScaleX, originalScaleX, dur / time);
			currentScaleY = Mathf.Lerp (currentScaleY, originalScaleY, dur / time);

			JuiceDecoration.transform.localScale = new Vector3 (currentScaleX, currentScaleY, originalScaleZ);
			yield return null;
		}

	}
}
