/*
 * Sets a level button's look from saved progress and opens the next level. Start compares
 * GameData2.GetIQIndex with MyIndex. For example, progress 3 shows level 3 as unlocked, levels 1–2
 * as cleared and levels from 4 on as locked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIP_Level : MonoBehaviour
{
    public GameObject GoUnlocked, GoLocked, Cleared;


    public int MyIndex;

    void Start()
    {
        int currentIndex = GameData2.GetIQIndex();

        if (currentIndex == MyIndex)
        {
            GoUnlocked.SetActive(true);
            GoLocked.SetActive(false);
            Cleared.SetActive(false);
        }
        else if (currentIndex > MyIndex)
        {
            GoUnlocked.SetActive(false);
            GoLocked.SetActive(false);
            Cleared.SetActive(true);
        }
        else if (currentIndex < MyIndex)
        {
            GoUnlocked.SetActive(false);
            GoLocked.SetActive(true);
            Cleared.SetActive(false);
        }
    }

    public void GoToNext()
    {
        // When the ReedQuestion flag is set, the question-reading scene loads instead of a level.
        if (GameData2.ReedQuestion)
            GUIAnimSystem.Instance.LoadLevel("Test_A_ReadQuestion", 1.5f);
        else
        {
            if (GameData2.ListIQ == null || GameData2.ListIQ.Count == 0)
                HelperXML2.LoadXMLData();

            // Progress counts from 1 but ListIQ counts from 0, so progress 3 loads ListIQ[2]'s
            // scene after a 1.5 s transition.
            GUIAnimSystem.Instance.LoadLevel(GameData2.ListIQ[GameData2.GetIQIndex() - 1].SceneName, 1.5f);
        }

    }

    void Update()
    {

    }
}
