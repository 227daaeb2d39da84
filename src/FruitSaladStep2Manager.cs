/*
 * Runs the fruit-salad slicing stage as a fixed sequence of spawned prefabs. One call from Start,
 * plus each FruitSaladStep2Manager_Create or IceCreamStep1Manager_Create notification, clears
 * tagged ingredients and loads the next entry from Resources. After the fourth entry, the next
 * call scales the stage score, refreshes the heart UI and loads the SaladCabbage scene one second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FruitSaladStep2Manager : MonoBehaviour
{
    List<string> Step2OrderObjectName;

    int step;

    void Start()
    {
        Step2OrderObjectName = new List<string>();
        // An entry may name several prefabs separated by '|'; the first three entries each spawn
        // two.
        Step2OrderObjectName.Add("CountDownLitter|SliceManagerSalad");
        Step2OrderObjectName.Add("CountDownLitter|SliceManagerSalad");
        Step2OrderObjectName.Add("CountDownLitter|SliceManagerSalad");
        Step2OrderObjectName.Add("StraberryPick2");

        FruitSaladStep2Manager_Create();
    }

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "FruitSaladStep2Manager_Create");
        NotificationCenter.DefaultCenter().AddObserver(this, "IceCreamStep1Manager_Create");
    }

    void IceCreamStep1Manager_Create()
    {
        FruitSaladStep2Manager_Create();
    }

    void FruitSaladStep2Manager_Create()
    {
        Debug.Log("调用了FruitSaladStep2Manager_Create");
        GameObject[] ingredients = GameObject.FindGameObjectsWithTag("Ingrediant");

        foreach (GameObject ingredient in ingredients)
        {
            // Objects sharing this manager's name survive the sweep.
            if (this.gameObject.name != ingredient.name)
            {
                Destroy(ingredient);
            }
        }


        // step runs 0 to 3 over the first four calls; the fifth call takes the else branch.
        if (step <= 3)
        {
            string tempObjectName = string.Empty;

            tempObjectName = Step2OrderObjectName[step];

            string[] names = tempObjectName.Split('|');

            foreach (string StrName in names)
            {
                Instantiate(Resources.Load(StrName));
            }

            step++;
        }
        else
        {
            //总积分不能大于最后一碗得的分
            GameData2.Stage2Score = Mathf.RoundToInt(GameData2.Stage2Score / 4);

            // Posted after the score has been divided by four and rounded.
            NotificationCenter.DefaultCenter().PostNotification(this, "UI_Heart_UpdateHeart");
            StartCoroutine(ShowNext());
        }
    }

    IEnumerator ShowNext()
    {
        yield return new WaitForSeconds(1.0f);
        SceneManager.LoadScene("SaladCabbage");
    }
}
