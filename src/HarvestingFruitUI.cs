/*
 * Drives the fruit-harvesting level screen: the level select grid, the in-level star and arrow
 * display, the pause, fail and next-level panels, and leaving the scene. Start wires the buttons
 * to HarvestingFruitManager calls. SetNextUI, SetAgainUI, SetLevelUI and AddArrow are the entry
 * points for a win, a failure and display refreshes. Progress is kept in two places: the furthest
 * unlocked zero-based index in PlayerPrefs, and per-level star scores through
 * HarvestingFruitJsonConfig, from which the star total and the button stars are rebuilt. Star
 * scores run from 5 down to 2, and the number of stars shown is the score minus two.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HarvestingFruitUI : MonoBehaviour
{
    [SerializeField] Text _LevelUI;
    [SerializeField] Text _ArrowUI;
    [SerializeField] Text _starmaxUI;
    [SerializeField] Button[] _NextUI;
    [SerializeField] GameObject _Next;
    [SerializeField] Image[] _NextStars;
    /// <summary>
    /// _isPauseBtnReady is false while a pause panel tween runs and blocks further clicks.
    /// _isPauseUIClosed is true while the panel is closed and flips on each accepted click.
    /// </summary>
    private bool _isPauseBtnReady = true;
    private bool _isPauseUIClosed = true;
   [SerializeField] ParticleSystem _Nexttexiao;
    ParticleSystem _ps;
    [SerializeField]Button _AgainUI;
    [SerializeField]Button[] _Agains;
    [SerializeField]GameObject _AgainUi;
    [SerializeField]Button[] _PauseBtn;
    [SerializeField]GameObject _PauseUI;
    /// <summary>
    /// Star score of the current level. It starts at 5 and LessSatr never takes it below 2. The
    /// stars shown are _star minus 2, so 5 means three stars.
    /// </summary>
    int _star=5;
    int _starmax;
    GameObject _LevelBtn;
    /// <summary>
    /// Zero-based level index. Start loads it from the saved unlock index, and SetNextUI sets it to
    /// each finished level's index except 14.
    /// </summary>
    int _levelIndex;
    [SerializeField]public bool _watchVideoContinue;
    /// <summary>
    /// Failures since the last win. SetAgainUI uses it to allow at most one video continue.
    /// </summary>
    int _failCount;
   private bool _canSetAgainUI=true;//判断点击间隔
    /// <summary>
    /// One-based number of the level being played, passed to the start and end logging calls.
    /// </summary>
    int _levelNumber;
    public void UmentStartLevel(int level)
    {
        _levelNumber = level;
        Debug.Log("Level_FruitGame_" + level);
    }
    public void UmengEndLevel(int level)
    {
        Debug.Log("Level_FruitGame_" + level);
    }
    void Start()
    {
        _starmaxUI.text = PlayerPrefs.GetInt("FruitStarmax")+"/45";
        _LevelBtn = transform.Find("关卡UI").gameObject;
        SetLevelBtnStar();
        //下一关
        _NextUI[0].onClick.AddListener(() =>
        {
            UmengEndLevel(_levelNumber);
            // _levelIndex holds the finished level's zero-based index, so the next level's
            // one-based number is index + 2. Finishing index 3 (level 4) shows 5.
            UmentStartLevel(_levelIndex + 2);
            SetArrowUI();
            _LevelUI.text = (_levelIndex + 2).ToString();
            Singleton<AudioManager>.Instance.PlayEffect("点击音效1", false);
            Time.timeScale = 1;
            // Fades the result stars back out so the next win can fade them in from zero.
            for (int i = 0; i < _NextStars.Length; i++)
            {
                _NextStars[i].DOFade(0, 2);
            }
            if (_ps != null)
            {
                Destroy(_ps.gameObject);
            }
            // Resets to a full score for the next level.
            _star = 5;
            _NextUI[0].transform.parent.gameObject.SetActive(false);
            HarvestingFruitManager.Instance.NextLvevel();

        });
        //重新开始
        _AgainUI.onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            UmengEndLevel(_levelNumber);
            UmentStartLevel(_levelNumber);
            Singleton<AudioManager>.Instance.PlayEffect("点击音效1", false);
            HarvestingFruitManager.Instance.AgainLevel();
        });
        //重新开始
        _PauseBtn[1].onClick.AddListener(() =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("点击音效1", false);
            HarvestingFruitManager.Instance.AgainLevel();
            UmengEndLevel(_levelNumber);
            UmentStartLevel(_levelNumber);
            Time.timeScale = 1;
        });
        //跳转关卡选择界面
        _PauseBtn[2].onClick.AddListener(() =>
        {
            UmengEndLevel(_levelNumber);
            ReturnlevelBtn();
        });
        //暂停
        _PauseBtn[0].onClick.AddListener(() =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("点击音效1", false);
            // Ignores clicks while a panel tween is still running.
            if (_isPauseBtnReady == false)
            {
                return;
            }
            if (_isPauseUIClosed == true)
            {
                _isPauseBtnReady = false;
                _PauseBtn[1].transform.parent.gameObject.SetActive(true);
                _isPauseUIClosed = !_isPauseUIClosed;
                _PauseUI.transform.DOLocalMoveY(255, 0.2f);
                _PauseBtn[1].transform.DOLocalMoveX(133, 0.2f).SetEase(Ease.OutBack);
                _PauseBtn[2].transform.DOLocalMoveX(-133, 0.2f).SetEase(Ease.OutBack).onComplete = () =>
                {
                    _isPauseBtnReady = true;
                    // Time is frozen only after the opening tween completes. DOTween tweens run on
                    // scaled time by default, so freezing first would stop the panel midway.
                    Time.timeScale = 0;
                };
            }
            else
            {
                _isPauseBtnReady = false;
                _isPauseUIClosed = !_isPauseUIClosed;
                // Time is restored before the closing tweens start so that they can play.
                Time.timeScale = 1;
                _PauseUI.transform.DOLocalMoveY(800, 0.2f);
                _PauseBtn[1].transform.DOLocalMoveX(1376, 0.2f).SetEase(Ease.OutBack);
                _PauseBtn[2].transform.DOLocalMoveX(-1420, 0.2f).SetEase(Ease.OutBack).onComplete = () =>
                {
                    _isPauseBtnReady = true;
                    _PauseBtn[1].transform.parent.gameObject.SetActive(false);
                };
            }
        });
        _levelIndex = PlayerPrefs.GetInt("FruitLeveslindex");
        Debug.Log("Level" + _levelIndex);
        SetLevelbtn();
    }
    void Update()
    {

    }
    public void SetLevelUI(int level)
    {
        // level is zero-based here, while _levelNumber and the label use the one-based number.
        _levelNumber = level + 1;
        _LevelUI.text = (level + 1).ToString();
    }
    public void ReturnlevelBtn()
    {
        Singleton<AudioManager>.Instance.PlayEffect("点击音效1", false);
        Time.timeScale = 1;
        SceneManager.LoadScene("Home");
    }
    public void SetNextUI(bool isnextUI)
    {
        _failCount = 0;
        Debug.Log("------------------射箭下一关弹广告----------------");

        int levelindex = HarvestingFruitManager.Instance.GetLevelindex();
        // Shows an ad through UI_ShowAd when the finished level's zero-based index is even, i.e.
        // after levels 1, 3, 5 and so on.
        if (levelindex % 2 == 0)
        {
            Singleton<UI_ShowAd>.Instance.ShowInterval(true, 25f);
        }
        for (int i = 0; i < _AgainUI.transform.childCount; i++)
        {
            _AgainUI.transform.GetChild(i).gameObject.SetActive(true);
        }
        for (int i = 0; i < _AgainUI.transform.childCount; i++)
        {
            _AgainUI.transform.GetChild(i).gameObject.SetActive(true);
        }
        // Saves this run's _star for the level; SetLevelBtnStar reads it back.
        GetComponent<HarvestingFruitJsonConfig>().SetJson(levelindex, _star);
         // A full score also spawns the particle effect, which the next-level button destroys.
         if (_star == 5)
         {
            _ps = Instantiate(_Nexttexiao);
            _ps.transform.position = new Vector3(0f, 6.7f, 0);
            _ps.Play();
        }
       //播放动画
       _Next.transform.DOLocalMoveY(2, 0.2f);
       _NextUI[0].transform.DOLocalMoveX(133, 0.2f).SetEase(Ease.OutBack);
       // The stars fade in one after another, and each completion callback starts the next only if
       // _star is high enough. A _star of 4 lights two stars and a _star of 2 lights none.
       _NextUI[1].transform.DOLocalMoveX(-133, 0.2f).SetEase(Ease.OutBack).onComplete = () =>
       {
            if (_star >= 3)
            {
                Singleton <AudioManager>.Instance.PlayEffect("openChest",false);
                _NextStars[0].DOFade(1, 0.5f).onComplete = () =>
                {
                    if (_star >= 4)
                    {
                        Singleton<AudioManager>.Instance.PlayEffect("openChest",false);
                        _NextStars[1].DOFade(1, 0.5f).onComplete = () =>
                        {
                            if (_star == 5)
                            {
                                Singleton<AudioManager>.Instance.PlayEffect("openChest",false);
                                _NextStars[2].DOFade(1, 0.5f);
                            }
                        };
                    }
                };
            }
        };
        _NextUI[0].transform.parent.gameObject.SetActive(isnextUI);
        // Index 14 is the last of the 15 level buttons, so there is nothing further to unlock.
        if(levelindex != 14)
        {
            _levelIndex = levelindex;
            // Unlocks only when the furthest level is beaten. Finishing index 3 with a saved 3
            // stores 4 and unlocks buttons 0 to 4, while replaying an earlier level leaves the
            // save alone.
            if (_levelIndex >= PlayerPrefs.GetInt("FruitLeveslindex"))
            {
                PlayerPrefs.SetInt("FruitLeveslindex", _levelIndex + 1);
                SetLevelbtn();
            }
        }

    }
    public void SetAgainUI(bool isAgainUI)
    { 
        // Calls within one second of an accepted call are ignored.
        if (_canSetAgainUI)
        {
            _canSetAgainUI = false;
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f,() =>
            {
                _canSetAgainUI = true;
            });
            // With continues allowed, the first failure makes the count 1 and opens the continue
            // prompt, and the second makes it 2 and shows the fail panel. Without continues, the
            // first failure already makes it 2. SetNextUI resets the count.
            if(_watchVideoContinue)
            {
                _failCount++;
            }
            else
            {
                _failCount += 2;
            } 
            if (_failCount == 1)
            {
                HarvestingFruitManager.Instance.SetTime(false);
                WatchVideoContinue.Instance.SetContinueUI(0);
            }
            else
            {
                Singleton<AudioManager>.Instance.PlayEffect("失败", false);
                _AgainUI.transform.parent.gameObject.SetActive(isAgainUI);
                _AgainUi.transform.DOLocalMoveY(255, 0.2f);
                _Agains[0].transform.DOLocalMoveX(133, 0.2f).SetEase(Ease.OutBack);
                _Agains[1].transform.DOLocalMoveX(-133, 0.2f).SetEase(Ease.OutBack).onComplete = () =>
                {
                    // Freezes time once the fail panel has slid in.
                    Time.timeScale = 0;
                };
            }
        }
    }
    public void SetLevelBtnUI(bool isLevelBtnUI)
    {
        _LevelBtn.SetActive(isLevelBtnUI);
        // The level grid and the in-level arrow and star display are shown alternately.
        _ArrowUI.transform.parent.gameObject.SetActive(!isLevelBtnUI);
        SetLevelBtnStar();
    }
    public void Exit()
    {
        UmengEndLevel(_levelNumber);
        Time.timeScale = 1;
        Singleton<AudioManager>.Instance.PlayEffect("点击音效1", false);
        SceneManager.LoadScene("HarvestingFruit");
    }
    public void AddArrow(int arrow)
    {
        _ArrowUI.text = arrow.ToString();
    }
    public void LessSatr()
    {
        // Stops at 2, so at most three stars can be lost. It hides the child at the new _star
        // index, e.g. 5 becomes 4 and hides child 4.
        if (_star >= 3)
        {
            _star--;
            Debug.Log(_star);
            _ArrowUI.transform.parent.GetChild(_star).gameObject.SetActive(false);
        }
    }
    public void Lock()
    {
        Camera.main.DOShakePosition(0.5f, 0.2f, 10, 90);
    }
    public void LevelBtn(int level)
    {
        UmentStartLevel(level);
        Singleton<AudioManager>.Instance.PlayEffect("点击关卡", false);
        _ArrowUI.transform.parent.gameObject.SetActive(true);
        Debug.Log(level);
        _LevelUI.text = level.ToString();
        _LevelBtn.SetActive(false);
        // Buttons pass a one-based level number, but the manager takes a zero-based index.
        level--;
        HarvestingFruitManager.Instance.LevelBtn(level);

    }
    /// <summary>
    /// Re-shows every star icon beside the arrow count, including those LessSatr hid.
    /// </summary>
    void SetArrowUI()
    {
        GameObject arrowPanel = _ArrowUI.transform.parent.gameObject;
        Debug.Log(arrowPanel);
        for (int i = 0; i < arrowPanel.transform.childCount; i++)
        {
            arrowPanel.transform.GetChild(i).gameObject.SetActive(true);
        }
    }
    void SetLevelbtn()
    {
        // The bound is inclusive, so buttons 0 through _levelIndex are unlocked and a saved 0
        // still opens the first level.
        for (int i = 0; i <= _levelIndex; i++)
        {
            GameObject levelbtn = _LevelBtn.transform.GetChild(i).gameObject;
            if (levelbtn.GetComponent<Button>() != null)
            {
                levelbtn.GetComponent<Button>().interactable = true;
            }
            // On each unlocked button, hides the child found by name and shows child 0.
            levelbtn.transform.Find("锁").gameObject.SetActive(false);
            levelbtn.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    void SetLevelBtnStar()
    {
        FruitJson fruitJson = GetComponent<HarvestingFruitJsonConfig>().LoadJson();
        _starmax = 0;

        // Expects 15 saved level entries and at least 15 buttons.
        for (int i = 0; i < 15; i++)
        {
            if(fruitJson.HarvestingFruitjson[i] == null)
            {
                fruitJson = GetComponent<HarvestingFruitJsonConfig>().LoadJson();
            }
            GameObject levelbtn = _LevelBtn.transform.GetChild(i).gameObject;
            // Star values 0 and 2 add nothing, and any other value adds Star - 2. A level at 5
            // adds 3, so fifteen such levels give the 45 shown.
            if(fruitJson.HarvestingFruitjson[i].Star != 0 && fruitJson.HarvestingFruitjson[i].Star != 2)
            {
                _starmax += (fruitJson.HarvestingFruitjson[i].Star - 2);
                PlayerPrefs.SetInt("FruitStarmax",_starmax);
                _starmaxUI.text = _starmax.ToString() + "/45";
            }
            // Button children 1 to 3 are star icons: 5 lights all three, 4 lights two and 3 lights
            // one. They are only switched on here, never off.
            if (fruitJson.HarvestingFruitjson[i].Star == 5)
            {
                levelbtn.transform.GetChild(3).gameObject.SetActive(true);
            }
            if (fruitJson.HarvestingFruitjson[i].Star >= 4)
            {
                levelbtn.transform.GetChild(2).gameObject.SetActive(true);
            }
            if (fruitJson.HarvestingFruitjson[i].Star >= 3)
            {
                levelbtn.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }
}
