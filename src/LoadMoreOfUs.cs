/*
 * Counts elapsed game time in one scene-persistent instance and, once each threshold passes,
 * instantiates a prefab from Resources/Prefabs only once. The recommendation and rating canvases
 * also wait until the time scale is zero or a "LoadMoreOfUs_Open" message has arrived. The finger
 * hint waits only until the active scene is mainSceneName. The open and close messages, which
 * UINotifier sends from OnEnable and OnDisable, only toggle isRightTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 自动加载推荐Or评论模块
/// 计时器在小game中，和时间缩放挂钩，如果时间缩放为0，或处于小game，则自动弹出推荐组件。
/// 在正式项目中，我们要在小game的父物体加上挂载一个本脚本的空节点。
/// 我们要重写小game的开始和结束游戏方法，添加对应事件方法的发送。
/// 我们要在小game的暂停游戏方法中，事件方法的发送。
/// </summary>
public class LoadMoreOfUs : Singleton<LoadMoreOfUs>
{
    [Tooltip("推荐的Canvas")]
    public string strNameOfRecPrefabs = "自动弹出游戏推荐Canvas";
    [Tooltip("弹出推荐组件的秒数")]
    public float recTimer = 180f;
    [Tooltip("评分的Canvas")]
    public string strNameOfRatePrefabs = "自动弹出评分Canvas";
    [Tooltip("弹出评分组件的秒数")]
    public float rateTimer = 360f;
    [Tooltip("主场景入口")]
    public string mainSceneName = "寿司场景入口";
    [Tooltip("miniGame的手指组件")]
    public string strNameOfMiniPrefabs = "自动弹出小游戏点击提示Canvas";
    [Tooltip("弹出小游戏组件的秒数")]
    public float miniTimer = 240f;

    private float _time = 0;//已经过时间的时间，
    private bool isRecShowed = false;//为了显示推荐组件只使用一次
    private bool isRateShowed = false;//为了显示评分组件只使用一次
    private bool isClickMeInvoked = false;//false：为了显示小游戏的提示，只使用一次
    /// <summary>
    /// Starts false and changes only through the open and close message handlers.
    /// </summary>
    private bool isRightTime;//表示AutoClickMe外侧启动的时候，可以调出

    void Awake()
    {
        MessageCenter.AddMsgListener("LoadMoreOfUs_Open", LoadMoreOfUs_Open);
        MessageCenter.AddMsgListener("LoadMoreOfUs_Close", LoadMoreOfUs_Close);

        // A second copy brought in by a scene load destroys itself, so only the first survives
        // across scenes; its OnDestroy still removes the listeners it just added.
        if (Singleton<LoadMoreOfUs>.Instance.gameObject != gameObject)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("LoadMoreOfUs_Open", LoadMoreOfUs_Open);
        MessageCenter.RemoveMsgListener("LoadMoreOfUs_Close", LoadMoreOfUs_Close);
    }

    private void LoadMoreOfUs_Open(MessageEntity entity)
    {
        isRightTime = true;
    }

    private void LoadMoreOfUs_Close(MessageEntity entity)
    {
        isRightTime = false;
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Time.deltaTime is scaled, so _time stops growing while timeScale is 0; a pause only
        // triggers popups whose threshold was already passed.
        _time += Time.deltaTime;

        //弹出热门推荐
        if (!isRecShowed && _time >= recTimer)
        {
            // Example: with recTimer 180, at 200 s the popup still waits until the game is paused
            // or an open message arrives, then shows on the next frame.
            if (Time.timeScale == 0 || isRightTime)
            {
                Instantiate((GameObject)Resources.Load("Prefabs/" + strNameOfRecPrefabs));
                isRecShowed = true;
            }
        }


        //弹出评价
        if (!isRateShowed && _time >= rateTimer)
        {
            if (Time.timeScale == 0 || isRightTime)
            {
                Instantiate((GameObject)Resources.Load("Prefabs/" + strNameOfRatePrefabs));
                isRateShowed = true;
            }
        }

        //弹小手
        if (!isClickMeInvoked && _time >= miniTimer)
        {
            // Unlike the other popups, this ignores time scale and isRightTime.
            if (SceneManager.GetActiveScene().name == mainSceneName)
            {
                Instantiate((GameObject)Resources.Load("Prefabs/" + strNameOfMiniPrefabs));
                isClickMeInvoked = true;
            }
        }
    }
}
