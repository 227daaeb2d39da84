/*
 * Runs the timed slicing round for up to three ice cream flavors in turn. Each creation
 * notification picks the flavor for the current GameData2.IceCreamSliceStep, advances the step and
 * spawns that flavor's food. A fast per-frame mouse stroke counts as a cut when it changes
 * direction after an ingredient has entered this object's trigger, and the first cut freezes the
 * food. When the timer passes CountDownSeconds after a cut, the cut count becomes a score and a
 * burst of pieces, and the round score is added to GameData2.Stage1Score. Two seconds later
 * another manager is asked for the next creation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SliceManager2 : MonoBehaviour
{
    public GameObject[] Foods;
    public GameObject SliceCount;
    public AudioClip[] ClipsSplash;
    public GameObject SliceShadow;
    public float CountDownSeconds = 8f;
    public float BestSliceCount = 50;
    public AudioClip ClipFinish;
    public AudioClip ClipAddDope;
    public GameObject ParticleFinish;
    public GameObject[] Dirts;
    public GameObject[] FoodPiece;
    public GameObject AddScore2;
    public GameObject UI_Heart;
    public GameObject UI_Next;

    private GameObject foodToSlice;
    /// <summary>
    /// Index into both Foods and FoodPiece for the current round. Stays -1 until step 1, 2 or 3
    /// sets it.
    /// </summary>
    private int flavorIndex = -1;

    void Start()
    {
        GameData2.PieceNumber = 2;
        fingerBeginX = 0f;
        fingerBeginY = 0f;
        fingerCurrentX = 0f;
        fingerCurrentY = 0f;
        fingerSegmentX = 0f;
        fingerSegmentY = 0f;
        fingerTouchState = FINGER_STATE_NULL;
        m_TrailRenderer = GetComponentInChildren<TrailRenderer>();
    }

    /// <summary>
    /// Minimum per-frame movement for a stroke, 8% of screen width, for example 86.4 pixels on a
    /// 1080-pixel-wide screen.
    /// </summary>
    private float fingerActionSensitivity = Screen.width * 0.08f;

    private float fingerBeginX;             // x
    private float fingerBeginY;             // y
    private float fingerCurrentX;           //x
    private float fingerCurrentY;           //y 
    private float fingerSegmentX;           // x
    private float fingerSegmentY;           // y
    private int fingerTouchState;
    private int FINGER_STATE_NULL;
    private int FINGER_STATE_TOUCH = 1;
    private int FINGER_STATE_ADD = 2;
    /// <summary>
    /// Last fast stroke's direction, emptied on release so that each press starts without one.
    /// </summary>
    private string slideDirectioin;
    private float fingerDistance;
    /// <summary>
    /// Set on entering an "Ingrediant" trigger and cleared after each cut, so consecutive cuts each
    /// need a new entry.
    /// </summary>
    private bool Enter;
    private bool Within;
    /// <summary>
    /// True from the first cut until StartNext2. The timeout only scores while it is set.
    /// </summary>
    private bool Froze;
    private float TotalSeconds;
    private int cutCount;
    private TrailRenderer m_TrailRenderer;
    /// <summary>
    /// Frozen food position shifted one unit toward negative z. All cut and finish effects spawn
    /// here.
    /// </summary>
    private Vector3 SliceCountPos;
    private int tempScore;
    /// <summary>
    /// Reset in SliceManager_CreateFood, so it holds only the current round's score.
    /// </summary>
    private int tempTotalScore;
    /// <summary>
    /// Keeps Update idle until a food has been created.
    /// </summary>
    private bool pause = true;

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_CreateFood");
        NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_Enter");
        NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_Leave");
        NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_FinishThisStage");
    }

    /// <summary>
    /// Jumps the timer to its limit and marks the food frozen, so the next Update scores
    /// immediately with the current cutCount and pause left false.
    /// </summary>
    void SliceManager_FinishThisStage()
    {
        pause = true;
        TotalSeconds = CountDownSeconds;
        Froze = true;
        pause = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Ingrediant")
        {
            Enter = true;
            Within = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Ingrediant")
        {
            Within = false;
        }
    }

    void SliceManager_CreateFood()
    {
        // Steps 1, 2 and 3 map to the three stored flavors, and any other step keeps the previous
        // flavorIndex. The step advances on every call, so the next notification moves on to the
        // next flavor.
        if (GameData2.IceCreamSliceStep==1)
        {
            flavorIndex = GameData2.IceCreamFlavor1;
        }else if (GameData2.IceCreamSliceStep==2)
        {
            flavorIndex = GameData2.IceCreamFlavor2;
        }else if (GameData2.IceCreamSliceStep == 3)
        {
            flavorIndex = GameData2.IceCreamFlavor3;
        }
        GameData2.IceCreamSliceStep++;
        // The running total lives in GameData2.Stage1Score instead of here.
        tempTotalScore = 0;
        pause = false;
        // The same flavorIndex later picks the FoodPiece prefab, so Foods and FoodPiece must list
        // flavors in the same order.
        GameObject go = Instantiate(Foods[flavorIndex]);
        go.name = go.name.Replace("(Clone)", string.Empty);
        foodToSlice = GameObject.Find(go.name);
    }

    /// <summary>
    /// Keeps only the dominant axis of this frame's movement and compares the resulting direction
    /// with the previous one. Returns true when the direction is the same or it is the first, so a
    /// cut needs a turn: up then down returns false. It also updates the stored direction.
    /// </summary>
    bool sameDirection()
    {
        string direction = string.Empty;
        if (Mathf.Abs(fingerSegmentX) > Mathf.Abs(fingerSegmentY))
        {
            fingerSegmentY = 0;
        }
        else
        {
            fingerSegmentX = 0;
        }
        if (fingerSegmentX == 0)
        {
            if (fingerSegmentY > 0)
            {
                direction = "up";
            }
            else
            {
                direction = "down";
            }
        }
        else if (fingerSegmentY == 0)
        {
            if (fingerSegmentX > 0)
            {
                direction = "right";
            }
            else
            {
                direction = "left";
            }
        }

        //判断是否真一致
        if (direction == slideDirectioin || string.IsNullOrEmpty(slideDirectioin))
        {
            slideDirectioin = direction;
            return true;
        }
        else
        {
            slideDirectioin = direction;
            return false;
        }
    }

    void Update()
    {
        if (pause)
        {
            return;
        }

        // The round ends once this passes CountDownSeconds, counted from the unpause in
        // SliceManager_CreateFood.
        TotalSeconds += Time.deltaTime;

        if (TotalSeconds >= CountDownSeconds)
        {
            // Without any cut, Froze stays false and Update returns here every frame.
            if (Froze)
            {
                foodToSlice.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                int pieceCount = 0;
                // Bands are fractions of BestSliceCount. With 50, 9 cuts give 1 point and 2
                // pieces, 41 cuts give 5 points and 15 pieces, and 50 or more give the same 5 and
                // 15.
                if (cutCount >= 0 && cutCount < 0.2f * BestSliceCount)
                {
                    tempScore = 1;
                    pieceCount = 2;
                }
                else if (cutCount >= 0.2f * BestSliceCount && cutCount < 0.4f * BestSliceCount)
                {
                    tempScore = 2;
                    pieceCount = 4;
                }
                else if (cutCount >= 0.4f * BestSliceCount && cutCount < 0.6f * BestSliceCount)
                {
                    tempScore = 3;
                    pieceCount = 8;
                }
                else if (cutCount >= 0.6f * BestSliceCount && cutCount < 0.8f * BestSliceCount)
                {
                    tempScore = 4;
                    pieceCount = 12;
                }
                else if (cutCount >= 0.8f * BestSliceCount && cutCount < BestSliceCount)
                {
                    tempScore = 5;
                    pieceCount = 15;
                }
                else
                {
                    tempScore = 5;
                    pieceCount = 15;
                }
                tempTotalScore += tempScore;
                Destroy(foodToSlice);
                for (int j = 0; j < pieceCount; j++)
                {
                    GameObject piece = Instantiate(FoodPiece[flavorIndex], SliceCountPos, Quaternion.identity);
                    piece.name = piece.name.Replace("(Clone)", string.Empty);
                    // Random impulse up to 8, from sideways to straight up, so the pieces scatter
                    // above the food.
                    piece.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1f, 1f), Random.Range(0f, 1f)) * 8f, ForceMode2D.Impulse);
                }
                GameObject addScore2 = Instantiate(AddScore2);
                addScore2.GetComponent<AddScore3>().SetScore(tempScore);
                SoundManager.instance.PlaySingle(ClipFinish);
                Instantiate(ParticleFinish, SliceCountPos, Quaternion.identity);
                // StartNext2 sets pause before its first yield, so this block cannot run again
                // during the two-second wait.
                StartCoroutine(StartNext2());
            }
            return;
        }

        //划   
        if (Input.GetMouseButton(0) && m_TrailRenderer)
        {
            Vector3 trailPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            trailPosition.z = -9;
            m_TrailRenderer.transform.position = trailPosition;
        }

        //stage
        if (Input.GetKeyDown(KeyCode.Mouse0) && fingerTouchState == FINGER_STATE_NULL)
        {
            fingerTouchState = FINGER_STATE_TOUCH;
            fingerBeginX = Input.mousePosition.x;
            fingerBeginY = Input.mousePosition.y;
        }

        // Release resets direction, distance and Enter so strokes from separate presses never
        // combine.
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            slideDirectioin = string.Empty;
            fingerDistance = 0;
            fingerTouchState = FINGER_STATE_NULL;
            Enter = false;
            Within = false;
        }

        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            fingerCurrentX = Input.mousePosition.x;
            fingerCurrentY = Input.mousePosition.y;
            fingerSegmentX = fingerCurrentX - fingerBeginX;
            fingerSegmentY = fingerCurrentY - fingerBeginY;
            // Moving the start point each frame makes every segment one frame's movement, so the
            // threshold measures speed rather than total distance.
            fingerBeginX = fingerCurrentX;
            fingerBeginY = fingerCurrentY;
        }

        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            fingerDistance = fingerSegmentX * fingerSegmentX + fingerSegmentY * fingerSegmentY;
            // Squared lengths are compared to skip a square root.
            if (fingerDistance > fingerActionSensitivity * fingerActionSensitivity)
            {
                // The first fast stroke after a press, and any stroke in the same direction as the
                // last, make no cut.
                if (sameDirection()) return;
                if (Enter)
                {
                    if (!Froze)
                    {
                        Froze = true;
                        Debug.Log("把他变为静止");
                        // Freezes the food at the first cut so the effect position stays fixed for
                        // the rest of the round.
                        foodToSlice.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                        SliceCountPos = new Vector3(foodToSlice.transform.position.x, foodToSlice.transform.position.y, foodToSlice.transform.position.z - 1f); ;
                    }
                    SoundManager.instance.PlaySingle2(ClipsSplash[0]);

                    cutCount++;
                    Vector2 dir;
                    if (slideDirectioin == "right")
                    {
                        dir = Vector2.right;
                    }
                    else if (slideDirectioin == "left")
                    {
                        dir = Vector2.left;
                    }
                    else if (slideDirectioin == "up")
                    {
                        dir = Vector2.up;
                    }
                    else if (slideDirectioin == "down")
                    {
                        dir = Vector2.down;
                    }
                    else
                    {
                        dir = Vector2.up;
                    }
                    GameObject go = Instantiate(SliceCount, SliceCountPos, Quaternion.identity);
                    // The integer Random.Range gives a push of 40 to 99 in the stroke direction.
                    go.GetComponent<Rigidbody2D>().AddForce(dir * Random.Range(40, 100));
                    go.GetComponent<TextMesh>().text = "+ " + cutCount;
                    Quaternion rotation = Quaternion.Euler(new Vector3(fingerSegmentX, fingerSegmentY, SliceCountPos.z));
                    GameObject shadow = Instantiate(SliceShadow, SliceCountPos, Quaternion.identity);
                    shadow.GetComponent<ParticleSystem>().startRotation = rotation.x;
                    // A 3 in 80 chance per cut of spawning dirt.
                    if (GetRandom())
                    {
                        // Index 0 or 1 picks one of two dirt prefabs, placed at random within x ±7
                        // and y ±5.
                        GameObject dirt = Instantiate(Dirts[Random.Range(0, 2)]);
                        dirt.transform.position = new Vector3(Random.Range(-7f, 7f), Random.Range(-5f, 5f), dirt.transform.position.z);
                        SoundManager.instance.PlaySingle(ClipAddDope);
                    }
                    Enter = false;
                }
            }
        }
    }

    /// <summary>
    /// Clears the round state and pauses Update, then adds this round's score to
    /// GameData2.Stage1Score rather than assigning it. After two seconds it posts
    /// IceCreamStep1Manager_Create to request the next round.
    /// </summary>
    IEnumerator StartNext2()
    {
        fingerDistance = 0;
        Froze = false;
        TotalSeconds = 0f;
        cutCount = 0;
        pause = true;
        Enter = false;
        Within = false;
        Debug.Log("tempTotalScore" + tempTotalScore);
        GameData2.Stage1Score += tempTotalScore;
        Debug.Log("GameData2.Stage1Score" + GameData2.Stage1Score);
        yield return new WaitForSeconds(2f);
        NotificationCenter.DefaultCenter().PostNotification(this, "IceCreamStep1Manager_Create");
        yield return null;
    }

    /// <summary>
    /// Rolls 0 to 79 and returns true for 1, 41 or 71 only, a 3.75% chance.
    /// </summary>
    public bool GetRandom()
    {
        int range = 80;
        List<int> dirtRolls = new List<int> {
            1,41,71
        };
        int roll = Random.Range(0, range);
        if (dirtRolls.Contains(roll))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
