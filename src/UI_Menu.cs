/*
 * Drives the shop menu. UI_Menu_Init runs on a notification: it shows the menu Canvas, marks each
 * locked shop with LockColor and a lock icon, then starts Unlock. Unlock works in half-second
 * steps, buying each still-locked shop for 5 coins, saving it as unlocked, spending the coins and
 * posting UI_Coins_Refresh. ChooseRestaurant records RestaurantIndex, then loads the juice or ice
 * cream loading scene. For salad and deep fry it plays the error clips while the shop is locked,
 * or otherwise swaps this Canvas for that shop's own.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_Menu : MonoBehaviour {
	public Color LockColor;
	public Color UnlockColor;
	public GameObject ButtonSalad;
	public GameObject ImageSalad;
	public GameObject ImageSaladLock;
	public GameObject ButtonDeepfry;
	public GameObject ImageDeepfry;
	public GameObject ImageDeepfryLock;
	public GameObject UnlockParticle;
	public Canvas CvsSalad;
	public Canvas CvsDeepfry;
	public AudioClip ClipError;
	public AudioClip ClipClip;
	public AudioClip ClipThisShopIsUnlock;
	public AudioClip ClipUnlockNewShop;
	public AudioClip ClipUnlock;

	void Awake()
	{
		NotificationCenter.DefaultCenter ().AddObserver (this, "UI_Menu_Init");
	}
	// Update is called once per frame
	void Update () {
	}
	private void UI_Menu_Init(){
		Debug.Log ("执行UI_Menu_Init");
		this.gameObject.GetComponentInChildren<Canvas> ().enabled = true;
		string isSaladLock = GameData2.GetSaladIsLock ();
		// Only "y" counts as locked; any other saved value takes the unlocked branch, which also
		// tints the button itself with UnlockColor.
		if (isSaladLock == "y") {
			ImageSalad.GetComponent<Image> ().color = LockColor;
			ImageSaladLock.GetComponent<Image> ().enabled = true;
		} else {
			ButtonSalad.GetComponent<Image> ().color = UnlockColor;
			ImageSalad.GetComponent<Image> ().color = UnlockColor;
			ImageSaladLock.GetComponent<Image> ().enabled = false;
		}
		string isDeepfryLock = GameData2.GetDeepfryIsLock ();
		if (isDeepfryLock == "y") {
			ImageDeepfry.GetComponent<Image> ().color = LockColor;
			ImageDeepfryLock.GetComponent<Image> ().enabled = true;
		} else {
			ButtonDeepfry.GetComponent<Image> ().color = UnlockColor;
			ImageDeepfry.GetComponent<Image> ().color = UnlockColor;
			ImageDeepfryLock.GetComponent<Image> ().enabled = false;
		}
		StartCoroutine (Unlock());
	}

	public IEnumerator Unlock(){
			// Both flags are read before the first wait, so the branches below act on the lock
			// state from when the coroutine started.
			string isSaladLock = GameData2.GetSaladIsLock ();
			string isDeepfryLock = GameData2.GetDeepfryIsLock ();
			yield return new WaitForSeconds (0.5f);
			if (isSaladLock == "y" && GameData2.GetCoins() >= 5) {
				SoundManager.instance.PlaySingle (ClipUnlock);
				SoundManager.instance.PlayChannel2 (ClipUnlockNewShop);
				Vector3 pos = this.ImageSalad.transform.position + new Vector3 (0, 0, -0.3f);
				Instantiate (this.UnlockParticle, pos, Quaternion.identity);
				// The unlock flag is saved before the 5 coins are taken, and UI_Coins_Refresh is
				// posted only once the new total is stored.
				GameData2.SetSaladIsLock ("n");
				GameData2.SetCoins(GameData2.GetCoins() - 5);
				ImageSalad.GetComponent<Image> ().color = UnlockColor;
				ImageSaladLock.GetComponent<Image> ().enabled = false;
				NotificationCenter.DefaultCenter ().PostNotification (this, "UI_Coins_Refresh");
			}
			yield return new WaitForSeconds (0.5f);
			// Coins are read again here, so the salad purchase counts. From 12 coins, salad leaves
			// 7 and deep fry leaves 2; from 7 coins, salad leaves 2 and deep fry stays locked.
			if (isDeepfryLock == "y" && GameData2.GetCoins() >= 5) {
				SoundManager.instance.PlaySingle (ClipUnlock);
				SoundManager.instance.PlayChannel2 (ClipUnlockNewShop);
				Vector3 pos = this.ImageDeepfry  .transform.position + new Vector3 (0, 0, -0.3f);
				Instantiate (this.UnlockParticle, pos, Quaternion.identity);
				GameData2.SetDeepfryIsLock ("n");
				GameData2.SetCoins(GameData2.GetCoins() - 5);
				ImageDeepfry.GetComponent<Image> ().color = UnlockColor;
				ImageDeepfryLock.GetComponent<Image> ().enabled = false;
				NotificationCenter.DefaultCenter ().PostNotification (this, "UI_Coins_Refresh");
			}
	}
	/// <summary>
	/// Indexes 1 and 2 load their loading scenes at once. Indexes 3 and 4 are the lockable shops,
	/// and RestaurantIndex is set for them even when they are locked. Other values do nothing.
	/// </summary>
	public void ChooseRestaurant(int index){
		if (index == 1) {
			SoundManager.instance.PlaySingle (ClipClip);
			GameData2.RestaurantIndex = 1;
			SceneManager.LoadScene ("LoadingToJuicePickUp");
		}else if (index == 2) {
			SoundManager.instance.PlaySingle (ClipClip);
			GameData2.RestaurantIndex = 2;
			SceneManager.LoadScene ("LoadingToIceCreamPickUp");
		}else if (index == 3) {
			GameData2.RestaurantIndex = 3;
			string isSaladLock = GameData2.GetSaladIsLock ();
			if (isSaladLock == "y") {
				SoundManager.instance.PlaySingle (ClipError);
				SoundManager.instance.PlayChannel2 (ClipThisShopIsUnlock);
			} else {
				SoundManager.instance.PlaySingle (ClipClip);
				this.CvsSalad.enabled = true;
				// Hides the menu Canvas so only the salad picker shows; UI_SaladMenu.Cancle turns
				// it back on.
				this.gameObject.GetComponentInChildren<Canvas> ().enabled = false;
			}
		}else if (index == 4) {
			GameData2.RestaurantIndex = 4;
			string isDeepfryLock = GameData2.GetDeepfryIsLock ();
			if (isDeepfryLock == "y") {
				SoundManager.instance.PlaySingle (ClipError);
				SoundManager.instance.PlayChannel2 (ClipThisShopIsUnlock);
			} else {
				SoundManager.instance.PlaySingle (ClipClip);
				this.CvsDeepfry.enabled = true;
				this.gameObject.GetComponentInChildren<Canvas> ().enabled = false;
			}
		}
	}
}
