/*
 * Applies the player's decoration choices to the ice cream in three categories, each arriving as a
 * notification whose data is the chosen index. A handler stores the index in GameData2 and starts
 * StartAnimation. StartAnimation hides the other options of that category, shows the chosen one
 * and plays a short squash-and-stretch on its sprites. isDecorationFinished serializes this:
 * requests arriving while an animation runs are dropped, not queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class IceCreamDecorating : MonoBehaviour
{

    public GameObject IceCreamDecoration1;
    public GameObject IceCreamDecoration2;
    public GameObject IceCreamDecoration3;
    public GameObject Spoon;
    public GameObject[] Decorations1;
    public GameObject[] Decorations2;
    public GameObject[] Decorations3;
    public AudioClip ClipDecoration;

    private GameObject ui_Decoration;

    public string UI_Name = "UI_Decoration";
    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "IceCreamDecorating_AddDecoration1");
        NotificationCenter.DefaultCenter().AddObserver(this, "IceCreamDecorating_AddDecoration2");
        NotificationCenter.DefaultCenter().AddObserver(this, "IceCreamDecorating_AddDecoration3");

    }

    void Start()
    {
        ui_Decoration = GameObject.Find(UI_Name);
        // Shows the decoration UI by enabling the first Canvas found among the children of the
        // object named UI_Name.
        ui_Decoration.GetComponentInChildren<Canvas>().enabled = true;

        SoundManager.instance.PlayLongEffect(ClipDecoration);
    }

    private bool isDecorationFinished = true;///开始的时候可以添加装饰
    void IceCreamDecorating_AddDecoration1(Notification noti)
    {
        if (!isDecorationFinished)
        {
            return;
        }
        int selectNumber = (int)noti.data;
        GameData2.IceCreamDecoration1Number = selectNumber;
        StartCoroutine(StartAnimation(IceCreamDecoration1, selectNumber, 1));



    }
    void IceCreamDecorating_AddDecoration2(Notification noti)
    {
        if (!isDecorationFinished)
        {
            return;
        }
        int selectNumber = (int)noti.data;
        GameData2.IceCreamDecoration2Number = selectNumber;
        StartCoroutine(StartAnimation(IceCreamDecoration2, selectNumber, 2));



    }
    void IceCreamDecorating_AddDecoration3(Notification noti)
    {
        if (!isDecorationFinished)
        {
            return;
        }
        int selectNumber = (int)noti.data;
        GameData2.IceCreamDecoration3Number = selectNumber;
        StartCoroutine(StartAnimation(IceCreamDecoration3, selectNumber, 3));



    }
    IEnumerator StartAnimation(GameObject IceCreamDecoration, int number, int stage)
    {

        isDecorationFinished = false;

        GameObject[] CurrentDecoration;
        // Stage picks the option set; any value other than 2 or 3 falls back to Decorations1.
        if (stage == 1)
        {

            CurrentDecoration = Decorations1;
        }
        else if (stage == 2)
        {
            CurrentDecoration = Decorations2;
        }
        else if (stage == 3)
        {
            CurrentDecoration = Decorations3;
        }
        else
        {
            CurrentDecoration = Decorations1;
        }


        // Starts at index 1, so element 0 of each set is never hidden here.
        for (int i = 1; i < CurrentDecoration.Length; i++)
        {
            SpriteRenderer[] srs = CurrentDecoration[i].GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in srs)
            {
                sr.GetComponent<SpriteRenderer>().enabled = false;

            }

        }
        // number indexes the same set and must be within it. The chosen element's renderers are
        // enabled even if they were hidden above.
        SpriteRenderer[] srs2 = CurrentDecoration[number].GetComponentsInChildren<SpriteRenderer>();
        // Sprites animate one after another, because each renderer's two loops finish before the
        // next begins; total time grows with the number of renderers.
        foreach (SpriteRenderer sr in srs2)
        {
            sr.GetComponent<SpriteRenderer>().enabled = true;
            Transform tf = sr.transform;
            float originalScaleX = tf.localScale.x;
            float originalScaleY = tf.localScale.y;
            float originalScaleZ = tf.localScale.z;

            // The squash stretches width to 1.2 times and shrinks height to 0.8 times. For
            // example, a 1 by 1 sprite reaches 1.2 by 0.8 and then returns.
            float targetScaleX = originalScaleX * 1.2f;
            float targetScaleY = originalScaleY * 0.8f;


            float currentScaleX = originalScaleX;
            float currentScaleY = originalScaleY;

            float time = 0.15f;
            float dur = 0f;
            // Each frame lerps from the current scale with t = elapsed / 0.15, giving an ease-out.
            // The last pass has t of at least 1, which clamps, so the target is reached exactly.
            while (dur <= time)
            {
                dur = dur + Time.deltaTime;
                currentScaleX = Mathf.Lerp(currentScaleX, targetScaleX, dur / time);
                currentScaleY = Mathf.Lerp(currentScaleY, targetScaleY, dur / time);
                tf.localScale = new Vector3(currentScaleX, currentScaleY, originalScaleZ);

                yield return null;
            }

            dur = 0f;
            while (dur <= time)
            {
                dur = dur + Time.deltaTime;
                currentScaleX = Mathf.Lerp(currentScaleX, originalScaleX, dur / time);
                currentScaleY = Mathf.Lerp(currentScaleY, originalScaleY, dur / time);
                tf.localScale = new Vector3(currentScaleX, currentScaleY, originalScaleZ);

                yield return null;

            }
        }
        isDecorationFinished = true;

    }
}
