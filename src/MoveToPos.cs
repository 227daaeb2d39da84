/*
 * After a 0.8 second wait, the object rises in local space to height 8 over startPos's x. It then
 * jumps across to height 8 over endPos's x and drops onto endPos, moving at 20 units per second.
 * On arrival it plays clipEffect and, if methodName is set, spawns goParticles at the object and
 * posts methodName.
 */
using UnityEngine;
using System.Collections;

public class MoveToPos : MonoBehaviour {

    public Vector3 startPos;
    public Vector3 endPos;
    private Vector3 raisedStartPos;
    private Vector3 raisedEndPos;
    public string methodName;

    public GameObject goParticles;
    public AudioClip clipEffect;

	// Use this for initialization
	void Start () {
        // Only the x of startPos and endPos is used, with y fixed at 8 and z at -1, so both raised
        // points share one height and depth.
        raisedStartPos = new Vector3(startPos.x, 8, -1);
        raisedEndPos = new Vector3(endPos.x, 8, -1);
        StartCoroutine(MoveToPosition());
    }
	
	// Update is called once per frame
	void Update () {

    }

    IEnumerator MoveToPosition()
    {
        bool isExecuted = false;
        yield return new WaitForSeconds(0.8f);
        // Exact equality does end this loop, because MoveTowards returns the target itself once it
        // is within one step.
        while (gameObject.transform.localPosition != raisedStartPos)
        {
            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, raisedStartPos, 20 * Time.deltaTime);
            float distance = Vector3.Distance(gameObject.transform.localPosition, raisedStartPos);
            if (distance <= 0.1f && !isExecuted)
            {
                isExecuted = true;
            }

            yield return 0;
        }

        // The sideways move is a single jump, not an animation.
        gameObject.transform.localPosition = raisedEndPos;

        while (gameObject.transform.localPosition != endPos)
        {
            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, endPos, 20 * Time.deltaTime);
            float distance = Vector3.Distance(gameObject.transform.localPosition, endPos);
            if (distance <= 0.1f && !isExecuted)
            {
                isExecuted = true;
            }

            yield return 0;
        }
        SoundManager.instance.PlaySingle(clipEffect);
        if (!string.IsNullOrEmpty(methodName))
        {
            GameObject particles = Instantiate(goParticles);
            particles.transform.position = gameObject.transform.position;

            NotificationCenter.DefaultCenter().PostNotification(this, methodName);
        }
    }
}
