/*
 * Pause panel actions. Back re-enables every Canvas in canvasToShow that has one, resumes time,
 * shows ui_common's Canvas and hides this panel. Replay reloads reloadScene and ToMain loads
 * Entry, both after setting the time scale to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_Pause : MonoBehaviour {
	public GameObject ui_common;
	public GameObject[] canvasToShow;
	public AudioClip clip;
	public string reloadScene;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void Back(){
		SoundManager.instance.PlaySingle (clip);
		if (canvasToShow.Length > 0) {
			foreach(GameObject g in canvasToShow)
			{
				Canvas c = g.GetComponent<Canvas> ();
				if (c != null) {
					c.enabled = true;
				}
			}
		}
		Time.timeScale = 1;
		ui_common.GetComponentInChildren<Canvas> ().enabled = true;
		this.GetComponentInChildren<Canvas> ().enabled = false;
	}
	public void Replay(){
		SoundManager.instance.PlaySingle (clip);
		// Time.timeScale is static and survives scene loads, so it is reset before leaving.
		Time.timeScale = 1;
		this.GetComponentInChildren<Canvas> ().enabled = false;
		SceneManager.LoadScene (reloadScene);
	}
	public void ToMain(){
		SoundManager.instance.PlaySingle (clip);
		Time.timeScale = 1;
		SceneManager.LoadScene ("Entry");
	}
}
