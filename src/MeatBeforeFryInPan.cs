/*
 * Runs the frying timer for the meat in the pan and its star rating. Start picks pork or beef
 * sprites from GameData2.CurrentOrderID. MeatBeforeFryInPan_Show reveals them, StartFry starts the
 * count with bubbles and a looping sound, and EndFry stops it. While counting, Update fades out
 * the raw sprite over TimeCount seconds, fills the progress image, swaps the three star images by
 * progress, and posts ButtonForCooker_ShowBlink once to re-enable the cooker button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeatBeforeFryInPan : MonoBehaviour
{

    public AudioClip ClipFry;
    public AudioClip ClipShutDownWarningVoice;
    public Sprite SpriteBeefBefore;
    public Sprite SpriteBeefAfter;
    public Sprite SpritePorkBefore;
    public Sprite SpritePorkAfter;
    public SpriteRenderer SRBefore;
    public SpriteRenderer SRAfter;
    public ParticleSystem ParticleBubble;
    /// <summary>
    /// Seconds for a full fry. Progress is timePass / TimeCount clamped to 0..1, so 4 seconds of 8
    /// gives 0.5.
    /// </summary>
    public float TimeCount = 8;
    /// <summary>
    /// Not reset in StartFry, so a later start resumes from the time already counted.
    /// </summary>
    float timePass = 0;
    bool StartCount;
    bool Warned;
    public Image ImagePercentage;
    public Image ImageStar1;
    public Image ImageStar2;
    public Image ImageStar3;
    public Sprite[] SpritesStar1;
    public Sprite[] SpritesStar2;
    public Sprite[] SpritesStar3;

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "MeatBeforeFryInPan_Show");
        NotificationCenter.DefaultCenter().AddObserver(this, "MeatBeforeFryInPan_StartFry");
        NotificationCenter.DefaultCenter().AddObserver(this, "MeatBeforeFryInPan_EndFry");
    }

    // Use this for initialization
    void Start()
    {
        if (GameData2.CurrentOrderID == 1)
        {
            SRBefore.GetComponent<SpriteRenderer>().sprite = SpritePorkBefore;
            SRAfter.GetComponent<SpriteRenderer>().sprite = SpritePorkAfter;
        }
        else if (GameData2.CurrentOrderID == 2)
        {
            SRBefore.GetComponent<SpriteRenderer>().sprite = SpriteBeefBefore;
            SRAfter.GetComponent<SpriteRenderer>().sprite = SpriteBeefAfter;
        }
    }

    public void MeatBeforeFryInPan_Show()
    {
        SRBefore.GetComponent<SpriteRenderer>().enabled = true;
        SRAfter.GetComponent<SpriteRenderer>().enabled = true;
    }

    public void MeatBeforeFryInPan_StartFry()
    {
        StartCount = true;
        ParticleBubble.Play();
        if (ClipFry != null)
        {
            SoundManager.instance.PlayLongEffect(ClipFry);
        }
    }

    public void MeatBeforeFryInPan_EndFry()
    {
        StartCount = false;
        ParticleBubble.Stop();
        SoundManager.instance.StopLongEffect();
        SRBefore.GetComponent<SpriteRenderer>().sortingOrder = 10;
        SRAfter.GetComponent<SpriteRenderer>().sortingOrder = 10;
    }

    // Update is called once per frame
    void Update()
    {
        if (StartCount)
        {
            timePass += Time.deltaTime;
            float value = Mathf.Clamp(timePass / TimeCount, 0, 1);
            ImagePercentage.fillAmount = value;
            SRBefore.color = new Color(1, 1, 1, (1 - value));

            // The warning fires once, on the first frame that progress is in (0.6, 0.84]. With
            // TimeCount 8 that is just after 4.8 seconds.
            if (value > 0.6f && value <= 0.84f && !Warned)
            {
                Warned = true;
                NotificationCenter.DefaultCenter().PostNotification(this, "ButtonForCooker_ShowBlink");
            }

            // At full progress EndFry is called from here, so the fry stops on its own even
            // without a second button press.
            if (value >= 1)
            {
                MeatBeforeFryInPan_EndFry();
            }
            else if (value > 0.84f && value <= 1)
            {
                ImageStar1.sprite = SpritesStar1[1];
                ImageStar2.sprite = SpritesStar2[0];
                ImageStar3.sprite = SpritesStar3[0];
            }
            else if (value > 0.4f && value <= 0.84f)
            {
                ImageStar1.sprite = SpritesStar1[0];
                ImageStar2.sprite = SpritesStar2[0];
                ImageStar3.sprite = SpritesStar3[1];
            }
            else if (value <= 0.4f)
            {
                ImageStar1.sprite = SpritesStar1[0];
                ImageStar2.sprite = SpritesStar2[1];
                ImageStar3.sprite = SpritesStar3[0];
            }
        }
    }
}
