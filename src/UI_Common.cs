/*
 * Button handlers for the shared in-game UI. Opening pause or the menu first disables the Canvas
 * on each canvasToHide entry, skipping entries without one, then hides this object's own canvas.
 * Pause also freezes game time and shows the pause canvas, while the menu instead posts
 * UI_Menu_Init so its listener can build itself. The IQ test button marks the test as played
 * before loading its scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_Common : MonoBehaviour
{
	public GameObject ui_Pause;
    public GameObject[] canvasToHide;
    public AudioClip clip;
    // Use this for initialization
    void Start ()
    {
		
	}

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void showPause()
    {
        SoundManager.instance.PlaySingle(clip);
        if (canvasToHide.Length > 0)
        {
            foreach (GameObject go in canvasToHide)
            {
                Canvas cvs = go.GetComponent<Canvas>();
                if (cvs != null)
                {
                    cvs.enabled = false;
                }
            }
        }
		// With timeScale at zero, scaled time and WaitForSeconds stop until timeScale is set back
		// to 1, as UI_Config.Save and UI_Exit.Back do.
		Time.timeScale = 0;
		ui_Pause.GetComponentInChildren<Canvas> ().enabled = true;
		GetComponentInChildren<Canvas> ().enabled = false;
	}

    public void ToIQTest()
    {
        // Setting the flag stops UI_EntryToIQTest from redirecting to the test on its own later.
        GameData2.SetPlayedIQ("y");
        SoundManager.instance.PlaySingle(clip);
        SceneManager.LoadScene("IQTest Level Select");
    }
    public void showMenu()
    {
        SoundManager.instance.PlaySingle(clip);
        if (canvasToHide.Length > 0)
        {
            foreach (GameObject go in canvasToHide)
            {
                Canvas cvs = go.GetComponent<Canvas>();
                if (cvs != null)
                {
                    cvs.enabled = false;
                }
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "UI_Menu_Init");
        GetComponentInChildren<Canvas>().enabled = false;
    }
}
