/*
 * Drives the sorting game through three stages and keeps a heart counter. Start sets the hearts to
 * TotalHeart, listens for the Add and Wrong notifications that items post, and starts stage 1.
 * Each stage waits 2 s, shows only its baskets, pools the matching prefab arrays and spawns random
 * items at a fixed interval and fall speed. Every Add notification, right or wrong, counts toward
 * CountThisStage, and reaching that count starts the next stage. The call after stage 3 ends the
 * game with "WinTheGame". Running out of hearts plays the lose sounds and loads the level select
 * scene after 2 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestA63ObjectEmmiter : MonoBehaviour
{
    public GameObject[] GoFruits;
    public GameObject[] GoVegetables;
    public GameObject[] GoToys;
    public GameObject[] GoTools;
    public GameObject[] GoClothes;
    public GameObject[] GoAnimals;

    public GameObject BakestFruits;
    public GameObject BakestVegetables;
    public GameObject BakestToys;
    public GameObject BakestTools;
    public GameObject BakestClothes;
    public GameObject BakestAnimals;

    public int TotalHeart = 10;
    int HeartLeft;

    public Text TextHeart;

    /// <summary>
    /// Counts calls to the stage coroutine: 1 to 3 are play stages, 4 ends the game, and any higher
    /// value does nothing.
    /// </summary>
    private int CurrentStage = 0;
    private int CountThisStage = 6;
    private int HitCount = 0;
    /// <summary>
    /// This is the number of items a stage spawns. Each stage sets it equal to CountThisStage, so
    /// the next stage starts only after every spawned item has reported.
    /// </summary>
    private int IndexThisStage = 6;
    private float IntervalThisStage = 1.6f;
    private float SpeedThisStage = 1.7f;

    public AudioClip ClipLoseVoice;
    public AudioClip ClipBreak;

    private bool stopCreate;
    void Start()
    {
        HeartLeft = TotalHeart;
        TextHeart.text = HeartLeft.ToString();

        NotificationCenter.DefaultCenter().AddObserver(this, "TestA63ObjectEmmiter_Add");
        NotificationCenter.DefaultCenter().AddObserver(this, "TestA63ObjectEmmiter_Wrong");

        StartCoroutine(TestA63ObjectEmmiter_Stage());
    }

    void TestA63ObjectEmmiter_Add()
    {
        // For example, stage 2 spawns 8 items, and the 8th Add starts stage 3.
        HitCount++;
        if (HitCount >= CountThisStage)
        {
            StartCoroutine(TestA63ObjectEmmiter_Stage());
        }
    }

    void TestA63ObjectEmmiter_Wrong()
    {
        // Stops further decrements and a second lose sequence once the hearts reach zero. With
        // TotalHeart 10, the tenth Wrong triggers the loss.
        if (HeartLeft <= 0)
            return;
        HeartLeft--;
        TextHeart.text = HeartLeft.ToString();
        if (HeartLeft <= 0)
        {
            SoundManager.instance.PlaySingle(ClipBreak);
            SoundManager.instance.PlayChannel2(ClipLoseVoice);
            StartCoroutine(Start_GoLevel());
        }
    }

    IEnumerator Start_GoLevel()
    {
        yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene("IQTest Level Select");
    }

    IEnumerator TestA63ObjectEmmiter_Stage()
    {
        List<GameObject> ListThisStage = new List<GameObject>();

        CurrentStage++;
        // HitCount is reset before the 2 s wait, so Adds that arrive during the wait count toward
        // the new stage.
        HitCount = 0;
        Debug.Log("HitCount:" + HitCount);
        // Stage 1 shows the toy and clothes baskets, stage 2 adds fruits and animals, and stage 3
        // shows all six. Each stage's prefab pool matches the baskets it shows.
        if (CurrentStage == 1)
        {
            Debug.Log("CurrentStage == 1");
            yield return new WaitForSeconds(2.0f);
            BakestFruits.SetActive(false);
            BakestVegetables.SetActive(false);
            BakestTools.SetActive(false);
            BakestAnimals.SetActive(false);
            BakestToys.SetActive(true);
            BakestClothes.SetActive(true);

            ListThisStage.AddRange(GoToys);
            ListThisStage.AddRange(GoClothes);

            IntervalThisStage = 1.5f;
            SpeedThisStage = 2.5f;
            IndexThisStage = 6;
            CountThisStage = 6;

            StartCoroutine(StartStage(ListThisStage));
        }
        else if (CurrentStage == 2)
        {
            Debug.Log("CurrentStage == 2");
            yield return new WaitForSeconds(2.0f);
            BakestFruits.SetActive(true);
            BakestVegetables.SetActive(false);
            BakestTools.SetActive(false);
            BakestAnimals.SetActive(true);
            BakestToys.SetActive(true);
            BakestClothes.SetActive(true);

            ListThisStage.Clear();
            ListThisStage.AddRange(GoToys);
            ListThisStage.AddRange(GoClothes);
            ListThisStage.AddRange(GoAnimals);
            ListThisStage.AddRange(GoFruits);

            IntervalThisStage = 1.5f;
            SpeedThisStage = 2.8f;
            IndexThisStage = 8;
            CountThisStage = 8;

            StartCoroutine(StartStage(ListThisStage));
        }
        else if (CurrentStage == 3)
        {
            Debug.Log("CurrentStage == 3");
            yield return new WaitForSeconds(2.0f);
            BakestFruits.SetActive(true);
            BakestVegetables.SetActive(true);
            BakestTools.SetActive(true);
            BakestAnimals.SetActive(true);
            BakestToys.SetActive(true);
            BakestClothes.SetActive(true);

            ListThisStage.Clear();
            ListThisStage.AddRange(GoToys);
            ListThisStage.AddRange(GoClothes);
            ListThisStage.AddRange(GoAnimals);
            ListThisStage.AddRange(GoFruits);
            ListThisStage.AddRange(GoTools);
            ListThisStage.AddRange(GoVegetables);

            IntervalThisStage = 1.5f;
            SpeedThisStage = 3.0f;
            IndexThisStage = 8;
            CountThisStage = 8;

            StartCoroutine(StartStage(ListThisStage));
        }
        else if (CurrentStage == 4)
        {
            // stopCreate makes any StartStage loop still running exit before its next spawn.
            stopCreate = true;

            GameObject[] goes = GameObject.FindGameObjectsWithTag("Ingrediant");
            foreach (GameObject go in goes)
            {
                Destroy(go);
            }

            NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
        }
    }

    IEnumerator StartStage(List<GameObject> ListThisStage)
    {
        // The loop count is read once, when the coroutine starts. Later changes to IndexThisStage
        // do not change it.
        for (int i = IndexThisStage; i > 0; i--)
        {
            if (stopCreate)
                break;

            // The integer Random.Range excludes its upper bound, so any element can be picked. The
            // stage's arrays must hold at least one prefab.
            GameObject go = Instantiate(ListThisStage[UnityEngine.Random.Range(0, ListThisStage.Count)]);
            go.GetComponent<Rigidbody2D>().velocity = Vector2.down * SpeedThisStage;
            // The millisecond timestamp gives each spawn a distinct name, which items use to tell
            // whether they were clicked.
            go.name = go.name + DateTime.Now.ToString("yyyyMMddHHmmssfff");
            yield return new WaitForSeconds(IntervalThisStage);
        }
    }





    void Update()
    {

    }
}
