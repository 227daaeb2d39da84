/*
 * Slides the object in after 0.8 s by moving its local position to DestPos at 30 units per second,
 * then plays ClipEffect and posts AfterMoveIntoMethod if it is set. When IsMoveIntoScenes is
 * false, it places the object there directly. Each "TomatoCut_Cut" notification carries an index
 * into TomatoCuts and swaps the sprite to that entry, or clears the sprite when the entry is null.
 */
using UnityEngine;
using System.Collections;

public class TomatoCut : MonoBehaviour
{
    public Vector3 DestPos;
    public string AfterMoveIntoMethod;
    public AudioClip ClipEffect;
    public bool IsMoveIntoScenes = true;
    public Sprite[] TomatoCuts;
    private Vector3 OriginalPos;
    // Use this for initialization
    void Start()
    {
        if (IsMoveIntoScenes)
        {
            OriginalPos = gameObject.transform.position;
            StartCoroutine(MoveToPosition());
        }
        else
        {
            gameObject.transform.position = DestPos;
        }
    }

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "TomatoCut_Cut");
    }

    void TomatoCut_Cut(Notification noti)
    {
        // The data must be an int within the array bounds. For example, 2 shows the third cut
        // sprite, and an index past the end throws.
        int index = (int)noti.data;

        if (TomatoCuts[index] != null)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = TomatoCuts[index];
        }

        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = null;
        }


    }

    IEnumerator MoveToPosition()
    {
        bool isExecuted = false;
        yield return new WaitForSeconds(0.8f);
        // MoveTowards never overshoots, so the loop ends exactly at DestPos.
        while (gameObject.transform.localPosition != DestPos)
        {
            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, DestPos, 30 * Time.deltaTime);

            float distance = Vector3.Distance(gameObject.transform.localPosition, DestPos);
            if (distance <= 0.1 && !isExecuted)
            {
                isExecuted = true;
            }

            yield return 0;
        }

        SoundManager.instance.PlaySingle(ClipEffect);

        if (!string.IsNullOrEmpty(AfterMoveIntoMethod))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, AfterMoveIntoMethod);
        }

    }



    // Update is called once per frame
    void Update()
    {

    }
}
