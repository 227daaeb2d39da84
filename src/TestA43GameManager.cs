/*
 * Runs the answer-choosing scene. It plays the intro while the formula object stays hidden for two
 * seconds, then judges the box that a player piece landed in. The box named "TestA43Answer1" posts
 * "WinTheGame", and any other box plays ClipWrong and reloads "Test_A_4_3" two seconds later.
 * "GameManagerA11_LookAtAnswer" swaps the scene background for the answer background.
 */
using UnityEngine;
using System.Collections;

public class TestA43GameManager : MonoBehaviour
{
    public GameObject Test43BG;
    public GameObject AnswerBG;
    public GameObject GoFomular;
    public AudioClip ClipIntro;
    public AudioClip ClipWrong;
    
    
    // Use this for initialization
    void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "TestA43GameManager_Finish");
        NotificationCenter.DefaultCenter().AddObserver(this, "GameManagerA11_LookAtAnswer");
        
        
        StartCoroutine(Start_Delay(2.0f));
        
    }
    
    IEnumerator Start_Delay(float Seconds)
    {
        SoundManager.instance.PlayChannel2(ClipIntro);
        GoFomular.SetActive(false);
        
        yield return new WaitForSeconds(Seconds);
        GoFomular.SetActive(true);
    }
    
    void TestA43GameManager_Finish(Notification noti)
    {
        Debug.Log ("TestA43GameManager_Finish");
        // The data is the box GameObject that TestA43Player glided into, so the result depends
        // only on that box's name.
        GameObject goAnswerButton = (GameObject)noti.data;
        if (goAnswerButton.name == "TestA43Answer1")
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
        }
        else
        {
            Debug.Log ("错误");
            SoundManager.instance.PlayChannel2(ClipWrong);
            StartCoroutine(Start_Reload(2.0f));
        }
    }
    
    IEnumerator Start_Reload(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Test_A_4_3");
    }
    
    void GameManagerA11_LookAtAnswer()
    {
        Test43BG.SetActive(false);
        AnswerBG.SetActive(true);
    }
    
    // Update is called once per frame
    void Update()
    {
    }
}
