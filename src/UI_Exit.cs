/*
 * Escape freezes game time and shows the exit dialog; Back resumes play and hides this object's
 * canvas, and ExitGame restores timeScale before quitting.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Exit : MonoBehaviour
{
	public GameObject ui_Prarent;
	public GameObject ui_Exit;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKey(KeyCode.Escape)) {
			Time.timeScale = 0;
			ui_Exit.GetComponentInChildren<Canvas> ().enabled = true;
		}
		
	}
	public void Back()
	{
		Time.timeScale = 1;
		GetComponentInChildren<Canvas> ().enabled = false;
	}
	
	public void ExitGame()
	{
		Time.timeScale = 1;
		Application.Quit();
	}
}
