/*
 * When the UI_UnlockTips_Init notification arrives, shows the unlock hint panel in place of the
 * menu. StartInit fills in how many coins and unplayed juice flavors remain. It then reveals
 * earned coins and the two flavor badges one at a time, 0.2 seconds apart. ButtonOK hides the
 * panel and brings the menu back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_UnlockTips : MonoBehaviour {
	public GameObject[] Coins;
	public GameObject Flavor1;
	public GameObject Flavor2;
	public GameObject Text1;
	public GameObject Text2;
	public GameObject UI_Menu;
	public AudioClip ClipSpling;
	public Sprite[] SpriteCoins;
	public Sprite[] SpriteFlavor1;
	public Sprite[] SpriteFlavor2;
	public AudioClip ClipOk;
	// Use this for initialization
	void Start () {
	}
	void Awake(){
		NotificationCenter.DefaultCenter ().AddObserver (this, "UI_UnlockTips_Init");
	}
	void UI_UnlockTips_Init(){
		StartCoroutine (StartInit());
	}
	private IEnumerator StartInit(){
		this.UI_Menu.GetComponentInChildren<Canvas> ().enabled = false;
		this.gameObject.GetComponentInChildren<Canvas> ().enabled = true;
		// Shows the coins still missing out of 8, at least 0; with 3 coins the text reads 5.
		this.Text1.GetComponent<Text> ().text = Mathf.Max(0, 8 - GameData2.GetCoins ()).ToString();
		// Counts flavors still marked "n": none played gives 2 and one played gives 1. Any other
		// mix, including values other than "y" and "n", falls to 0.
		if (GameData2.GetJuiceFlavor1Played () == "n" && GameData2.GetJuiceFlavor2Played () == "n") {
			this.Text2.GetComponent<Text> ().text = "2";
		}else if (GameData2.GetJuiceFlavor1Played() == "y" && GameData2.GetJuiceFlavor2Played() == "n") {
			this.Text2.GetComponent<Text> ().text = "1";
		}else if (GameData2.GetJuiceFlavor1Played() == "n" && GameData2.GetJuiceFlavor2Played()== "y") {
			this.Text2.GetComponent<Text> ().text = "1";
		}else{
			this.Text2.GetComponent<Text> ().text = "0";
		}
			
		if(GameData2.GetCoins () <= 0){
			foreach (GameObject g in Coins) {
				g.GetComponent<Image> ().sprite = SpriteCoins [0];
			}
		}else if(GameData2.GetCoins () > 0){
			for (int i = 0; i < this.Coins.Length; i++) {
				if (i < GameData2.GetCoins ()) {
					yield return new WaitForSeconds (0.2f);
					this.Coins [i].GetComponent<Image> ().sprite = SpriteCoins [1];
				} else {
					this.Coins [i].GetComponent<Image> ().sprite = SpriteCoins [0];
				}
			}
		}


		//味道1
		yield return new WaitForSeconds (0.2f);
		// Index 1 of each flavor sprite array marks a played flavor, and index 0 an unplayed one.
		if (GameData2.GetJuiceFlavor1Played () == "y") {
			this.Flavor1.GetComponent<Image> ().sprite = SpriteFlavor1 [1];
		} else {
			this.Flavor1.GetComponent<Image> ().sprite = SpriteFlavor1 [0];
		}
		//味道2
		yield return new WaitForSeconds (0.2f);
		if (GameData2.GetJuiceFlavor2Played () == "y") {
			this.Flavor2.GetComponent<Image> ().sprite = SpriteFlavor2 [1];
		} else {
			this.Flavor2.GetComponent<Image> ().sprite = SpriteFlavor2 [0];
		}
		yield return null;
	}
	public void ButtonOK(){
		SoundManager.instance.PlaySingle (ClipOk);
		this.UI_Menu.GetComponentInChildren<Canvas> ().enabled = true;
		this.gameObject.GetComponentInChildren<Canvas> ().enabled = false;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
