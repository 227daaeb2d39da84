/*
 * Lets the player drag a sauce bottle and squirt spots onto food. A click on a collider whose name
 * contains "Mustard" selects it by name, and that bottle follows the mouse. While its nozzle point
 * is within DistanceBetween2Points of TargetPoint, it drops spot prefabs, throttled by time and
 * spacing. After MaxSpots, it records the choice in GameData2, clears the spots, shows
 * MustardFinish, posts NextMethod and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class SauseBottle : MonoBehaviour
{
    public GameObject MustardFinish;
    public Sprite DraggingBottleSprite;
    public GameObject TargetPoint;
    public GameObject SauseBottlePoint;
    public float DistanceBetween2Points = 0.5f;
    public string OilPointName = "SausePointPoint";
    public float MinDistance = 0.01f;
    public float MinTimeInterval = 0.3f;
    public int MaxSpots = 30;
    public string NextMethod = "";
    public AudioClip ClipSauseBottle;
    public GameObject ParticleDestroy;
    public float SoundPlayInterval = 3f;
    public bool HasStartAnimation;
    public AudioClip ClipOk;

    private Vector2 lastPos;
    private int spotCount;
    private float distance;
    private float timePassed;
    /// <summary>
    /// Starting at 1 means the first squirt sound can play about 2 seconds after start with the
    /// default 3-second interval.
    /// </summary>
    private float soundPlayTiem = 1f;
    private GameObject OilSpot;
    private Vector3 lastMousePosition = Vector3.zero;
    private Vector3 originalPosition = Vector3.zero;
    private Vector3 originalPos;
    private Vector3 destPos;
    private bool isMouseDown = false;
    private string whowasclicked;
    private Sprite originalSprite;
    private bool canSend = true;

    void Awake()
    {
        // Resources.Load finds the prefab by name only if it sits under a Resources folder.
        OilSpot = Resources.Load<GameObject>(OilPointName);
    }

    void Start()
    {
        originalSprite = gameObject.GetComponent<SpriteRenderer>().sprite;
        originalPosition = originalPos;
        if (HasStartAnimation)
        {
            StartCoroutine(StartAnimation());
        }
    }

    private IEnumerator StartAnimation()
    {
        // The collider is off during the animation, so the click ray cannot select the bottle
        // until it ends.
        gameObject.GetComponent<PolygonCollider2D>().enabled = false;

        var originalScaleX = gameObject.transform.localScale.x;
        var originalScaleY = gameObject.transform.localScale.y;
        var originalScaleZ = gameObject.transform.localScale.z;

        var targetScaleX = originalScaleX * 1.2f;
        var targetScaleY = originalScaleY * 0.8f;

        float currentScaleX = originalScaleX;
        float currentScaleY = originalScaleY;

        var time = 0.6f;

        float dur = 0;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            // Each Lerp starts from the current value with a growing fraction, so the scale eases
            // in and lands on the target once dur/time reaches 1. Example: X goes to 1.2× and Y to
            // 0.8× over 0.6 s, then back.
            currentScaleX = Mathf.Lerp(currentScaleX, targetScaleX, dur / time);
            currentScaleY = Mathf.Lerp(currentScaleY, targetScaleY, dur / time);
            gameObject.transform.localScale = new Vector3(currentScaleX, currentScaleY, originalScaleZ);
            yield return null;
        }

        dur = 0;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            currentScaleX = Mathf.Lerp(currentScaleX, originalScaleX, dur / time);
            currentScaleY = Mathf.Lerp(currentScaleY, originalScaleY, dur / time);
            gameObject.transform.localScale = new Vector3(currentScaleX, currentScaleY, originalScaleZ);
            yield return null;
        }

        gameObject.GetComponent<PolygonCollider2D>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

        timePassed += Time.deltaTime;
        soundPlayTiem += Time.deltaTime;

        canSend = false;
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null && hit.collider.name.Contains("Mustard"))
            {
                canSend = true;
                isMouseDown = true;

                whowasclicked = hit.collider.name;

            }

        }

        // Until a matching collider is clicked, whowasclicked stays null and the bottle does
        // nothing, including restoring its sprite.
        if (whowasclicked != gameObject.name)
            return;

        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            canSend = true;
            isMouseDown = false;
            lastMousePosition = Vector3.zero;
        }

        if (isMouseDown)
        {

            if (lastMousePosition != Vector3.zero)
            {
                Vector3 offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
                GameObject.Find(whowasclicked).transform.position += offset;
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            gameObject.GetComponent<SpriteRenderer>().sprite = DraggingBottleSprite;

            // For example, with a range of 0.5, a nozzle 0.7 from the target squirts nothing.
            float distance = Vector2.Distance(TargetPoint.transform.position, SauseBottlePoint.transform.position);
            if (distance > DistanceBetween2Points)
                return;


            CreateSpot(new Vector3(SauseBottlePoint.transform.position.x, SauseBottlePoint.transform.position.y, -3f));

        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = originalSprite;
        }
    }

    void CreateSpot(Vector3 pos)
    {
        Debug.Log("CreateSpot");
        // The finish step runs on the first CreateSpot call after the count reaches MaxSpots,
        // which is the next frame the nozzle is still in range.
        if (spotCount >= MaxSpots)
        {
            // Restaurant 2 stores the sauce result in Step3Choice; every other restaurant uses
            // Step4Choice.
            if (GameData2.RestaurantIndex == 2)
            {
                GameData2.Step3Choice = 2;
            }
            else
            {
                GameData2.Step4Choice = 2;
            }

            SoundManager.instance.PlaySingle(ClipOk);

            GameObject particle = Instantiate(ParticleDestroy, gameObject.transform.position, Quaternion.identity);
            Destroy(particle, 2f);

            // Spots are found by the "Particles" tag set at creation, so any other object with
            // that tag is destroyed too.
            GameObject[] allPoints = GameObject.FindGameObjectsWithTag("Particles");
            foreach (GameObject point in allPoints)
            {
                Destroy(point);
            }

            MustardFinish.GetComponent<SpriteRenderer>().enabled = true;
            NotificationCenter.DefaultCenter().PostNotification(this, NextMethod);

            Destroy(gameObject);
            return;
        }

        // Both gates must pass. Holding still adds no spots, and with the defaults moving produces
        // at most one spot every 0.3 s.
        if (timePassed > MinTimeInterval)
        {

            distance = Vector2.Distance(lastPos, pos);
            if (Mathf.Abs(distance) > MinDistance)
            {

                if (soundPlayTiem > SoundPlayInterval)
                {
                    SoundManager.instance.PlaySingle(ClipSauseBottle);
                    soundPlayTiem = 0;
                }
                spotCount++;

                Quaternion randomRot = Quaternion.Euler(0f, 0f, Random.Range(0f, 360f));
                GameObject newSpot = Instantiate(OilSpot, pos, randomRot);

                newSpot.tag = "Particles";

                timePassed = 0;
                lastPos = pos;
            }
        }
    }


}
