/*
 * Runs the shot clock for a basketball round. SetProgress fills the bar and starts the countdown,
 * Update drains it each frame, and ResetTexture crops the bar sprite to the fraction left. Once
 * the value falls to 0.15 or below, the ball is stopped, a dark mask fades in and time slows to
 * 0.4. This holds until the ball drops to y -4 or lower; then normal time returns and
 * ShotGameManager shows the again button. _iscurProgress keeps the time-up block from running
 * again until the next SetProgress, and _isAudio makes its sound play only once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NormalProgress : MonoBehaviour
{
    public static NormalProgress Instance;
    /// <summary>
    /// Multiplied with Speed. It stays 0 until SetSpeed is called, and until then the bar does not
    /// drain.
    /// </summary>
    private float _speed;                            // 血条减少的速度
    public float MaxProgress;                       // 设置血条的最大值
    [SerializeField] Image _img;                    // 血条
    [SerializeField] Image _mask;                   // 黑幕
    public float Speed = 5f;                        // 减少速度
    /// <summary>
    /// Starts below the 0.15 threshold, so nothing happens until SetProgress refills it.
    /// </summary>
    float _curProgress = 0.1f;                      // 当前进度   
    float _targetProgress;                          // 过渡的目标值
    bool _isStart;                                  // 是否开始计算回合进度
    /// <summary>
    /// False right after SetProgress and after a round ends. The first draining frame uses it to
    /// clear the mask and restore time.
    /// </summary>
    bool _iscurProgress=true;
    bool _isAudio = true;
    GameObject _basketball;
    Sprite _sprite;                                 // 上次裁出的贴图
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _basketball = GameObject.Find("篮球");
        Sprite newSprite = Sprite.Create(_img.sprite.texture, new Rect(0f, 0f, _img.sprite.texture.width, _img.sprite.texture.height), new Vector2(0.5f, 0.5f));

    }
    void Update()
    {
        #region 血条控制
        if (_isStart == true)
        {
            if (_curProgress > 0.15f)
            {
                // The drain per second is Speed * _speed. With Speed 5 and _speed 2, a MaxProgress
                // of 10 empties in about one second.
                _curProgress -= Time.deltaTime * Speed * _speed;
                ResetTexture();
                if (_iscurProgress == false)
                {
                    _isAudio = true;
                    ShotGameBasketball._isSentryball = false;
                    _iscurProgress = true;
                    Time.timeScale = 1;
                    _mask.gameObject.SetActive(false);
                    _mask.material.DOFade(0, 0.2f);
                }
            }
            else
            {
                // Pinning the value below the threshold keeps this branch running each frame until
                // the ball falls.
                _curProgress = 0.1f;
                if (_iscurProgress == true)
                {
                    _basketball.GetComponent<ShotGameBasketball>().SetIsBallStart(false);
                    ShotGameBasketball._isSentryball = true;
                    _mask.gameObject.SetActive(true);
                    _mask.material.DOFade(0.8f, 0.5f);
                    Time.timeScale = 0.4f;
                    if (_isAudio == true)
                    {
                        _isAudio = false;
                        Singleton<AudioManager>.Instance.PlayEffect("时间到", false);
                    }
                    // The round ends only once the ball is at y -4 or below. Setting
                    // _iscurProgress to false then skips this block until SetProgress.
                    if (_basketball.transform.position.y <= -4)
                    {
                        _isAudio = true;
                        _basketball.GetComponent<ShotGameBasketball>().SetBasketBoxCollider(false);
                        _basketball.GetComponent<ShotGameBasketball>().StopTexiao();
                        Time.timeScale = 1f;
                        _iscurProgress = false;
                        ShotGameManager.Instance.SetSuspendbtn(false);
                        ShotGameManager.Instance.SetAgainBtn(true);
                    }
                }

            }
        }
        #endregion
    }
    /// <summary>
    /// 重新设置贴图, 主要用于改变满值
    /// </summary>
    void ResetTexture()
    {
        Texture2D texture = _img.sprite.texture;
        float oWidth = texture.width;
        // Height scales with the fraction left: a 400-pixel texture at _curProgress 5 of
        // MaxProgress 10 gives 200.
        float oHeight = texture.height * _curProgress / MaxProgress;

        // 判断一下. 防止无法创建贴图
        oWidth = oWidth <= 0 ? 1 : oWidth;
        // Clamps the height to between 1 and the texture height so that Sprite.Create gets a rect
        // inside the texture.
        oHeight = oHeight <= 0 ? 1 : oHeight;


        oHeight = oHeight >= texture.height ? texture.height : oHeight;
        // 设置贴图
        if (_sprite != null) Destroy(_sprite);
        _sprite = Sprite.Create(texture, new Rect(0f, 0f, oWidth, oHeight), new Vector2(0.5f, 0.5f));
        _img.sprite = _sprite;
        // Resizes the Image to the cropped sprite, so the bar visibly shrinks.
        _img.SetNativeSize();
    }
    /// <summary>
    /// 设置速度
    /// </summary>
    /// <param name="speed"></param>
    public void SetSpeed(float speed)
    {
        _speed = speed;
    }
    public void Setballrb(bool b)
    {
        _mask.gameObject.SetActive(b);
        // Fades the mask material to full opacity; the round's time-up and restart steps fade it
        // to 0.8 and 0.
        _mask.material.DOFade(1, 0.1f);
    }
    /// <summary>
    /// 开始记时
    /// </summary>
    public void SetProgress()
    {
        _iscurProgress = false;
        _basketball.GetComponent<ShotGameBasketball>().SetIsBallStart(true);
        _basketball.GetComponent<ShotGameBasketball>().SetBasketBoxCollider(true);
        ShotGameManager.Instance.SetSuspendbtn(true);
        _targetProgress = MaxProgress;
        _curProgress = MaxProgress;
        _isStart = true;
    }
    /// <summary>
    /// 重置血条
    /// </summary>
    public void ResetProgress()
    {
        ResetTexture();
    }
}
