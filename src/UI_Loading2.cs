/*
 * Loading screen that waits 2.2 seconds of scaled time after Start, then loads NextScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class UI_Loading2 : MonoBehaviour {
	public string NextScene;
	// Use this for initialization
	void Start () {
		StartCoroutine (Delay2Seconds());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public IEnumerator  Delay2Seconds(){
		yield return new WaitForSeconds (2.2f);
		SceneManager.LoadScene (NextScene);
	}
}
