/*
 * At start, brings three sound toggles in line with AudioManager's mute states. Show and Close
 * slide a given panel in and out behind a mask, and each toggle handler forwards to AudioManager
 * and plays a click.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class SpreadUI : MonoBehaviour {
    public Toggle togBGM, togEffect, togVoice;
    [SerializeField] private GameObject _goMask;
    // Use this for initialization
    void Start () {
        InitTog();
	}
    void InitTog() {
        // When a toggle's state equals the mute state, AudioManager's switch is called once and
        // the toggle is flipped, whose handler switches back. For example, isOn true with BGM
        // muted calls OnClickBGM and sets isOn to false.
        if (togBGM.isOn == Singleton<AudioManager>.Instance.IsMuteBGM()) {
            Singleton<AudioManager>.Instance.OnClickBGM();
            togBGM.isOn = !togBGM.isOn;
        }
        if (togEffect.isOn == Singleton<AudioManager>.Instance.IsMuteEffect()) {
            Singleton<AudioManager>.Instance.OnClickEffect();
            togEffect.isOn = !togEffect.isOn;
        }
        if (togVoice.isOn == Singleton<AudioManager>.Instance.IsMuteVoice()) {
            Singleton<AudioManager>.Instance.OnClickVoice();
            togVoice.isOn = !togVoice.isOn;
        }
    }
	// Update is called once per frame
	void Update () {
		
	}

    //显示UI
    public void Show(GameObject panel)
    {
        Singleton<AudioManager>.Instance.PlayEffect("Level1Button", false);
        panel.SetActive(true);   
        // OutBack overshoots slightly past y 0 before settling.
        panel.GetComponent<RectTransform>().DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack);  
        _goMask.SetActive(true);
    }

    //关闭UI
    public void Close(GameObject panel)
    {
        Singleton<AudioManager>.Instance.PlayEffect("Level2Button", false);     
        panel.GetComponent<RectTransform>().DOLocalMoveY(1300, 0.5f);
        // The callback is given 0.5, the slide-out's duration, and it is what deactivates the
        // panel and the mask.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
        {
            panel.SetActive(false);
            _goMask.SetActive(false);
        });
        
    }

    public void OnClickBGM() {
        Singleton<AudioManager>.Instance.OnClickBGM();
        Singleton<AudioManager>.Instance.PlayEffect("Level2Button", false);
    }

    public void OnClickEffect() {
        Singleton<AudioManager>.Instance.OnClickEffect();
        Singleton<AudioManager>.Instance.PlayEffect("Level2Button", false);
    }

    public void OnClickVoice() {
        Singleton<AudioManager>.Instance.OnClickVoice();
        Singleton<AudioManager>.Instance.PlayEffect("Level2Button", false);
    }

}
