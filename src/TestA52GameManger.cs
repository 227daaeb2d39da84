/*
 * When "TestA52GameManger_Demonstrate" arrives, hides both panels and every active "Line" object,
 * then activates each GoDemonstrates entry in array order and finally posts "WinTheGame".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI.ProceduralImage;

public class TestA52GameManger : MonoBehaviour
{
    public GameObject[] GoDemonstrates;
    public GameObject DragLine;
    public GameObject PanelLeftGroup;
    public GameObject PanelRightGroup;
    
	// Use this for initialization
	void Start ()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "TestA52GameManger_Demonstrate");
	}

    void TestA52GameManger_Demonstrate()
    {
        StartCoroutine(Start_Demostrate());
    }
    
    IEnumerator Start_Demostrate()
    {
        PanelLeftGroup.SetActive(false);
        PanelRightGroup.SetActive(false);

        GameObject[] lines = GameObject.FindGameObjectsWithTag("Line");
        foreach (GameObject line in lines)
        {
            line.SetActive(false);
        }

        foreach (GameObject go in GoDemonstrates)
        {
            go.SetActive(true);
            // The 2.5-second wait follows each activation, including the last, so with four
            // entries the win arrives 10 seconds after the demonstration starts.
            yield return new WaitForSeconds(2.5f);
        }

        NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
    }
    
	// Update is called once per frame
	void Update () {
	
	}
}
