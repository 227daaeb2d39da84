/*
 * Deep-fry selection menu. Picking a type stores it as CurrentOrderID and, after a click sound and
 * a 0.3 s pause so the sound can be heard, loads the LoadingToFruitDeepfry scene; cancel hides
 * this menu and shows CvsMenu again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class UI_DeepfryMenu : MonoBehaviour
{
    public Canvas CvsMenu;
    public AudioClip ClipClick;
    public AudioClip ClipCancle;
	// Use this for initialization
	void Start () {
	
	}

    public void GoToNext(int deepfryType)
    {
        GameData2.CurrentOrderID = deepfryType;

        string sceneName = "LoadingToFruitDeepfry";
        StartCoroutine(GotoNext(sceneName));
    }

    public void Cancle()
    {
        GetComponentInChildren<Canvas>().enabled = false;
        CvsMenu.enabled = true;

        SoundManager.instance.PlaySingle(ClipCancle);
    }

    IEnumerator GotoNext(string sceneName)
    {
        SoundManager.instance.PlaySingle(this.ClipClick);
        yield return new WaitForSeconds(0.3f);
        SceneManager.LoadScene(sceneName);
    }
    // Update is called once per frame
    void Update () {
	
	}
}
