/*
 * Shows the chart Canvas only on the first visit. Closing it saves the flag as "n", hides the
 * chart and posts ShowOneByOne_StartShow.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RadarChart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (GameData2.GetFirstTimeEnter() == "y") {
			this.gameObject.GetComponentInChildren<Canvas> ().enabled = true;
		}
	}
	public void CloseChart()
	{
		GameData2.SetGetFirstTimeEnter ("n");
		this.gameObject.GetComponentInChildren<Canvas> ().enabled = false;
		NotificationCenter.DefaultCenter ().PostNotification (this, "ShowOneByOne_StartShow");
	}
	// Update is called once per frame
	void Update () {
	
	}
}
