/*
 * Shows the decorations chosen earlier on the finished ice cream and plays a prompt sound. When
 * told to, it hides the first two decoration groups again.
 */
using UnityEngine;

public class IceCreamReadyToEatSprite : MonoBehaviour
{
	public GameObject[] Decorations1;
	public GameObject[] Decorations2;
	public GameObject[] Decoration3_1;
	public GameObject[] Decoration3_2;
	public GameObject[] Decoration3_3;

	public AudioClip ClipHaveATry;


	void Awake ()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "IceCreamReadyToEatSprite_HideDecoration");
	}


	// Use this for initialization
	void Start ()
	{
		// A number of 0 means no choice, so each array is indexed directly by the stored number
		// and its entry 0 is never shown.
		if (GameData2.IceCreamDecoration1Number != 0) {
			SpriteRenderer[] sprs=Decorations1[GameData2.IceCreamDecoration1Number].GetComponentsInChildren<SpriteRenderer> ();

			foreach (SpriteRenderer spr in sprs) {
				spr.enabled = true;
			}
		}

		if (GameData2.IceCreamDecoration2Number != 0) {
			SpriteRenderer[] sprs=Decorations2[GameData2.IceCreamDecoration2Number].GetComponentsInChildren<SpriteRenderer> ();

			foreach (SpriteRenderer spr in sprs) {
				spr.enabled = true;
			}
		}

		if (GameData2.IceCreamDecoration3Number != 0) {
			GameObject[] Decorations;

			// The third group is a whole array picked by number, and anything other than 1 or 2
			// falls to Decoration3_3. Each of its objects has its own renderer, rather than
			// renderers on children.
			if(GameData2.IceCreamDecoration3Number==1){
				Decorations=Decoration3_1;
			}
			else if(GameData2.IceCreamDecoration3Number==2){
				Decorations=Decoration3_2;

			}
			else if(GameData2.IceCreamDecoration3Number==3){
				Decorations=Decoration3_3;
			}else{
				Decorations=Decoration3_3;
			}

			foreach (GameObject go in Decorations) {
				SpriteRenderer spr = go.GetComponent<SpriteRenderer> ();
				spr.enabled = true;
			}
		}

		SoundManager.instance.PlayLongEffect (ClipHaveATry);

	}

	/// <summary>
	/// Only groups 1 and 2 are hidden; the third group stays visible.
	/// </summary>
	void IceCreamReadyToEatSprite_HideDecoration(){
		if (GameData2.IceCreamDecoration1Number != 0) {
			SpriteRenderer[] sprs2=Decorations1[GameData2.IceCreamDecoration1Number].GetComponentsInChildren<SpriteRenderer> ();

			foreach (SpriteRenderer spr in sprs2) {
				spr.enabled = false;
			}
		}

		if (GameData2.IceCreamDecoration2Number != 0) {
			SpriteRenderer[] sprs2=Decorations2[GameData2.IceCreamDecoration2Number].GetComponentsInChildren<SpriteRenderer> ();
			foreach (SpriteRenderer spr in sprs2) {
				spr.enabled = false;
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
