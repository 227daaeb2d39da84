/*
 * Runs the dodge mini-game's level select and round flow. A level button calls PlayVSDB to play an
 * intro animation. Its completion event runs OnStart, which builds the level through DodgeManager,
 * and then OnStartTime, which starts the countdown. Update counts down and, at zero, reports
 * victory and saves unlock progress to PlayerPrefs. Failures arrive through SetAgainUI, which
 * offers a continue or shows the retry panel. The retry and next buttons reset the round through
 * SetTime, and their handlers order DOTween animations against changes to Time.timeScale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using DragonBones;

public class DodgeGameUI : MonoBehaviour
{
    [SerializeField] Button _returnBtn;
    [SerializeField] Button[] _pauseBtn;
    [SerializeField] GameObject _pauseUI;
    [SerializeField] Text _timeUI;
    /// <summary>
    /// Stays false while a pause panel tween is running, so taps during the animation are ignored.
    /// </summary>
    bool _isPauseBtnReady = true;
    bool _isPauseUIClosed = true;
    bool _isStart;
    [SerializeField] Button[] _levelbtns;
    [SerializeField] UnityArmatureComponent _vsDB;
    [SerializeField] UnityArmatureComponent _tipsDB;
    /// <summary>
    /// Countdown in seconds; PlayVSDB sets it per level and SetTime resets it.
    /// </summary>
    float _time = 10;
    /// <summary>
    /// Level index passed to DodgeManager.CreateLevels and WatchVideoContinue; it also selects
    /// which button's parent container SetTime shows and PlayVSDB hides.
    /// </summary>
    int _index;
    [SerializeField] GameObject _againUI;
    [SerializeField] Button _againbtn;
    [SerializeField] GameObject _nextUI;
    [SerializeField] Button _nextbtn;
    [SerializeField] ParticleSystem[] _texiao;
    /// <summary>
    /// Button slot of the level being played, from 0 to 5. The next button unlocks slot _dgindex +
    /// 3, and Update uses this value to pick which PlayerPrefs key to write.
    /// </summary>
    int _dgindex;
    [SerializeField]public bool _watchVideoContinue;
    /// <summary>
    /// PlayVSDB resets this to 0 for each level. A failure adds 1 when a video continue is allowed
    /// and 2 otherwise, so only the first failure with a continue allowed reaches 1.
    /// </summary>
    int _failCount;
    int _levelNumber;
    /// <summary>
    /// Blocks re-entry into SetAgainUI(int) until its delayed callback clears it, so repeated hits
    /// in quick succession count as one failure.
    /// </summary>
    bool _canSetAgainUI = true;
    public void UmentStartLevel(int level)
    {
        // Stored so every later UmengEndLevel call reports the same level that was started.
        _levelNumber = level;
        Debug.Log("Level_DodgeGame_"+level);
    }
    public void UmengEndLevel(int level)
    {
        Debug.Log("Level_DodgeGame_" + level);
    }
    void LevelPrefs()
    {
        // GetInt returns 0 for a key that was never set, so on a first run no extra buttons are
        // unlocked.
        int index = PlayerPrefs.GetInt("DodgeGameindex");
        int index1 = PlayerPrefs.GetInt("DodgeGameindex1");
        int index2 = PlayerPrefs.GetInt("DodgeGameindex2");
        Debug.Log(index);
        // The three keys each unlock one column of buttons: 0,3,6 and 1,4,7 and 2,5,8. For
        // example, DodgeGameindex1 = 7 unlocks buttons 4 and 7, while a value of 4 unlocks only
        // button 4.
        for (int i = 1; i <=index; i++)
        {
            _levelbtns[i * 3].interactable = true;
            _levelbtns[i * 3].transform.GetChild(0).gameObject.SetActive(false);
        }
        for (int i = 4; i <= index1; i += 3)
        {
            _levelbtns[i].interactable = true;
            _levelbtns[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        for (int i = 5; i <= index2; i += 3)
        {
            _levelbtns[i].interactable = true;
            _levelbtns[i].transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    void Start()
    {
        // Runs before the listeners are wired, so the buttons already reflect saved progress.
        LevelPrefs();
        _returnBtn.onClick.AddListener(()=>{
            UmengEndLevel(_levelNumber);
            Singleton<AudioManager>.Instance.PlayEffect("openChest", false);
            Time.timeScale = 1;
            Debug.Log("点击返回");
            SceneManager.LoadScene("Home");
        });
        _pauseBtn[0].onClick.AddListener(()=>{
            Debug.Log("点击暂停");
            Singleton<AudioManager>.Instance.PlayEffect("openChest", false);
            // Only one open or close animation may run at a time; the tween's onComplete sets the
            // flag back to true.
            if (_isPauseBtnReady)
            {
                _isPauseBtnReady = false;
                if (_isPauseUIClosed)
                {
                    _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(true);
                    _pauseUI.transform.parent.gameObject.SetActive(true);
                    _isPauseUIClosed = !_isPauseUIClosed;
                    // The panel tweens in first and timeScale drops to 0 only in onComplete,
                    // because tweens use scaled time and would stall if the game were frozen
                    // first.
                    _pauseUI.transform.DOLocalMoveY(255,0.1f);
                    _pauseBtn[1].transform.DOLocalMoveX(133,0.1f).SetEase(Ease.Linear);
                    _pauseBtn[2].transform.DOLocalMoveX(-133, 0.1f).SetEase(Ease.Linear).onComplete = ()=> {
                        _isPauseBtnReady = true;
                        Time.timeScale=0;
                    };
                }
                else
                {
                    _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(false);
                    _isPauseBtnReady = false;
                    _isPauseUIClosed = !_isPauseUIClosed;
                    // Time is restored before the closing tweens start so they can run and reach
                    // their onComplete.
                    Time.timeScale = 1;
                    _pauseUI.transform.DOLocalMoveY(800, 0.2f);
                    _pauseBtn[1].transform.DOLocalMoveX(1376, 0.2f).SetEase(Ease.Linear);
                    _pauseBtn[2].transform.DOLocalMoveX(-1420, 0.2f).SetEase(Ease.Linear).onComplete = ()=> {
                        _isPauseBtnReady = true;
                        _pauseUI.transform.parent.gameObject.SetActive(false);
                    };
                }
            }
        });
        _pauseBtn[1].onClick.AddListener(()=>{
            UmengEndLevel(_levelNumber);
            Singleton<AudioManager>.Instance.PlayEffect("openChest",false);
            _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(false);
            Debug.Log("点击重来");
            Time.timeScale = 1;
            SceneManager.LoadScene("DodgeGame");
            _pauseUI.transform.DOLocalMoveY(800, 0.2f);
            _pauseBtn[1].transform.DOLocalMoveX(1376, 0.2f).SetEase(Ease.Linear);
            _pauseBtn[2].transform.DOLocalMoveX(-1420, 0.2f).SetEase(Ease.Linear);
        });
        _againbtn.onClick.AddListener(() =>
        {
            UmengEndLevel(_levelNumber);
            // Time is unfrozen first because the again panel set timeScale to 0 after its open
            // tween, and these tweens could not otherwise finish.
            Time.timeScale = 1;
            _pauseBtn[0].interactable = true;
            _againUI.transform.GetChild(2).transform.DOLocalMoveY(660,0.5f);
            _againbtn.transform.DOLocalMoveY(-785,0.5f).SetEase(Ease.Linear).onComplete = ()=> {
                SetTime(10);
                _againUI.SetActive(false);
                _pauseBtn[0].transform.DOLocalMoveX(-881,0.5f);
                Singleton<AudioManager>.Instance.StopAllEffectAndVoice();
            };
        });
        _nextbtn.onClick.AddListener(() =>
        {
            UmengEndLevel(_levelNumber);
            Time.timeScale = 1;
            _pauseBtn[0].interactable = true;
            _nextUI.transform.GetChild(2).DOLocalMoveY(650, 0.5f);
            _nextbtn.transform.DOLocalMoveY(-720, 0.5f).SetEase(Ease.Linear).onComplete = () => {
                SetTime(10);
                _nextUI.SetActive(false);
                _pauseBtn[0].transform.DOLocalMoveX(-881, 0.5f);
                Singleton<AudioManager>.Instance.StopAllEffectAndVoice();
                // Unlocks the button in the next row of the same column, for example slot 1
                // unlocks slot 4.
                _levelbtns[_dgindex + 3].interactable = true;
                _levelbtns[_dgindex + 3].transform.GetChild(0).gameObject.SetActive(false);

                // Slots 3 to 5 get the first particle effect and slots 6 to 8 get the second.
                if (_dgindex + 3 <= 5)
                {
                    Singleton<AudioManager>.Instance.PlayEffect("razar", false);
                    ParticleSystem particle = Instantiate(_texiao[0]);
                    particle.transform.position = _levelbtns[_dgindex + 3].transform.position;
                }
                else
                {
                    Singleton<AudioManager>.Instance.PlayEffect("razar", false);
                    ParticleSystem particle = Instantiate(_texiao[1]);
                    particle.transform.position = _levelbtns[_dgindex + 3].transform.position;
                }
            };
        });
        // PlayVSDB arguments are: intro animation case, countdown seconds and button slot. Buttons
        // 0 to 2 last 10 s and buttons 3 to 5 last 20 s, reusing the same three animations.
        _levelbtns[0].onClick.AddListener(() =>{
            PlayVSDB(1,10,0);
            UmentStartLevel(1);
        });
        _levelbtns[1].onClick.AddListener(()=>{
            PlayVSDB(2, 10,1);
            UmentStartLevel(2);
        });
        _levelbtns[2].onClick.AddListener(()=>
        {
            PlayVSDB(3,10,2);
            UmentStartLevel(3);
        });
         _levelbtns[3].onClick.AddListener(()=>{
            PlayVSDB(1, 20,3);
            UmentStartLevel(4);
        });
        _levelbtns[4].onClick.AddListener(()=>{
            PlayVSDB(2, 20,4);
            UmentStartLevel(5);
        });
        _levelbtns[5].onClick.AddListener(()=>{
            PlayVSDB(3, 20,5);
            UmentStartLevel(6);
        });
        // Buttons 6 to 8 pass slots 3 to 5, so clearing them writes the same PlayerPrefs progress
        // as buttons 3 to 5. Cases 7 and 8 map to level indices 3 and 8 in PlayVSDB.
        _levelbtns[6].onClick.AddListener(()=>{
            PlayVSDB(7, 30,3);
            UmentStartLevel(7);
        });
        _levelbtns[7].onClick.AddListener(()=>{
            PlayVSDB(8, 35,4);
            UmentStartLevel(8);
        });
        _levelbtns[8].onClick.AddListener(()=>{
            PlayVSDB(3, 40,5);
            UmentStartLevel(9);
        });
    }
    public void SetStart(bool b)
    {
        _isStart = b;
    }
    /// <summary>
    /// Counts a failure. If the count reaches exactly 1, the continue offer appears; otherwise the
    /// retry panel slides in.
    /// </summary>
    public void SetAgainUI()
    {
        if (_watchVideoContinue)
        {
            _failCount++;
        }
        else
        {
            _failCount += 2;
            Singleton<UI_ShowAd>.Instance.ShowInterval(true,25);
        }
        if (_failCount == 1)
        {
            _isStart = false;
            WatchVideoContinue.Instance.SetContinueUI(_index);
        }
        else
        {
            _againUI.SetActive(true);
            _isStart = false;
            _againUI.transform.GetChild(2).transform.DOLocalMoveY(160, 0.5f);
            _againbtn.transform.DOLocalMoveY(-85, 0.5f).SetEase(Ease.Linear);
        }

    }
    int levelhp;
    /// <summary>
    /// Handles a failure when hit points are tracked. With video continue allowed, the first
    /// failure offers a continue and removes the current level after 1 s. Later failures, or any
    /// failure without video continue, cost one point of levelhp. The retry panel appears once
    /// levelhp reaches 0, for example the second such hit after SetHp sets it to 2.
    /// </summary>
    public void SetAgainUI(int level)
    {
        if (_canSetAgainUI)
        {
            _canSetAgainUI = false;
            if (_watchVideoContinue)
            {
                _failCount++;
            }
            else
            {
                Singleton<UI_ShowAd>.Instance.ShowInterval(true, 25);
                _failCount += 2;
            }
            if (_failCount == 1)
            {
                _isStart = false;
                WatchVideoContinue.Instance.SetContinueUI(_index);
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () =>
                {
                    DodgeManager.Instance.DesLevel();
                    _canSetAgainUI = true;
                });
            }
            else
            {
                // Decrements the local counter and also tells the player object, through
                // DodgeManager, to lose hit points.
                levelhp -= 1;
                DodgeManager.Instance.SetPlayerContinue().ReduceHp();
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () =>
                {
                    _canSetAgainUI = true;
                });
                if (levelhp <= 0)
                {
                    Time.timeScale = 1;
                    _pauseBtn[0].interactable = false;
                    _againUI.SetActive(true);
                    _isStart = false;
                    _againUI.transform.GetChild(2).transform.DOLocalMoveY(160, 0.5f);
                    // The game is frozen only after the panel has finished sliding in, for the
                    // same scaled-time reason as the pause panel.
                    _againbtn.transform.DOLocalMoveY(-85, 0.5f).SetEase(Ease.Linear).onComplete = () =>
                    {
                        Time.timeScale = 0;
                    };
                }

            }
        }
        
    }
    /// <summary>
    /// Sets the number of hits the retry path tolerates.
    /// </summary>
    public void SetHp()
    {
        levelhp = 2;
    }
    public void SetnextUI()
    {
        // When video continue is not allowed, an interstitial ad is requested before the win panel
        // opens.
        if(_watchVideoContinue)
        { }
        else
        {
            Singleton<UI_ShowAd>.Instance.ShowInterval(true, 25);
        }
        Debug.Log("胜利");
        _nextUI.SetActive(true);
        _nextUI.transform.GetChild(2).DOLocalMoveY(150, 0.5f);
        _nextbtn.transform.DOLocalMoveY(-120, 0.5f).SetEase(Ease.Linear);
    }
    /// <summary>
    /// 重新开始这一局
    /// </summary>
    /// <param name="time">倒数的时间</param>
    void SetTime(int time)
    {
        // Hides the timer, stops the countdown, removes the level and shows the level selection
        // again. The round then waits for another PlayVSDB.
        _timeUI.transform.parent.gameObject.SetActive(false);
        _isStart = false;
        _time = time;
        DodgeManager.Instance.ClearLevel();
        _levelbtns[_index].transform.parent.gameObject.SetActive(true);
    }
    /// <summary>
    /// 播放战斗动画
    /// </summary>
    /// <param name="index">角色的下标</param>
    /// <param name="time">倒数的时间</param>
    void PlayVSDB(int index,int time,int dgindex)
    {
        _failCount = 0;
        Singleton<AudioManager>.Instance.PlayEffect("openChest", false);
        _dgindex = dgindex;
        _time = time;
        _vsDB.gameObject.SetActive(true);
        // This uses _index before the switch below updates it, so it hides the container of the
        // previously played level's button.
        _levelbtns[_index].transform.parent.gameObject.SetActive(false);
        // Each case registers OnStart for the animation's "complete" event. An index outside 1, 2,
        // 3, 7 and 8 plays nothing, so no round starts.
        switch (index)
        {
            case 1:
                _vsDB.animation.Play("NinjiaVsCatRobot", 1);
                _index = 0;
                _vsDB.AddDBEventListener("complete", OnStart);
                break;
            case 2:
                _vsDB.animation.Play("NinJiaVsBomb", 1);
                _index = 1;
                _vsDB.AddDBEventListener("complete", OnStart);
                break;
            case 3:
                _vsDB.animation.Play("NinjiaVsTarget", 1);
                _index = 2;
                _vsDB.AddDBEventListener("complete", OnStart);
                break;
            case 7:
                _vsDB.animation.Play("NinjiaVsCatRobot", 1);
                _index = 3;
                _vsDB.AddDBEventListener("complete", OnStart);
                break;
            case 8:
                _vsDB.animation.Play("NinJiaVsBomb", 1);
                // Index 8 makes DodgeManager build the second level prefab with species 2.
                _index = 8;
                _vsDB.AddDBEventListener("complete", OnStart);
                break;
            default:
                break;
        }
    }
    void OnStart(string type, EventObject eventObject)
    {
        // The listener is removed first, so the next PlayVSDB registers a single handler and
        // OnStart does not fire twice.
        _vsDB.RemoveDBEventListener("complete", OnStart);
        DodgeManager.Instance.CreateLevels(_index);
        _vsDB.gameObject.SetActive(false);
        _tipsDB.gameObject.SetActive(true);
        _tipsDB.animation.Play("ReadyGo2", 1);
        _tipsDB.AddDBEventListener("complete",OnStartTime);
    }
    void OnStartTime(string type, EventObject eventObject)
    {
        Singleton<AudioManager>.Instance.PlayEffect("ready", false);
        // A short zoom from 4.5 back to 5 gives a punch effect at "go".
        Camera.main.DOOrthoSize(4.5f,0.1f).onComplete = ()=> {
            Camera.main.DOOrthoSize(5, 0.1f);
        };
        _tipsDB.gameObject.SetActive(false);
        _timeUI.transform.parent.gameObject.SetActive(true);
        _isStart = true;
        DodgeManager.Instance.MoveDoor();
        _pauseBtn[0].transform.DOLocalMoveX(-483, 0.5f);
    }
    void Update()
    {
        // When timeScale is 0, deltaTime is 0, so the countdown holds while paused.
        if (Time.deltaTime != 0 && _isStart)
        {
            _time -= Time.deltaTime;
            // "F" formats with two decimals, for example 9.53.
            _timeUI.text = string.Format("{0:F}", _time);
            if (_time<=0)
            {
                DodgeManager.Instance.VictoryManager();
                _isStart = false;
                _timeUI.text = "0.0";
                Debug.Log("时间到了");
                _pauseBtn[0].interactable = false;
                // Slots 0, 1 and 2 write the first unlock value unless the key already holds the
                // higher one, so progress never goes backwards. Slots 3, 4 and 5 write the higher
                // value, which LevelPrefs reads as unlocking the third row.
                switch (_dgindex)
                {
                    case 0:
                        if(PlayerPrefs.GetInt("DodgeGameindex") != 2)
                        {
                            PlayerPrefs.SetInt("DodgeGameindex", 1);
                        }
                        break;
                    case 3:
                        PlayerPrefs.SetInt("DodgeGameindex", 2);
                        break;
                    case 1:
                        if (PlayerPrefs.GetInt("DodgeGameindex1") != 7)
                        {
                            PlayerPrefs.SetInt("DodgeGameindex1", 4);
                        }
                        break;
                    case 4:
                        PlayerPrefs.SetInt("DodgeGameindex1", 7);
                        break;
                    case 2:
                        if (PlayerPrefs.GetInt("DodgeGameindex2") != 8)
                        {
                            PlayerPrefs.SetInt("DodgeGameindex2", 5);
                        }
                        break;
                    case 5:
                        PlayerPrefs.SetInt("DodgeGameindex2",8);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
