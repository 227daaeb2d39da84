/*
 * Shows a fruit's remaining time as a bar drawn by cropping a sprite's texture. curTime starts at
 * 40 of 40 and drains each frame while _timebool is set. CurTime removes 4 seconds, and AddTime
 * adds 13 and restores the fruit. Once curTime is 0.15 or less, the fruit's Fruitover runs once
 * and the manager shows the retry UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class HarvestingFruitNormalProgress : MonoBehaviour
{
    public static HarvestingFruitNormalProgress Instance;
    [SerializeField] private SpriteRenderer _fruit;
    [SerializeField] private SpriteRenderer _img;
    private Sprite _sp;
    private float destTime;
    private float curTime = 40;
    private float maxTime = 40;
    private bool _isTime = true;
    private bool _timebool = true;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {

        // Start draws a full bar (10 of 10) before Update redraws it from curTime.
        SetValue(10, 10);
    }

    public void CurTime()
    {
        curTime -= 4;
    }

    /// <summary>
    /// 增加时间
    /// </summary>
    public void AddTime()
    {
        _isTime = true;
        // curTime is not capped at maxTime here; SetValue clamps the bar width instead. Setting
        // _isTime re-arms the one-shot timeout.
        curTime += 13;

        _fruit.GetComponent<HarvestingFruitfruit>().AddTime();
    }
    public void SetTimeBool(bool b)
    {
        _timebool = b;
    }
    void Update()
    {
        if(Time.timeScale != 0)
        {
            if (_timebool)
            {
                if (curTime > 0.15f)
                {
                    curTime -= Time.deltaTime;
                    // destTime is never set, so this floors curTime at 0.
                    curTime = curTime < destTime ? destTime : curTime;
                    SetValue(curTime, maxTime);
                }
                else if (_isTime)
                {
                    _isTime = false;
                    Debug.Log("时间到");
                    if (_fruit != null)
                    {
                        _fruit.GetComponent<HarvestingFruitfruit>().Fruitover();
                    }
                    HarvestingFruitManager.Instance.SetAgainUI();
                }
            }

        }
    }

    private void SetValue(float curVal, float maxVal)
    {
        Texture2D texture = _img.sprite.texture;

        // The width is proportional to the remaining time. For example, 20 of 40 on a 256-wide
        // texture gives 128, then it is clamped to between 1 and the full width.
        float width = texture.width * (curVal / maxVal);
        float height = texture.height;
        width = width <= 0 ? 1 : width;
        width = width > texture.width ? texture.width : width;

        // The previous cropped sprite is destroyed on each call so per-frame sprites don't pile
        // up. The pivot (0, 0.5) keeps the bar's left edge fixed.
        if (_sp != null) Destroy(_sp);
        _sp = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0, 0.5f));

        _img.sprite = _sp;
    }
}
