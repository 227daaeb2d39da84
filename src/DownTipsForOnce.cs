/*
 * Shows a one-time tip that gets the current Android activity, plays a sound, and then, after four
 * seconds or on the first tap, hides itself and asks the activity to open the store page for
 * packageName.
 */
using UnityEngine;
using UnityEngine.UI;
public class DownTipsForOnce : MonoBehaviour
{
    private AndroidJavaObject ajc;
    [SerializeField]
    private AudioClip soundName;//需要播放的音效
    public string packageName;//跳转应用商店的地址

    [SerializeField]
    private Image _imageFinger;



    void Start()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  //获得Android当前类
        // ajc must be set before InActiveMe runs, because both the timer and a tap use it.
        ajc = unityPlayer.GetStatic <AndroidJavaObject>("currentActivity");
         Init();


    }
    void Init()
    {
        SoundManager.instance.PlayChannel2(soundName);

        Invoke("InActiveMe",4f);//延迟4s在隐藏自己
    }
    void InActiveMe()
    {
        gameObject.SetActive(false);

        Debug.LogWarning("真正跳转到应用市场:" + packageName);
        ajc.Call<string>("RateUs", new string[] { "", packageName });//到googleplay页面

    }

    // Update is called once per frame
    void Update()
    {
        // A tap or left click ends the tip before the timer does.
        if (Input.GetMouseButtonDown(0))
        {
            InActiveMe();
        }
    }
}
