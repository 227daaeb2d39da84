/*
 * Closes the settings panel: it resumes game time, hides this object's canvas, re-enables the
 * Info, Setting and More buttons, and copies the music and effect toggles into SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_Config : MonoBehaviour
{
	/// <summary>
	/// 用来屏蔽其他按钮
	/// </summary>
    public GameObject btnInfo;
	public GameObject btnSetting;
	public GameObject btnMore;

	public AudioClip clip;
	public Toggle toggleMusic;
	public Toggle toggleEffect;
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
	public void Save()
	{
        SoundManager.instance.PlaySingle(clip);
		// Resets timeScale to 1, undoing a freeze such as the one UI_Common.showPause sets.
		Time.timeScale = 1;
		GetComponentInChildren<Canvas> ().enabled = false;
		btnInfo.GetComponent<Button> ().enabled=true;
		btnSetting.GetComponent<Button> ().enabled=true;
		btnMore.GetComponent<Button> ().enabled=true;
		bool isMusicEnable=toggleMusic.isOn;
		bool isEffectEnable=toggleEffect.isOn;
        SoundManager.instance.MusicEnable = isMusicEnable;
        SoundManager.instance.EffectEnable = isEffectEnable;
	}
}
