/*
 * Buttons that load the FruitName or FruitCategory scene directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_ToFruitName : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void GoToFruitName(){
		SceneManager.LoadScene ("FruitName");
	}
	public void GoToFruitCategory(){
		SceneManager.LoadScene ("FruitCategory");
	}
}
