/*
 * Drives one face-down card in a pair-matching game. A click on the card flips it 180 degrees
 * about Y and posts AfterClickMethod with its FruitNumber to whichever manager listens. The
 * manager replies with broadcasts. FruitFrame_EnableCanClick turns flipped cards back and re-arms
 * clicking. FruitFrame_Correct slides flipped cards to the origin and destroys them. InitSprite
 * must run before play so both faces show the fruit given by FruitNumber.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FruitFrame : MonoBehaviour
{
    public GameObject ContentSprite;
    public GameObject BackSprite;
    public Sprite[] FruitSprite;
    public float[] FruitSize;
    public Sprite[] LiteralSprite;
    /// <summary>
    /// Notification posted on click; SixFrames, TwelveFrames and SixteenFrames register for this
    /// default name.
    /// </summary>
    public string AfterClickMethod = "FourFrames_FourCardsTrigger";

    /// <summary>
    /// Distance from the target at which the sliding card is destroyed in StartMoveToZero.
    /// </summary>
    public float DestroyDistance = 0.2f;

    public float LiteralSize = 1.0f;


    private bool isMouseDown;
    /// <summary>
    /// Name of the last Ingrediant-tagged collider clicked; each card compares it with its own
    /// name, so card names must be unique.
    /// </summary>
    private string whowasclicked;

    public int FruitNumber;

    bool canClick = true;


    private void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "FruitFrame_EnableCanClick");
        NotificationCenter.DefaultCenter().AddObserver(this, "FruitFrame_Correct");
    }
    void FruitFrame_EnableCanClick(Notification noti)
    {
        // A card turned 180 degrees about Y has quaternion y equal to 1, so only currently flipped
        // cards react to this broadcast.
        if (gameObject.transform.rotation.y == 1)
        {
            canClick = true;
            StartCoroutine(StartRotateBack());
        }
        

    }

    void FruitFrame_Correct()
    {
        if (gameObject.transform.rotation.y == 1)
        {
            // The card's own z is kept, so only x and y move toward the centre.
            StartCoroutine(StartMoveToZero(transform.position, new Vector3(0, 0, transform.position.z), 0.5f));
        }

    }

    IEnumerator StartMoveToZero(Vector3 startPos, Vector3 endPos,float time)
    {
        float dur = 0f;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            // dur / time rises past 1 on the last frame; Vector3.Lerp clamps t there, so the card
            // ends exactly on endPos.
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);

            float distance = Vector3.Distance(transform.position, endPos);
            if (distance < DestroyDistance)
            {
                // Destroying the object also ends this coroutine.
                Destroy(gameObject);
            }
            yield return null;
        }
    }




    void Update()
    {

        // Every card raycasts on the same click, so all cards record the same whowasclicked; a
        // click that hits no ingredient leaves the previous name in place.
        if (Input.GetMouseButtonDown(0))
        {

            //Check if we have hit an object 
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            //If we have hit an object set its name equal to the objects name that was clicked on 
            if (hit.collider != null)
            {
                if (hit.collider.tag.Contains("Ingrediant"))
                {
                    isMouseDown = true;
                    whowasclicked = hit.collider.name;

                }

            }

        }

        // Cards other than the clicked one stop here for this frame.
        if (whowasclicked != gameObject.name)
        {
            return;
        }

        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;

        }

        if (isMouseDown && isMouseDown)
        {

            // canClick stays false after the flip until FruitFrame_EnableCanClick resets it, so
            // holding the button cannot retrigger the flip.
            if (canClick)
            {

                canClick = false;
                
                StartCoroutine(StartRotate());

            }
        }

    }

    IEnumerator StartRotate()
    {
        // Posted before the animation, so the manager judges the pair while the card is still
        // turning.
        NotificationCenter.DefaultCenter().PostNotification(this, AfterClickMethod, FruitNumber);


        float currentRotationY = 0;
        float targetRotationY = 180;
        float time = 0.6f;
        float dur = 0f;

        while (dur <= time)
        {
            dur += Time.deltaTime;
            // Each frame lerps from the previous angle, which eases out. At 60 fps the first frame
            // gives t ≈ 0.028, about 5 degrees. Once dur passes 0.6 the angle lands on 180.
            currentRotationY = Mathf.Lerp(currentRotationY, targetRotationY, dur / time);
            transform.rotation = Quaternion.AngleAxis(currentRotationY, Vector3.up);
            yield return null;
        }
    }

    IEnumerator StartRotateBack()
    {
        float currentRotationY = 180;
        float time = 0.6f;
        float dur = 0f;


        // Continuing from 180 to 360 degrees reveals the back face again by turning forward rather
        // than reversing.
        float targetRotationY = 360;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            currentRotationY = Mathf.Lerp(currentRotationY, targetRotationY, dur / time);
            transform.rotation = Quaternion.AngleAxis(currentRotationY, Vector3.up);
            yield return null;
        }
    }




    public void InitSprite(int number)
    {
        FruitNumber = number;

        ContentSprite.GetComponent<SpriteRenderer>().sprite = FruitSprite[FruitNumber];
        // FruitSprite, FruitSize and LiteralSprite are all indexed by the same number, so each
        // needs an entry for every fruit number the managers hand out.
        ContentSprite.transform.localScale = new Vector3(FruitSize[FruitNumber], FruitSize[FruitNumber], FruitSize[FruitNumber]);

        BackSprite.GetComponent<SpriteRenderer>().sprite = LiteralSprite[FruitNumber];
        // Negative x cancels the mirror effect of the 180-degree turn, so the back sprite reads
        // correctly when shown.
        BackSprite.transform.localScale = new Vector3(-LiteralSize, LiteralSize, LiteralSize);
    }
}
