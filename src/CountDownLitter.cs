/*
 * Drives a countdown animation through the Animator's CountDown trigger. It fires once at Start
 * and again whenever the CountDownLitter_CountDown notification arrives, and offers public sound
 * and finish hooks.
 */
using UnityEngine;
using DG.Tweening;

public class CountDownLitter : MonoBehaviour
{
    public AudioClip clipDo;
    public AudioClip clipStar;
    public string MethodName;

    // Use this for initialization
    void Start()
    {
        CountDownLitter_CountDown();
    }
    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "CountDownLitter_CountDown");
    }
    public void PlayDo()
    {
        SoundManager.instance.PlaySingle(clipDo);
    }
    public void PlayStar()
    {
        if (clipStar != null)
        {
            SoundManager.instance.PlayLongEffect(clipStar);
        }
    }
    /// <summary>
    /// Does not destroy anything. It posts the notification named by MethodName, then sets the
    /// Normal trigger to leave the countdown state.
    /// </summary>
    public void SelfDestroy()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, MethodName);
        this.gameObject.GetComponent<Animator>().SetTrigger("Normal");
    }
    public void CountDownLitter_CountDown()
    {
        this.gameObject.GetComponent<Animator>().SetTrigger("CountDown");
    }
    // Update is called once per frame
    void Update()
    {

    }
}
