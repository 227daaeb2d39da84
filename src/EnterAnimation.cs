/*
 * Slides the object's local position to DestPos at 30 units per second after a 0.8-second delay,
 * or places it there at once when IsMoveIntoScenes is false. When the slide arrives, it can play
 * ClipEffect and posts the notifications named by MethodName1 and MethodName2. An empty name skips
 * that post.
 */
using UnityEngine;
using System.Collections;

public class EnterAnimation : MonoBehaviour
{
    public Vector3 DestPos;
    public AudioClip ClipEffect;
    public bool ShouldPlaySound = false;
    public bool IsMoveIntoScenes = true;
    public string MethodName1 = "IngrediantDrag_InitPos";
    public string MethodName2 = "AddPizzaManager_EnableCircle";
    // Use this for initialization
    void Start()
    {
        if (IsMoveIntoScenes)
        {
            StartCoroutine(MoveToPosition());
        }
        else
        {
            // This path sets the world position rather than localPosition, and it posts no
            // notifications.
            gameObject.transform.position = DestPos;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator MoveToPosition()
    {
        bool isExecuted = false;
        yield return new WaitForSeconds(0.8f);
        // MoveTowards never overshoots, so the loop ends on an exact match with DestPos.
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

        if (ShouldPlaySound)
        {
            SoundManager.instance.PlaySingle(ClipEffect);
        }

        if (!string.IsNullOrEmpty(MethodName1))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, MethodName1);
        }

        if (!string.IsNullOrEmpty(MethodName2))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, MethodName2);
        }



    }
}
