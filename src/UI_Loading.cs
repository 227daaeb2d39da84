/*
 * Loading screen that posts the SendLoadMethodName notification on Start, skipping it when the
 * name is empty. On UI_Loading_LoadFinish it waits 2.2 seconds, resets the order and stage to 1,
 * then loads nextScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class UI_Loading : MonoBehaviour {
	public string nextScene;
	public string SendLoadMethodName = "AdmobInterstitial_Load";
	// Use this for initialization
	void Start () {
		//在Loading界面上加载广告
		if(!string.IsNullOrEmpty(SendLoadMethodName)){
			NotificationCenter.DefaultCenter ().PostNotification (this, SendLoadMethodName);
		}
	}
	/// <summary>
	/// Awake runs before Start, so this observer exists before the load request is posted.
	/// </summary>
	void Awake() {
		NotificationCenter.DefaultCenter ().AddObserver (this, "UI_Loading_LoadFinish");
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void SushiGround(){
	}
	public void UI_Loading_LoadFinish(){
		StartCoroutine (Delay2Seconds());
	}
	public IEnumerator  Delay2Seconds(){
		yield return new WaitForSeconds (2.2f);
		GameData2.CurrentOrderID = 1;
		GameData2.CurrentStageIndex = 1;
		SceneManager.LoadScene (nextScene);
	}
}
