/*
 * Salad picker. GoToNext stores the chosen type, picks its loading scene, plays the click and
 * loads that scene 0.3 seconds later. Cancle hides the picker and shows CvsMenu again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_SaladMenu : MonoBehaviour {
	public Canvas CvsMenu;
	public AudioClip ClipClick;
	public AudioClip ClipCancle;
	// Use this for initialization
	void Start () {
	}
	public void GoToNext(int saladType){
		GameData2.SaladType = saladType;
		GameData2.SaladSliceStep = 1;
		string sceneName = string.Empty;
		// Types 0 and 1 share the meat salad loading scene, and type 2 uses the fruit one.
		if (saladType == 0) {
			sceneName = "LoadingToMeatSalad";
		}else if (saladType == 1) {
			sceneName = "LoadingToMeatSalad";
		}else if (saladType == 2) {
			sceneName = "LoadingToFruitSalad";
		}
		StartCoroutine (GotoNext(sceneName));
	}
	public void Cancle(){
		this.GetComponentInChildren<Canvas> ().enabled = false;
		this.CvsMenu.enabled = true;
		SoundManager.instance.PlaySingle (ClipCancle);
	}
	private IEnumerator GotoNext(string _sceneName){
		SoundManager.instance.PlaySingle (ClipClick);
		yield return new WaitForSeconds (0.3f);
		SceneManager.LoadScene (_sceneName);
	}
	// Update is called once per frame
	void Update () {
	}
}
