/*
 * Next button. The UI_Next_EnableBtn notification shows its Image. GoToNextScene hides the Image,
 * plays the click, posts UI_Heart_UpdateHeart, waits 1.5 seconds and loads the named scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_Next_Steak : MonoBehaviour {
	public AudioClip ClipNext;
	void Awake()
	{
		NotificationCenter.DefaultCenter ().AddObserver (this, "UI_Next_EnableBtn");
	}
	void UI_Next_EnableBtn(){
		this.gameObject.GetComponentInChildren<Image> ().enabled = true;
	}
	public void GoToNextScene(string _nextSceneName){
		StartCoroutine (StartGoNext(_nextSceneName));
	}
	private IEnumerator StartGoNext(string nextSceneName){
		SoundManager.instance.PlaySingle (ClipNext);
		// With the Image disabled the button no longer receives clicks, so it can't be pressed
		// again during the wait.
		this.gameObject.GetComponentInChildren<Image> ().enabled = false;
		NotificationCenter.DefaultCenter ().PostNotification (this, "UI_Heart_UpdateHeart");
		yield return new WaitForSeconds (1.5f);
		SceneManager.LoadScene (nextSceneName);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
