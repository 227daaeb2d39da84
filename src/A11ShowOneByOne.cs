/*
 * Reveals a set of sprites one at a time when the "ShowOneByOne_StartShow" notification arrives.
 * Every sprite is hidden first, and after a 0.8 second pause each is re-enabled in array order.
 * Once all are shown, an optional particle prefab is spawned at the main camera's position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class A11ShowOneByOne : MonoBehaviour
{
    public float ShowInterval = 0.3f;
    public GameObject[] Objects;
    public GameObject ParticleFinish;

    private void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowOneByOne_StartShow");
    }
    private void ShowOneByOne_StartShow()
    {
        StartCoroutine(Start_ShowOneByOne());

    }
    IEnumerator Start_ShowOneByOne()
    {
        foreach (GameObject Go in Objects)
        {

            Go.GetComponent<SpriteRenderer>().enabled = false;
        }
        yield return new WaitForSeconds(0.8f);

        foreach (GameObject Go in Objects)
        {
            // The wait comes before each reveal, so even the first sprite appears ShowInterval
            // seconds after the pause.
            yield return new WaitForSeconds(ShowInterval);
            Go.GetComponent<SpriteRenderer>().enabled = true;
        }
        if (ParticleFinish != null)
        {
            Instantiate(ParticleFinish, Camera.main.transform.position, Quaternion.identity);
        }


    }

    private void Update()
    {

    }
}
