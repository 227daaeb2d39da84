/*
 * On start, picks a landscape or portrait reference resolution, then shows the rating panel with a
 * sound. Like calls the Android activity's RateMe and destroys the canvas; DontLike only destroys
 * it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RateUsCanvas : MonoBehaviour {
    [SerializeField]
    GameObject _goMask;
    [SerializeField]
    GameObject _goRateUsPannel;
    [SerializeField]
    AudioClip soundName;
    AndroidJavaObject ajc;


    // Use this for initialization
    void Start () {

        //处理横竖屏
        if (Screen.orientation == ScreenOrientation.LandscapeLeft
            || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            // Width and height swap between orientations so the CanvasScaler scales against a
            // layout of the matching aspect.
            GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
        }
        else
        {
            GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        }

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
        Show();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    //显示评价界面
    public void Show()
    {
        SoundManager.instance.PlayChannel2(soundName);
        _goRateUsPannel.SetActive(true);
        _goMask.SetActive(true);
        Debug.LogWarning("RateUsCanvas-》Show");
    }

    //好评的方法
    public void Like()
    {
		// ajc comes from Start, so this call relies on Start having run.
		ajc.Call ("RateMe");
        Destroy(gameObject);
    }

    //拒绝好评的方法
    public void DontLike()
    {
        Destroy(gameObject);
    }
}
