/*
 * On Start the object is sent right by setting its Rigidbody2D velocity to 40 units per second,
 * and clipEffect plays if set. When methodName is set, goParticles is spawned at the object if
 * assigned, and methodName is posted.
 */
using UnityEngine;
using System.Collections;

public class MoveToRight : MonoBehaviour {

    public string methodName;
    public GameObject goParticles;
    public AudioClip clipEffect;

	// Use this for initialization
	void Start () {
        StartCoroutine(MoveOutOfCamera());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator MoveOutOfCamera()
    {
        gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.right * 40;
        if (clipEffect != null)
        {
            SoundManager.instance.PlaySingle(clipEffect);
        }
        if (!string.IsNullOrEmpty(methodName))
        {
            if (goParticles != null)
            {
                GameObject particles = Instantiate(goParticles);
                particles.transform.position = gameObject.transform.position;
            }
            NotificationCenter.DefaultCenter().PostNotification(this, methodName);

        }
        // All the work happens in the coroutine's first step; this yield only ends it.
        yield return null;
    }
}
