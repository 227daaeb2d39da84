/*
 * Opens the home screen's info, settings and more panels. Each handler plays the click clip, sets
 * Time.timeScale to 0, enables the Canvas under the chosen panel and disables the home buttons
 * beneath it. UI_Info.Back sets time back to 1 and re-enables the Info, Setting and More buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Home : MonoBehaviour {
	public GameObject ui_Info;
	public GameObject ui_Setting;
	public GameObject ui_More;
	public GameObject btn_Info;
	public GameObject btnSetting;
	public GameObject btnMore;
	public AudioClip clip;
	// Use this for initialization
	void Start () {
	}
	void InitMore () {
	}
	// Update is called once per frame
	void Update () {
	}
	public void showInfo(){
		SoundManager.instance.PlaySingle (clip);
		// At time scale 0, WaitForSeconds coroutines and scaled animations freeze, while button
		// clicks still register.
		Time.timeScale = 0;
		ui_Info.GetComponentInChildren<Canvas> ().enabled = true;
		btn_Info.GetComponent<Button> ().enabled = false;
		btnSetting.GetComponent<Button> ().enabled = false;
	} 
	/// <summary>
	/// Opens the same info panel as showInfo, but also disables the More button.
	/// </summary>
	public void showLikeUs(){
		SoundManager.instance.PlaySingle (clip);
		Time.timeScale = 0;
		ui_Info.GetComponentInChildren<Canvas> ().enabled = true;
		btn_Info.GetComponent<Button> ().enabled = false;
		btnSetting.GetComponent<Button> ().enabled = false;
		btnMore.GetComponent<Button> ().enabled = false;
	} 
	public void showConfig(){
		SoundManager.instance.PlaySingle (clip);
		Time.timeScale = 0;
		ui_Setting.GetComponentInChildren<Canvas> ().enabled = true;
		btn_Info.GetComponent<Button> ().enabled = false;
		btnSetting.GetComponent<Button> ().enabled = false;
		btnMore.GetComponent<Button> ().enabled = false;
	} 
	public void showMore(){
		SoundManager.instance.PlaySingle (clip);
		Time.timeScale = 0;
		ui_More.GetComponentInChildren<Canvas> ().enabled = true;
		btn_Info.GetComponent<Button> ().enabled = false;
		btnSetting.GetComponent<Button> ().enabled = false;
		btnMore.GetComponent<Button> ().enabled = false;
	} 
}
