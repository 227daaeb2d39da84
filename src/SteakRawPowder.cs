/*
 * Scores a powder-sprinkling stage with the same hit counting as the steak-hitting script. Each
 * click that lands on this object among all raycast hits raises the fill mask, posts
 * UI_Next_EnableBtn once at 30 % and sets GameData2.Stage1Score plus the star sprites by fill
 * band. DelayEnableHit then plays ClipHit and spawns a hit particle. After 0.1 s it drops a random
 * powder prefab at a random rotation and reopens input.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SteakRawPowder : MonoBehaviour {

    public GameObject GoParticleHit;
    public AudioClip ClipHit;

    public GameObject GoStar1;
    public GameObject GoStar2;
    public GameObject GoStar3;
    public Sprite[] SpritesStar1;
    public Sprite[] SpritesStar2;
    public Sprite[] SpritesStar3;

    public GameObject[] Powders;

    public int HitTimes = 10;
    public string HitMaskName = "HitMask";

    private Animator animator;
    private bool CanHit = true;
    private int currentHitTimes;

    private Image ImageHitMask;
    private bool isNoti;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        ImageHitMask = GameObject.Find(HitMaskName).GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {

        if (!CanHit)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // Left with a null collider when no hit under the pointer is this object, so the check
            // below fails.
            RaycastHit2D hit = new RaycastHit2D();
            foreach (RaycastHit2D item in hits)
            {
                if (item.collider.name == gameObject.name)
                {
                    hit = item;
                    break;
                }
            }
            if (hit.collider != null && hit.collider.name == gameObject.name)
            {
                float percentage = 1f;
                currentHitTimes++;
                // Hits beyond HitTimes keep percentage at 1 and stop updating the mask.
                if (currentHitTimes <= HitTimes)
                {
                    percentage = ((float)currentHitTimes / (float)HitTimes);
                    ImageHitMask.fillAmount = percentage;
                }
                // isNoti keeps the button-enable notification to the first hit reaching 30 %, e.g.
                // the third of 10.
                if (percentage >= 0.3f && !isNoti)
                {
                    isNoti = true;
                    NotificationCenter.DefaultCenter().PostNotification(this, "UI_Next_EnableBtn");
                }

                // Bands: above 0.84 scores 3, below 0.4 scores 4, and 0.4 to 0.84 scores 5; each
                // band gives sprite 2 to one star (first, second or third respectively) and sprite
                // 1 to the other two.
                if (percentage > 0.84f)
                {
                    GameData2.Stage1Score = 3;
                    GoStar1.GetComponent<Image>().sprite = SpritesStar1[2];
                    GoStar2.GetComponent<Image>().sprite = SpritesStar2[1];
                    GoStar3.GetComponent<Image>().sprite = SpritesStar3[1];
                }
                else if (percentage < 0.4f)
                {
                    GameData2.Stage1Score = 4;
                    GoStar1.GetComponent<Image>().sprite = SpritesStar1[1];
                    GoStar2.GetComponent<Image>().sprite = SpritesStar2[2];
                    GoStar3.GetComponent<Image>().sprite = SpritesStar3[1];
                }
                else if (percentage <= 0.84f && percentage >= 0.4f)
                {
                    GameData2.Stage1Score = 5;
                    GoStar1.GetComponent<Image>().sprite = SpritesStar1[1];
                    GoStar2.GetComponent<Image>().sprite = SpritesStar2[1];
                    GoStar3.GetComponent<Image>().sprite = SpritesStar3[2];
                }
                else
                {
                    GameData2.Stage1Score = 3;
                    GoStar1.GetComponent<Image>().sprite = SpritesStar1[2];
                    GoStar2.GetComponent<Image>().sprite = SpritesStar2[1];
                    GoStar3.GetComponent<Image>().sprite = SpritesStar3[1];
                }

                Debug.Log("percentage" + percentage);
                // Powder and particle appear at the hit point on z 0.
                Vector3 posHit = new Vector3(hit.point.x, hit.point.y, 0f);
                StartCoroutine (DelayEnableHit(posHit));
            }
        }
    }

    IEnumerator DelayEnableHit(Vector3 _posHit){
        // CanHit is cleared for the 0.1 s wait, so clicks in that window are ignored and one
        // powder lands per hit.
        CanHit = false;
        SoundManager.instance.PlaySingle(ClipHit);
        Instantiate (GoParticleHit, _posHit, Quaternion.identity);
        yield return new WaitForSeconds (0.1f);
        // Rotating about Vector3.back by 0 to 360 degrees gives each powder a random spin in the
        // screen plane.
        Instantiate(Powders[Random.Range(0, Powders.Length)], _posHit, Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.back));
        CanHit = true;
    }
}
