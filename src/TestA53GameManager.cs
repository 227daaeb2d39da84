/*
 * Counts completed puzzle pieces and declares the win. Each "TestA53GameManager_Check" carries a
 * piece, and the piece counts when both its TestA53T and TestA53TRotation flags are set.
 * "GameManagerA11_LookAtAnswer" hides the play pad and pieces and shows the answer.
 */
using UnityEngine;

public class TestA53GameManager : MonoBehaviour
{
    public GameObject ParticleCelebrate;
    public AudioClip ClipVoice;
    public AudioClip ClipSound;
    public GameObject GoPlayPad;
    public GameObject GoAnswer;
    public GameObject GoPieces;
    private int count;

    void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "TestA53GameManager_Check");
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA11_LookAtAnswer");

    }

    void GameManagerA11_LookAtAnswer()
    {
        GoPlayPad.SetActive(false);
        GoAnswer.SetActive(true);
        GoPieces.SetActive(false);
    }

    void TestA53GameManager_Check(Notification noti)
    {
        Debug.Log ("TestA53GameManager_Check");
        GameObject GoT = (GameObject) noti.data;
        if (GoT.GetComponent<TestA53T>().Condition1Meeted && GoT.GetComponent<TestA53TRotation>().Condition2Meeted)
        {
            count++;
        }

        Debug.Log ("count:" + count);

        // count is never reset, so once six passing checks have arrived, every later check posts
        // "WinTheGame" again.
        if (count >= 6)
        {
            Debug.Log("完成 拼图");

            NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
