/*
 * Sends the player to the IQ test level select, either from a button or automatically on Start
 * once GamePlayTimes reaches 2 while the test is unplayed; a missing key reads as 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class UI_EntryToIQTest : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        int playTimes = PlayerPrefs.GetInt("GamePlayTimes");
        if ( playTimes >= 2 && GameData2.GetPlayedIQ() == "n")
        {
            GameData2.SetPlayedIQ("y");
            SceneManager.LoadScene("IQTest Level Select");
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void EntryToIQTest()
    {
        GameData2.SetPlayedIQ("y");
        SceneManager.LoadScene("IQTest Level Select");
    }
}
