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

    private GameObject RoastDuckSlice;
    private int flavorName = -1;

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
    private string slideDirectioin;
    private float fingerDistance;
    private bool Enter;
    private bool Within;
    private bool Froze;
    private float TotalSeconds;
    private int i;
    private TrailRenderer m_TrailRenderer;
    private Vector3 SliceCountPos;
    private int tempScore;
    private int tempTotalScore;
    private bool pause = true;

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_CreateFood");
        NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_Enter");
        NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_Leave");
        NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_FinishThisStage");
    }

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
        if (GameData2.IceCreamSliceStep==1)
        {
            flavorName = GameData2.IceCreamFlavor1;
        }else if (GameData2.IceCreamSliceStep==2)
        {
            flavorName = GameData2.IceCreamFlavor2;
        }else if (GameData2.IceCreamSliceStep == 3)
        {
            flavorName = GameData2.IceCreamFlavor3;
        }
        GameData2.IceCreamSliceStep++;
        tempTotalScore = 0;
        pause = false;
        GameObject go = Instantiate(Foods[flavorName]);
        go.name = go.name.Replace("(Clone)", string.Empty);
        RoastDuckSlice = GameObject.Find(go.name);
    }

    bool sameDirection()
    {
        string sd = string.Empty;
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
                sd = "up";
            }
            else
            {
                sd = "down";
            }
        }
        else if (fingerSegmentY == 0)
        {
            if (fingerSegmentX > 0)
            {
                sd = "right";
            }
            else
            {
                sd = "left";
            }
        }

        //判断是否真一致
        if (sd == slideDirectioin || string.IsNullOrEmpty(slideDirectioin))
        {
            slideDirectioin = sd;
            return true;
        }
        else
        {
            slideDirectioin = sd;
            return false;
        }
    }

    void Update()
    {
        if (pause)
        {
            return;
        }

        TotalSeconds += Time.deltaTime;

        if (TotalSeconds >= CountDownSeconds)
        {
            if (Froze)
            {
                RoastDuckSlice.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                int age = 0;
                if (i >= 0 && i < 0.2f * BestSliceCount)
                {
                    tempScore = 1;
                    age = 2;
                }
                else if (i >= 0.2f * BestSliceCount && i < 0.4f * BestSliceCount)
                {
                    tempScore = 2;
                    age = 4;
                }
                else if (i >= 0.4f * BestSliceCount && i < 0.6f * BestSliceCount)
                {
                    tempScore = 3;
                    age = 8;
                }
                else if (i >= 0.6f * BestSliceCount && i < 0.8f * BestSliceCount)
                {
                    tempScore = 4;
                    age = 12;
                }
                else if (i >= 0.8f * BestSliceCount && i < BestSliceCount)
                {
                    tempScore = 5;
                    age = 15;
                }
                else
                {
                    tempScore = 5;
                    age = 15;
                }
                tempTotalScore += tempScore;
                Destroy(RoastDuckSlice);
                for (int j = 0; j < age; j++)
                {
                    GameObject go1 = Instantiate(FoodPiece[flavorName], SliceCountPos, Quaternion.identity);
                    go1.name = go1.name.Replace("(Clone)", string.Empty);
                    go1.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-1f, 1f), Random.Range(0f, 1f)) * 8f, ForceMode2D.Impulse);
                }
                GameObject go2 = Instantiate(AddScore2);
                go2.GetComponent<AddScore3>().SetScore(tempScore);
                SoundManager.instance.PlaySingle(ClipFinish);
                Instantiate(ParticleFinish, SliceCountPos, Quaternion.identity);
                StartCoroutine(StartNext2());
            }
            return;
        }

        //划   
        if (Input.GetMouseButton(0) && m_TrailRenderer)
        {
            Vector3 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            temp.z = -9;
            m_TrailRenderer.transform.position = temp;
        }

        //stage
        if (Input.GetKeyDown(KeyCode.Mouse0) && fingerTouchState == FINGER_STATE_NULL)
        {
            fingerTouchState = FINGER_STATE_TOUCH;
            fingerBeginX = Input.mousePosition.x;
            fingerBeginY = Input.mousePosition.y;
        }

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
            fingerBeginX = fingerCurrentX;
            fingerBeginY = fingerCurrentY;
        }

        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            fingerDistance = fingerSegmentX * fingerSegmentX + fingerSegmentY * fingerSegmentY;
            if (fingerDistance > fingerActionSensitivity * fingerActionSensitivity)
            {
                if (sameDirection()) return;
                if (Enter)
                {
                    if (!Froze)
                    {
                        Froze = true;
                        Debug.Log("把他变为静止");
                        RoastDuckSlice.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                        SliceCountPos = new Vector3(RoastDuckSlice.transform.position.x, RoastDuckSlice.transform.position.y, RoastDuckSlice.transform.position.z - 1f); ;
                    }
                    SoundManager.instance.PlaySingle2(ClipsSplash[0]);

                    i++;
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
                    go.GetComponent<Rigidbody2D>().AddForce(dir * Random.Range(40, 100));
                    go.GetComponent<TextMesh>().text = "+ " + i;
                    Quaternion rotation = Quaternion.Euler(new Vector3(fingerSegmentX, fingerSegmentY, SliceCountPos.z));
                    GameObject go2 = Instantiate(SliceShadow, SliceCountPos, Quaternion.identity);
                    go2.GetComponent<ParticleSystem>().startRotation = rotation.x;
                    if (GetRandom())
                    {
                        GameObject go3 = Instantiate(Dirts[Random.Range(0, 2)]);
                        go3.transform.position = new Vector3(Random.Range(-7f, 7f), Random.Range(-5f, 5f), go3.transform.position.z);
                        SoundManager.instance.PlaySingle(ClipAddDope);
                    }
                    Enter = false;
                }
            }
        }
    }

    IEnumerator StartNext2()
    {
        fingerDistance = 0;
        Froze = false;
        TotalSeconds = 0f;
        i = 0;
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

    public bool GetRandom()
    {
        int i = 80;
        List<int> list = new List<int> {
            1,41,71
        };
        int j = Random.Range(0, i);
        if (list.Contains(j))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
