/*
 * Handles "MoreOfUsCanvas_OpenApp" messages that carry a package name. The very first time on the
 * device, tracked in PlayerPrefs, it only shows a one-time tip object and gives it the package
 * name. Every later time it hides that object and calls RateUs on the Android activity with the
 * package name.
 */
using DG.Tweening;
using MyTools;
using UnityEngine;
using UnityEngine.UI;

public class MoreOfUsCanvas : MonoBehaviour
{
    [SerializeField]
    GameObject _goShowOnce;
    AndroidJavaObject ajc;

    void Awake()
    {
        MessageCenter.AddMsgListener("MoreOfUsCanvas_OpenApp", MoreOfUsCanvas_OpenApp);

    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("MoreOfUsCanvas_OpenApp", MoreOfUsCanvas_OpenApp);
    }

    // Use this for initialization
    void Start()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // ajc is set only here, so the message handler's Android call relies on Start having run.
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
        InitAnimation();
    }

    void MoreOfUsCanvas_OpenApp(MessageEntity msgEntity)
    {
        string packageName = (string)msgEntity.Value[0];
        // A missing key defaults to "YES", so a fresh install counts as the first time; ToUpper
        // lets "yes" match as well.
        if (PlayerPrefs.GetString("FirstOpenMore", "YES").ToUpper() == "YES")
        {
            //首次启动
            Debug.LogWarning("MoreOfUsCanvas_OpenApp首次展示");

            PlayerPrefs.SetString("FirstOpenMore", "NO");
            _goShowOnce.GetComponent<DownTipsForOnce>().packageName = packageName;
            _goShowOnce.SetActive(true);
            return;
        }

        Debug.LogWarning("MoreOfUsCanvas_OpenApp不是首次展示,正式跳转" + packageName);
        _goShowOnce.SetActive(false);
        ajc.Call("RateUs", "", packageName);
    }

    void InitAnimation()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
