/*
 * Runs the round's rules and UI: it spawns baskets on alternating sides, keeps the score and bonus
 * streak, saves the best score in PlayerPrefs, and drives the pause, fail, retry and continue
 * panels. The ball calls AddMark, CreateBallUI and CreateBasket as shots land. CreateBallUI feeds
 * growing bonus points into AddMark, and AddMark also sets the NormalProgress speed tier. Every
 * button that leaves or resumes sets Time.timeScale explicitly, since it persists across scene
 * loads. Update separately moves a background car across the screen on a timer.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShotGameManager : MonoBehaviour
{
    public static ShotGameManager Instance;
    [SerializeField]
    private GameObject _basket;

    [SerializeField]
    private Button[] _suspendbtn;
    [SerializeField]
    private GameObject _suspendUI;
    /// <summary>
    /// True while the pause panel is closed; _isSuspendBtnReady below locks the pause button while
    /// a slide tween runs.
    /// </summary>
    private bool _isSuspendUIClosed = true;

    [SerializeField]
    private Button _againbtn;
    [SerializeField]
    private Button _continuebtn;

    [SerializeField]
    private GameObject[] _ballUI;
    [SerializeField]
    private Text _marktext;
    private int _mark;

    [SerializeField]
    private Text _TexiaoMarkUI;
    /// <summary>
    /// Bonus streak counter: each bonus shot adds 1 and is worth 1 + this value, and a plain basket
    /// zeroes it.
    /// </summary>
    private int _TexiaoMark;

    private int _highestrecord;

    /// <summary>
    /// Makes the new-record effect play at most once per scene load.
    /// </summary>
    private bool _hasPlayedRecordEffect;
    [SerializeField]
    private Text[] _record;
    [SerializeField]
    private Button _returnbtn;
    [SerializeField]
    private GameObject _failUI;
    [SerializeField]
    private ParticleSystem _texiao;
    [SerializeField]
    private GameObject _car;
    private float _cartime;
    private GameObject _Basket;
    /// <summary>
    /// Side sign for the next basket, multiplied by CreateBasket's argument: 1 is right, -1 left.
    /// </summary>
    int _side = 1;
    bool _isSuspendBtnReady = true;

    public bool _watchVideoContinue;//看广告继续游戏
    /// <summary>
    /// Fail counter read by SetAgainBtn: +1 per call when ad continue is allowed, +2 otherwise.
    /// </summary>
    private int _failCount;
    // Start is called before the first frame update
    private void Awake()
    {
        // Set in Awake so the ball and other scripts can reach it from their Start or first frame.
        Instance = this;
    }
    void Start()
    {
        // Physics steps 50 times per second.
        Time.fixedDeltaTime = 0.02f;

        AudioManager.Instance.PlayBGM("BGM_2");
        SetCar();
        // Returns 0 when no record has been saved.
        _highestrecord = PlayerPrefs.GetInt("HighestRecord");
        // _side starts at 1, so the first basket comes from the right.
        CreateBasket(1);
        _suspendbtn[0].onClick.AddListener(OnSuspendBtn0Click);
        // Resume: clears the static sentry flag and restores time before toggling the panel
        // closed.
        _suspendbtn[1].onClick.AddListener(() =>
        {
            ShotGameBasketball._isSentryball = false;
            Time.timeScale = 1;
            OnSuspendBtn0Click();
        });
        // timeScale persists across scene loads, so it is reset before leaving a paused or slowed
        // scene.
        _suspendbtn[2].onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            SceneManager.LoadScene("Home");
        });
        _returnbtn.onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            SceneManager.LoadScene("Home");
        });

        _againbtn.onClick.AddListener(() =>
        {
            ShotGameBasketball._isSentryball = false;
            Time.timeScale = 1;
            SceneManager.LoadScene("ShotGame");
        });

        // After an ad continue, SetAgainBtn(false) moves the counter from 1 to 2, so it hides the
        // fail panel and re-enables the hoop collider instead of offering the continue again.
        _continuebtn.onClick.AddListener(() =>
        {
            Debug.Log("--------------看广告继续---------------");
            Time.timeScale = 1;
            SetAgainBtn(false);
            NormalProgress.Instance.SetProgress();
        });
    }

    void OnSuspendBtn0Click()
    {
        // Ignores clicks until the previous open or close tween has finished.
        if (_isSuspendBtnReady)
        {
            _isSuspendBtnReady = false;
            if (_isSuspendUIClosed)
            {
                Debug.Log(_isSuspendUIClosed);
                _isSuspendUIClosed = !_isSuspendUIClosed;
                _suspendUI.transform.parent.gameObject.SetActive(true);
                _suspendUI.transform.DOLocalMoveY(116, 0.2f);
                _suspendbtn[1].transform.DOLocalMoveX(214, 0.2f).SetEase(Ease.OutBack);
                // Time stops only when the slide-in ends, because the tweens run on scaled time
                // and would freeze at timeScale 0.
                _suspendbtn[2].transform.DOLocalMoveX(-193, 0.2f).SetEase(Ease.OutBack).onComplete = () =>
                {
                    _isSuspendBtnReady = true;
                    Time.timeScale = 0;
                };
                NormalProgress.Instance.Setballrb(true);
            }
            else
            {
                _suspendUI.transform.DOLocalMoveY(667, 0.2f);
                _suspendbtn[1].transform.DOLocalMoveX(1376, 0.2f).SetEase(Ease.OutBack);
                // Closing resumes time at once, so the slide-out tweens run normally while the
                // lock waits for them.
                _suspendbtn[2].transform.DOLocalMoveX(-1420, 0.2f).SetEase(Ease.OutBack).onComplete = () =>
                {
                    _isSuspendBtnReady = true;
                };
                _suspendUI.transform.parent.gameObject.SetActive(false);
                NormalProgress.Instance.Setballrb(false);

                _isSuspendUIClosed = !_isSuspendUIClosed;
                Time.timeScale = 1;
            }
        }
    }
    public void SetSuspendbtn(bool b)
    {
        _suspendbtn[0].interactable = b;
    }

    public void SetAgainBtn(bool b)
    {
        // Trace with ad continue allowed: the first fail gives 1 and shows the continue offer, and
        // the continue button's later call gives 2 and hides the fail panel. Without it, the first
        // fail gives 2 and goes straight to the fail panel.
        if (_watchVideoContinue)
        {
            _failCount++;
        }
        else
        {
            _failCount += 2;
        }

        if (_failCount == 1)
        {
            WatchVideoContinue.Instance.SetContinueUI(0);
        }
        else
        {
            Debug.Log("-----------无限篮球失败广告-----------");
            _againbtn.transform.parent.gameObject.SetActive(b);
            if (b)
            {
                // Disables the newest hoop so the ball can't score behind the fail panel, then
                // reloads the saved record for display.
                _Basket.GetComponent<BoxCollider2D>().enabled = false;
                _highestrecord = PlayerPrefs.GetInt("HighestRecord");
                _record[1].text = _highestrecord.ToString();
                _record[1].transform.DOLocalMoveY(-154, 0.5f).SetEase(Ease.OutBack);
                _failUI.transform.DOLocalMoveY(17, 0.5f).SetEase(Ease.OutBack);
                _againbtn.transform.DOLocalMoveX(220, 0.5f).SetEase(Ease.OutBack);
                _returnbtn.transform.DOLocalMoveX(-193, 0.5f).SetEase(Ease.OutBack).onComplete = () =>
                {
                    // The score counts up from 0 once the last slide-in ends.
                    JumpingNumberTextComponent.Instance.Change(0, _mark);
                };
            }
            else
            {
                _Basket.GetComponent<BoxCollider2D>().enabled = true;
                _record[0].transform.DOLocalMoveY(302, 0.5f).SetEase(Ease.OutBack);
            }
        }
    }
   

    public void AddMark(int mark)
    {
        _mark += mark;
        
        // Speed tier by total score: up to 5 gives 0.6, exactly 6 gives 0.8, and above that 1.
        if (_mark <= 5)
        {
            NormalProgress.Instance.SetSpeed(0.6f);
        }
        else if (_mark <= 6)
        {
            NormalProgress.Instance.SetSpeed(0.8f);
        }
        else
        {
            NormalProgress.Instance.SetSpeed(1f);
        }
        // Example with record 10: reaching 11 plays the effect once; the record then rises to 11,
        // and _hasPlayedRecordEffect stops 12 from matching again.
        if (_mark > _highestrecord && !_hasPlayedRecordEffect)
        {
            _hasPlayedRecordEffect = true;
            _texiao.Play();
            AudioManager.Instance.PlayEffect("历史新纪录");
            Debug.Log("破纪录了");
        }
        // Saves on every scoring call once the record is matched or passed.
        if (_highestrecord <= _mark)
        {
            _highestrecord = _mark;
            PlayerPrefs.SetInt("HighestRecord", _highestrecord);
        }

        // Half the points, capped at 4: 1 point gives 0.5, 3 gives 1.5, 8 or more gives 4. The
        // value sets both punch size and duration.
        float scale = mark - 0.5f * mark;
        if (scale>=4)
        {
            scale = 4;
        }
        _marktext.transform.DOPunchScale(new Vector3(scale, scale, scale), scale, 10).onComplete = () =>
        {
            _marktext.transform.DOScale(1, 0.4f); 
        };
        _marktext.text = _mark.ToString();
        // Only plain baskets add exactly 1, because CreateBallUI always passes at least 2, so this
        // ends the bonus streak and hides its counter.
        if (mark==1)
        {
            _TexiaoMark = 0;
            DOTween.Init(null,null,null);
            _TexiaoMarkUI.text = _TexiaoMark.ToString();
            _TexiaoMarkUI.transform.parent.gameObject.SetActive(false);
        }
    }

    public void CreateBallUI(int index)
    {
        // The first bonus in a streak is worth 2, the next 3, and so on; the displayed value
        // matches the points awarded.
        _TexiaoMark++;
        _TexiaoMarkUI.transform.parent.gameObject.SetActive(true);
        _TexiaoMarkUI.text = (1 + _TexiaoMark).ToString();
        AddMark(1 + _TexiaoMark);

        // index picks the popup as the ball calls it: 0 clean shot, 1 backboard, 2 sentry. It is
        // reset to x -332, slides in to local x 0, and slides out to 1442 after the 1 s wait.
        Vector2 newpos = _ballUI[index].transform.position;
        newpos.x = -332;
        _ballUI[index].transform.position = newpos;

        _ballUI[index].transform.DOLocalMoveX(0, 0.5f);

        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () =>
         {
             _ballUI[index].transform.DOLocalMoveX(1442, 0.5f);
         });
    }

    void SetCar()
    {
    }

    public void CreateBasket(int flip)
    {
        // Alternates sides: called with 1 at start and -1 after each basket, so _side goes 1, -1, 1
        // and so on.
        _side *= flip;
        float randomy = UnityEngine.Random.Range(-1, 2.5f);
        GameObject basket = Instantiate(_basket);
        GameObject basketboard = basket.transform.Find("篮板 2").gameObject;
        // Kept so SetAgainBtn toggles the newest hoop's collider.
        _Basket = basketboard.transform.Find("篮筐").gameObject;
        // Spawns offscreen at x = 10 * _side at a random height from -1 to 2.5, is mirrored by a
        // negative x scale on the left, then slides in to x = 5 * _side over 1.5 s.
        basket.transform.position = new Vector2(10 * _side, randomy);

        Vector3 newsize = basket.transform.localScale;
        newsize.x *= _side;
        basket.transform.localScale = newsize;

        basket.transform.DOMoveX(5 * _side, 1.5f);
    }
    // Update is called once per frame

    void Update()
    {
        // The car drives left at 4 units per second until x -7.5, then waits there while _cartime
        // climbs 2 per second past 20, about 10 s, then drives on.
        if (_car.transform.position.x > -7.5f || _cartime > 20)
        {
            _car.transform.position -= new Vector3(4, 0, 0) * Time.deltaTime;
        }
        else
        {
            _cartime += 2 * Time.deltaTime;
        }
        // Past x -30 it respawns at x 14 and the wait timer restarts.
        if (_car.transform.position.x < -30)
        {
            _cartime = 0;
            _car.transform.position = new Vector3(14, 2.1f, 0);
        }
    }
}
