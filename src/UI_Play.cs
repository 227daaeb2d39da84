/*
 * Play button that plays the click clip and loads the Home scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class UI_Play : MonoBehaviour {
	public AudioClip clipClick;
	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt("GamePlayTimes", PlayerPrefs.GetInt("GamePlayTimes") + 1);
	}
	public void Play(){
		SoundManager.instance.PlaySingle (clipClick);
		SceneManager.LoadScene ("Home");
	}
	// Update is called once per frame
	void Update () {
	}
}
