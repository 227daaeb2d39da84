/*
 * Shows the plated meat when MeetAfterPlate_ShowMeat arrives. Half a second later it plays a star
 * sound and spawns the celebration particles, and 2 seconds after that it loads the
 * SteakDecoration scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MeetAfterPlate : MonoBehaviour
{
    public SpriteRenderer SRMeat;
    public AudioClip ClipStar;
    public GameObject CelebrateParticle;

    // Use this for initialization
    void Start()
    {
        // Registered in Start, so a notification posted before this object's Start runs is not
        // received.
        NotificationCenter.DefaultCenter().AddObserver(this, "MeetAfterPlate_ShowMeat");
    }

    public void MeetAfterPlate_ShowMeat()
    {
        SRMeat.GetComponent<SpriteRenderer>().enabled = true;
        StartCoroutine(GotoNext());
    }

    IEnumerator GotoNext()
    {
        yield return new WaitForSeconds(0.5f);
        SoundManager.instance.PlaySingle(ClipStar);
        Instantiate(CelebrateParticle);
        yield return new WaitForSeconds(2.0f);

        SceneManager.LoadScene("SteakDecoration");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
