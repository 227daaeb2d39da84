/*
 * Backs the info panel. Start fetches the current Android activity through UnityPlayer, and
 * SendEmail and RateUs call Java methods by name on that activity. Back plays the click, resumes
 * time, hides this panel's Canvas and re-enables the home Info, Setting and More buttons.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_Info : MonoBehaviour {
	public GameObject btnInfo;
	public GameObject btnSetting;
	public GameObject btnMore;
	private AndroidJavaObject ajc;
	public AudioClip clip;
	// Use this for initialization
	void Start () {
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
		ajc = jc.GetStatic<AndroidJavaObject> ("currentActivity");
	}

	// Update is called once per frame
	void Update () {
	}
	public void SendEmail(){
		ajc.Call ("SendEmail",new object[]{"support@mail.example"});
	}
	public void RateUs(){
		ajc.Call ("RateUs",new object[]{"","com.example.app"});
	}
	public void Back(){
		SoundManager.instance.PlaySingle (clip);
		Time.timeScale = 1;
		this.GetComponentInChildren<Canvas> ().enabled = false;
		btnInfo.GetComponent<Button> ().enabled = true;
		btnSetting.GetComponent<Button> ().enabled = true;
		btnMore.GetComponent<Button> ().enabled = true;
	}
}
