// Stand-in for the ad SDK wrapper (UI_ShowAd): there is no ad network on this device, so a load request is answered at once and an interval ad is only counted. Compiled into the Game assembly, since it derives from the game's Singleton<UI_ShowAd>.
using UnityEngine;

public class UI_ShowAd : Singleton<UI_ShowAd>
{
    // How many times ShowInterval was called.
    public int ShowIntervalCount;

    void Awake()
    {
        if (Singleton<UI_ShowAd>.Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        NotificationCenter.DefaultCenter().AddObserver(this, "AdmobInterstitial_Load");
    }

    // No ad to load: the loading screen may go on at once.
    void AdmobInterstitial_Load()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "UI_Loading_LoadFinish");
    }

    public void ShowInterval(bool show, float seconds)
    {
        ShowIntervalCount++;
    }
}
