/*
 * Slides the object from where it stood at Awake to EnterPos when an "EnterExit_Enter"
 * notification arrives, then may add dust, a whip sound and a follow-up notification. An
 * "EnterExit_Exit" notification slides it back from EnterPos and destroys it. Each slide takes
 * MoveTime seconds.
 */
using UnityEngine;
using System.Collections;

public class EnterExit : MonoBehaviour {

    public float MoveTime = 0.5f;
    public Vector3 EnterPos;
    public string EnterMethodName = "FoodDrag_EnableDrag";
    public GameObject ParticleDust;
    private Vector3 originalPos;
    public AudioClip clipWhip;

	void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "EnterExit_Enter");
        NotificationCenter.DefaultCenter().AddObserver(this, "EnterExit_Exit");
        // This is captured once in Awake, before any slide, so Enter always starts from this point
        // and Exit always returns to it.
        originalPos = this.gameObject.transform.position;
    }


    public void EnterExit_Enter()
    {
        StartCoroutine(Enter(MoveTime));
    }

    public void EnterExit_Exit()
    {
        StartCoroutine(Exit(MoveTime));
    }

	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator Enter(float time)
    {
        float dur = 0.0f;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            // On the last frame dur/time can go past 1, but Vector3.Lerp clamps t to 1, so the
            // object lands exactly on EnterPos.
            transform.position = Vector3.Lerp(originalPos, EnterPos, dur / time);
            yield return null;
        }
        // The dust, the whip and the notification all need EnterMethodName to be set, and the whip
        // also needs ParticleDust.
        if (!string.IsNullOrEmpty(EnterMethodName))
        {
            if (ParticleDust != null)
            {
                GameObject particle = Instantiate(ParticleDust, new Vector3(this.transform.position.x - 2.0f, this.transform.position.y - 0.0f, -9.0f), Quaternion.identity);
                particle.transform.Rotate(new Vector3(0.0f, -90.0f, 0.0f));
                if (clipWhip != null)
                {
                    SoundManager.instance.PlaySingle(clipWhip);
                }
            }
            NotificationCenter.DefaultCenter().PostNotification(this, EnterMethodName);
        }
    }
    IEnumerator Exit(float time)
    {
        float dur = 0.0f;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(EnterPos, originalPos, dur / time);
            yield return null;
        }
        Destroy(this.gameObject);
    }
}
