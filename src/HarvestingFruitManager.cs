/*
 * Runs the level flow as the singleton in Instance. Levels are child objects, and LevelBtn keeps
 * one active at a time. The active level loads its counts through SetArrow, fired arrows call
 * AddArrow, and fruits in the basket call AddFruit; each result is shown through
 * HarvestingFruitUI. Running out of arrows starts a countdown in _Time that shows the retry UI
 * unless more arrows or a win stop it. Retrying reloads the scene and stores the level number in
 * PlayerPrefs so Start reopens that level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class HarvestingFruitManager : MonoBehaviour
{
    public static HarvestingFruitManager Instance;
    [SerializeField] private GameObject basket;
    [SerializeField] private GameObject _cloud;
    private GameObject[] _Levels;
    private HarvestingFruitUI _fruitUI;
    private int _fruitcount;//水果数量
    private int _arrow = 10;//箭的数量
    private int _star;
    private GameObject _bow;
    private int _index;
    private GameObject _Quiver;//克隆出来的箭
    private bool _isTime;
    private float _Time= 3;//时间

    private void Awake()
    {
        // If more than one manager wakes, the last one to run Awake is the one kept.
        Instance = this;

        _Quiver = GameObject.Find("箭袋");
       

        _fruitUI = GameObject.Find("Canvas").GetComponent<HarvestingFruitUI>();
    }
    private void Start()
    {

        _Levels = new GameObject[transform.childCount];
        for (int j = 0; j < transform.childCount; j++)
        {
            _Levels[j] = transform.GetChild(j).gameObject;
        }
        // The key stores index+1, so 0 means no retry is pending. It is cleared after use, so a
        // normal load keeps the default level.
        if (PlayerPrefs.GetInt("AgainLevelindex") != 0)
        {
            LevelBtn(PlayerPrefs.GetInt("AgainLevelindex") - 1);
            _fruitUI.SetLevelUI(PlayerPrefs.GetInt("AgainLevelindex") - 1);
            _fruitUI.SetLevelBtnUI(false);
            PlayerPrefs.SetInt("AgainLevelindex", 0);
        }
        // Level number 8 (index 7) gets a 5-second countdown instead of 3.
        if (_index + 1 == 8)
        {
            _Time = 5;
        }
        AudioManager.Instance.PlayBGM("BGM_2");
    }
    public void SetBasket(float pos)
    {
        basket.transform.DOMoveX(pos,0.3f);
    }
    public void AddFruit()
    {
        // _fruitcount counts down the remaining fruits. Reaching zero shows the next-level UI,
        // stops the countdown and resets it to 3.
        _fruitcount--;
        if (_fruitcount <= 0)
        {
            Debug.Log("胜利");
           
            _fruitUI.SetNextUI(true);
            _isTime = false;
            _Time = 3;
        }
        if (_index + 1 == 8)
        {
            _Time = 5;
        }

    }
    /// <summary>
    /// 观看视频增加箭
    /// </summary>
    public void WatchVideoAddArrow()
    {
        // Three more arrows stop a running countdown and re-enable the bow, but _Time keeps
        // whatever time remained.
        _arrow += 3;
       
        _isTime = false;
        _bow.GetComponent<HarvestingFruitBow>().SetIsarrow(true);
        _fruitUI.AddArrow(_arrow);
    }
    public void AddArrow()
    {
        _arrow--;
        // Once the remaining arrows are at or below the star threshold, LessSatr is called again
        // on every shot, not just once.
        if (_arrow <= _star)
        {
            _fruitUI.LessSatr();
        }
        if (_arrow <= 0)
        {
            // The countdown in Update starts, and the bow hides its fire point.
            _isTime = true;
            _bow.GetComponent<HarvestingFruitBow>().SetIsarrow(false);
        }
        _fruitUI.AddArrow(_arrow);
    }

    public void SetArrow(int count,int fruitcount, int star)
    {
        _arrow = count;
        _star = star;
        _fruitcount = fruitcount;
        // The UI is looked up here too in case a level's OnEnable calls this before Awake has set
        // it.
        if (_fruitUI == null)
        {
            Debug.Log(_fruitUI);
            _fruitUI = GameObject.Find("Canvas").GetComponent<HarvestingFruitUI>();
        }
        _fruitUI.AddArrow(_arrow);
    }
    public void SetAgainUI()
    {
        _fruitUI.SetAgainUI(true);
    }
    public void AgainLevel()
    {
        PlayerPrefs.SetInt("AgainLevelindex", _index + 1);

        SceneManager.LoadScene("HarvestingFruit");
    }

    public void NextLvevel()
    {
        // Indices 0 to 13 advance to the next level. After index 14 the scene reloads, giving 15
        // levels, which matches the 15 saved entries.
        if (_index <= 13)
        {
            _index++;

            LevelBtn(_index);
        }
        else
        {
            SceneManager.LoadScene("HarvestingFruit");
        }
    }

    public int GetLevelindex()
    {
        return _index;
    }
    public void LevelBtn(int index)
    {
        // Destroy is deferred to the end of the frame, so indexing over the quiver's children
        // while destroying them stays valid.
        for (int j = 0; j < _Quiver.transform.childCount; j++)
        {
            Destroy(_Quiver.transform.GetChild(j).gameObject);
        }
        for (int j = 0; j < transform.childCount; j++)
        {
            _Levels[j].SetActive(false);
        }
        _index = index;
        _Levels[_index].SetActive(true);
        _bow = _Levels[_index].transform.Find("弓").gameObject;
        if (_index + 1 == 8)
        {
            _Time = 5;
        }
    }

    public void Bubble(Vector3 pos)
    {
        // Bubble can arrive before any LevelBtn call, so the bow is looked up in the active level
        // on demand.
        if (_bow == null)
        {
            _bow = _Levels[_index].transform.Find("弓").gameObject;
        }
        _bow.GetComponent<HarvestingFruitBow>().Bubble(pos);
    }

    public void SetTime()
    {
        // SetTime forwards to every direct child of the active level that has a
        // HarvestingFruitNormalProgress.
        for (int j = 0; j < _Levels[_index].transform.childCount; j++)
        {
            if (_Levels[_index].transform.GetChild(j).GetComponent<HarvestingFruitNormalProgress>()!=null)
            {
                _Levels[_index].transform.GetChild(j).GetComponent<HarvestingFruitNormalProgress>().AddTime();
            }
        }
    }
    public void SetTime(bool b)
    {
        for (int j = 0; j < _Levels[_index].transform.childCount; j++)
        {
            if (_Levels[_index].transform.GetChild(j).GetComponent<HarvestingFruitNormalProgress>() != null)
            {
                _Levels[_index].transform.GetChild(j).GetComponent<HarvestingFruitNormalProgress>().SetTimeBool(b);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // The cloud drifts left at 2 units per second and wraps from x -15 to x 15 at a random
        // height.
        if (_cloud.transform.position.x < -15)
        {
            _cloud.transform.position = new Vector3(15, Random.Range(0.3f, 4.5f), 0);
        }
        _cloud.transform.position -= new Vector3(2, 0, 0) * Time.deltaTime;
        if (_isTime)
        {
            _Time -= Time.deltaTime;
        }
        // When the countdown expires it stops, resets to 3 and shows the retry UI. While no
        // countdown runs, _Time stays positive.
        if (_Time <= 0)
        {
            _isTime = false;
            _Time = 3;
            SetAgainUI();
        }

    }
}
