/*
 * Offers a rewarded video to continue a lost round in whichever mini-games the DodgeGame, ShotGame
 * and HarvestingFruit flags select. SetContinueUI shows the offer and starts a pulsing button
 * loop, and the watch button asks the Android activity to show an ad. AfterVideoBasketBall counts
 * down 3-2-1 and resumes the game, while FailVideoBasketBall, ShowLoadFail and VideoLoadFail
 * handle the other outcomes. Each flag is checked on its own, so setting more than one notifies
 * several games.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WatchVideoContinue : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance, giving other code one reference to this object.
    /// </summary>
    public static WatchVideoContinue Instance;
    public bool DodgeGame;
    public bool ShotGame;
    public bool HarvestingFruit;
    [SerializeField] private GameObject _continueUI;
    /// <summary>
    /// Index 0 watches the ad and index 1 declines; index 2 is only shown and hidden by the
    /// SetContinue animation.
    /// </summary>
    [SerializeField] private Button[] _continuebtn;
    int _continue;
    [SerializeField] private Text _time;
    AndroidJavaObject ajc;

    [SerializeField] private GameObject _showloadfailUI;
    [SerializeField] private Button _showloadfailbtn;

    /// <summary>
    /// Level index passed to SetContinueUI and handed to DodgeManager.CreateLevels when play
    /// resumes.
    /// </summary>
    private int _dgindex;
    private void Awake()
    {
        Instance = this;
    }
    public void ShowLoadFail()
    {
        _showloadfailUI.SetActive(true);
        _continueUI.SetActive(false);
    }
    public void VideoLoadFail()
    {
        Debug.Log("加载失败停掉激励视频");
        if (DodgeGame)
        {
            GameObject canvas = GameObject.Find("Canvas");
            canvas.GetComponent<DodgeGameUI>()._watchVideoContinue = false;
        }
        if (ShotGame)
        {
            ShotGameManager.Instance._watchVideoContinue = false;
        }
        if (HarvestingFruit)
        {
            GameObject canvas = GameObject.Find("Canvas");
            canvas.GetComponent<HarvestingFruitUI>()._watchVideoContinue = false;
        }

    }
    public void WatchVideoBasketBall()
    {

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        ajc.Call("ShowVideoAD");
        Debug.Log("看广告继续");

    }
    public void AfterVideoBasketBall()
    {

        // Time scale is restored first because DOTween tweens follow it by default, so at a time
        // scale of zero the countdown would not advance.
        Time.timeScale = 1;
        _continueUI.SetActive(false);
        _time.gameObject.SetActive(true);
        _time.text = "3";
        // Each digit fades out while growing to double size over 1 s, then snaps back to full
        // alpha and normal size over 0.1 s for the next digit. Play resumes after about 1 + 0.1 +
        // 1 + 0.1 + 1 = 3.2 s.
        _time.DOFade(0, 1);
        _time.transform.DOScale(2, 1).onComplete = () =>
        {
            _time.text = "2";
            _time.DOFade(1, 0.1f);
            _time.transform.DOScale(1, 0.1f).onComplete = () =>
            {
                _time.DOFade(0, 1);
                _time.transform.DOScale(2, 1).onComplete = () =>
                {
                    _time.text = "1";
                    _time.DOFade(1, 0.1f);
                    _time.transform.DOScale(1, 0.1f).onComplete = () =>
                    {
                        _time.DOFade(0, 1);
                        _time.transform.DOScale(2, 1).onComplete = () =>
                        {
                            // Resume work runs only at the end of the countdown, once for every
                            // flagged game.
                            _time.gameObject.SetActive(false);
                            if (DodgeGame)
                            {
                                GameObject canvas = GameObject.Find("Canvas");
                                canvas.GetComponent<DodgeGameUI>().SetStart(true);
                                canvas.GetComponent<DodgeGameUI>().SetHp();
                                DodgeManager.Instance.CreateLevels(_dgindex);
                                DodgeManager.Instance.SetPlayerContinue();
                            }
                            if (ShotGame)
                            {
                                NormalProgress.Instance.SetProgress();
                            }
                            if (HarvestingFruit)
                            {
                                HarvestingFruitManager.Instance.SetTime(true);
                                HarvestingFruitManager.Instance.WatchVideoAddArrow();
                                HarvestingFruitManager.Instance.SetTime();
                            }
                        };
                    };
                };
            };
        };
    }
    public void FailVideoBasketBall()
    {
        // Declining, failing and the load-fail button all restore time and open the retry UI. They
        // differ only in which panel they hide.
        Time.timeScale = 1;
        _continueUI.SetActive(false);
        if (DodgeGame)
        {
            GameObject canvas = GameObject.Find("Canvas");
            canvas.GetComponent<DodgeGameUI>().SetAgainUI();
        }
        if (ShotGame)
        {
            ShotGameManager.Instance.SetAgainBtn(true);
        }
        if (HarvestingFruit)
        {
            HarvestingFruitManager.Instance.SetAgainUI();
        }
    }
    // Use this for initialization
    void Start()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Asks the activity to prepare ads once at start; WatchVideoBasketBall fetches the
        // activity again.
        ajc.Call("InitVideoAds");
        _continuebtn[0].onClick.AddListener(() =>
        {
            WatchVideoBasketBall();
        });
        _continuebtn[1].onClick.AddListener(() =>
        {
            Debug.Log("看广告 按否");
            Time.timeScale = 1;
            _continueUI.SetActive(false);
            if (DodgeGame)
            {
                GameObject canvas = GameObject.Find("Canvas");
                canvas.GetComponent<DodgeGameUI>().SetAgainUI();
            }
            if (ShotGame)
            {
                ShotGameManager.Instance.SetAgainBtn(true);
            }
            if (HarvestingFruit)
            {
                HarvestingFruitManager.Instance.SetAgainUI();
            }
        });
        _showloadfailbtn.onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            _showloadfailUI.SetActive(false);
            if (DodgeGame)
            {
                GameObject canvas = GameObject.Find("Canvas");
                canvas.GetComponent<DodgeGameUI>().SetAgainUI();
            }
            if (ShotGame)
            {
                ShotGameManager.Instance.SetAgainBtn(true);
            }
            if (HarvestingFruit)
            {
                HarvestingFruitManager.Instance.SetAgainUI();
            }
        });

    }
    public void SetContinueUI(int dgindex)
    {
        _dgindex = dgindex;
        _continueUI.SetActive(true);
        // The dialog's first child fades in and slides to y 0. Only when that move ends do the two
        // buttons fade in and the pulse loop start.
        _continueUI.transform.GetChild(0).GetComponent<Image>().DOFade(1, 0.5f);
        _continueUI.transform.GetChild(0).DOLocalMoveY(0, 0.5f).onComplete = () =>
       {
           _continuebtn[0].GetComponent<Image>().DOFade(1, 0.5f);
           _continuebtn[1].GetComponent<Image>().DOFade(1, 0.5f);
           SetContinue();
       };
    }
    void SetContinue()
    {
        // Each cycle rotates to -20 and scales to 1.2 together over 0.3 s, showing button 2 when
        // the rotation ends. It then scales back to 1 over 0.3 s and hides button 2. Finally it
        // rotates to +20 over 0.3 s and calls itself, so each cycle lasts 0.9 s and repeats while
        // the tweens keep running.
        _continuebtn[0].transform.DOLocalRotate(new Vector3(0, 0, -20), 0.3f).onComplete = () =>
        {
            _continuebtn[2].gameObject.SetActive(true);
        };
        _continuebtn[0].transform.DOScale(1.2f, 0.3f).onComplete = () =>
        {
            _continuebtn[0].transform.DOScale(1, 0.3f).onComplete = () =>
            {
                _continuebtn[0].transform.DOLocalRotate(new Vector3(0, 0, 20), 0.3f).onComplete = () =>
                {
                    SetContinue();
                };
                _continuebtn[2].gameObject.SetActive(false);
            };
        };


    }

}
