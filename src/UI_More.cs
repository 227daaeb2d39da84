/*
 * Hands the player to another app through the Android activity and restores normal game speed.
 * Start caches the activity that GoToApp relies on, and Back only restores speed.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_More : MonoBehaviour {
    AndroidJavaObject ajc;
	// Use this for initialization
	void Start () {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void GoToApp(string packageName)
    {
        ajc.Call("RateUs", string.Empty, packageName);
        Time.timeScale = 1;
     
    }
    public void Back()
    {
        Time.timeScale = 1;
    }
}
