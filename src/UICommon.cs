/*
 * Runs the in-level HUD. Each frame it counts the level time down and updates the clock text and
 * slider. It also charges cooldown bars for two consumable items, an add-time potion and an answer
 * reveal, which are spent on click through GameData2. Start loads the item counts, the level's
 * time limit and the coins, and Update drives time and cooldowns until StopCountDown is set.
 * Running out of time shows two messages and returns to level select. Using the answer item, or
 * receiving the WinTheGame notification, scores the run, saves the stars, advances the level
 * index, adds a coin and opens the clear panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UICommon : MonoBehaviour
{
	public Panel_Clear PanelClear;
	public Slider TimeSlider;
    public Image AddTimeSlider;
    public Image AnswerSlider;

    public GameObject ParticleReady;

    public GameObject UI_TimeIsUp;
    public GameObject UI_KeepTrying;
    public GameObject UI_PanelPause;


    public Text TimeText;
    public Text CoinText;

    public Text ItemAddTimeText;
    public Text ItemAnswerText;

    public AudioClip ClipVoiceTimeUp;

    /// <summary>
    /// Set when the level is won or time runs out; while it is true, Update skips the clock, the
    /// cooldowns and the slider refreshes.
    /// </summary>
    private bool StopCountDown;

    [Tooltip("剩余时间")]
	private float TimeLeft;
	[Tooltip("最大时间")]
	private float TimeMax;


    /// <summary>
    /// Local copies of the saved item counts; a count of zero stops that item's cooldown from
    /// charging.
    /// </summary>
    private int ItemAddTimeCount;
    private int ItemAnswerCount;


    public float ItemAddTimeRequiredCoolDownTime = 3.0f;
    /// <summary>
    /// Seconds charged toward the add-time cooldown; the value is clamped at the required time, and
    /// the item can only be used once it gets there.
    /// </summary>
    private float ItemAddTimeCoolDownTime;

    public float ItemAnswerRequiredCoolDownTime = 15.0f;
    private float ItemAnswerCoolDownTime;


    /// <summary>
    /// Seconds added by one potion, and also the value TimeLeft is refilled to when time expires.
    /// </summary>
    public float MaxAddTimeSeconds = 60.0f;


    private bool ItemAddTimeInteractable;
    private bool ItemAnswerInteractable;

    /// <summary>
    /// Both flags are read only by GetScore.
    /// </summary>
    private bool HasUseAnswer;
    private bool HasUsePotion;

    private	void Start()
	{
        UICommon_InitItems();
        UICommon_InitTimeText();
		UICommon_InitCoinText();

		NotificationCenter.DefaultCenter().AddObserver(this, "WinTheGame");
	}



	private void Update()
	{
        if (StopCountDown)
        {
            return;
        }
        
        TimeLeft -= Time.deltaTime;
        if (TimeLeft <0)
        {
            // Start_CountDown sets StopCountDown before its first wait, so the clock stops from
            // the next frame on.
            StartCoroutine(Start_CountDown());
            // The refill means the clock drawn this frame shows MaxAddTimeSeconds, for example
            // 01:00 with the default 60, instead of a negative time.
            TimeLeft = MaxAddTimeSeconds;
        }


        // Splits the time into integer minutes and seconds: 125.7 becomes 2 and 5, shown as 02:05.
        TimeText.text = string.Format("{00:00}", (int)TimeLeft / 60) + ":" + string.Format("{00:00}", (int)TimeLeft % 60);
       
         


        // This fraction of the level's time limit can pass 1 after a potion adds time.
        TimeSlider.value = TimeLeft / TimeMax;




        if (ItemAddTimeCount > 0)
        {
            // Charges only while below the requirement. On reaching it, the value is clamped, the
            // item becomes usable and a full-fill particle plays once, because later frames no
            // longer enter this branch.
            if (ItemAddTimeCoolDownTime < ItemAddTimeRequiredCoolDownTime)
            {
                ItemAddTimeCoolDownTime += Time.deltaTime;
                if (ItemAddTimeCoolDownTime >= ItemAddTimeRequiredCoolDownTime)
                {
                    ItemAddTimeCoolDownTime = ItemAddTimeRequiredCoolDownTime;
                    ItemAddTimeInteractable = true;
                    UIPT_PRO_ParticleController.Instance.CreateParticle(AddTimeSlider.gameObject, UIPT_PRO_ParticleController.Instance.m_PrefabFullFIll);
                }
            }
        }
        else
        {
            if (ItemAddTimeInteractable)
            {
                ItemAddTimeInteractable = false;
            }
        }


        // A fill ratio from 0 to 1; for example, 1.5 of 3 seconds is half full.
        AddTimeSlider.fillAmount = ItemAddTimeCoolDownTime / ItemAddTimeRequiredCoolDownTime;




        if (ItemAnswerCount > 0)
        {
            if (ItemAnswerCoolDownTime < ItemAnswerRequiredCoolDownTime)
            {
                ItemAnswerCoolDownTime += Time.deltaTime;
                if (ItemAnswerCoolDownTime >= ItemAnswerRequiredCoolDownTime)
                {
                    ItemAnswerCoolDownTime = ItemAnswerRequiredCoolDownTime;
                    ItemAnswerInteractable = true;
                    UIPT_PRO_ParticleController.Instance.CreateParticle(AnswerSlider.gameObject, UIPT_PRO_ParticleController.Instance.m_PrefabFullFIll);
                }
            }
        }
        else
        {
            if (ItemAnswerInteractable)
            {
                ItemAnswerInteractable = false;
            }
        }
        AnswerSlider.fillAmount = ItemAnswerCoolDownTime / ItemAnswerRequiredCoolDownTime;
	}
    
	public void UICommon_AnswerSliderClick()
    {
        if (GameData2.GetAnswerNumber() >= 1)
        {
            // With the item in stock but the cooldown not full, the click only plays the disabled
            // sound and restarts the cooldown from zero.
            if (ItemAnswerCoolDownTime < ItemAnswerRequiredCoolDownTime)
            {
                UIPT_PRO_SoundController.Instance.Play_SoundDisable();
                ItemAnswerCoolDownTime = 0;
                return;
            }
            HasUseAnswer = true;
            UIPT_PRO_SoundController.Instance.Play_SoundClick();
            GameData2.SetAnswerNumber(GameData2.GetAnswerNumber() - 1);
            ItemAnswerCount = GameData2.GetAnswerNumber();
            ItemAnswerText.text = GameData2.GetAnswerNumber().ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, "GameManagerA11_LookAtAnswer");
            Debug.Log("公布答案");
            // Using the answer ends the level directly; HasUseAnswer makes GetScore return 60,
            // which gives one star.
            WinTheGame();
        }
        else
        {
            UIPT_PRO_SoundController.Instance.Play_SoundDisable();
        }
        // Reached after a successful use or an empty stock; both restart the cooldown and clear
        // the usable flag.
        ItemAnswerCoolDownTime = 0;
        AnswerSlider.fillAmount = ItemAnswerCoolDownTime / ItemAnswerRequiredCoolDownTime;
        ItemAnswerInteractable = false;

    }
    public void UICommon_AddTimeSliderClick()
    {
        if (GameData2.GetPotionNumber() >= 1)
        {
            if (ItemAddTimeCoolDownTime < ItemAddTimeRequiredCoolDownTime)
            {
                UIPT_PRO_SoundController.Instance.Play_SoundDisable();
                ItemAddTimeCoolDownTime = 0;
                return;
            }
            HasUsePotion = true;
            UIPT_PRO_SoundController.Instance.Play_SoundClick();
            GameData2.SetPotionNumber(GameData2.GetPotionNumber() - 1);
            ItemAddTimeCount = GameData2.GetPotionNumber();
            ItemAddTimeText.text = GameData2.GetPotionNumber().ToString();
            // Time is added on top of what is left, so TimeLeft may exceed TimeMax.
            TimeLeft += MaxAddTimeSeconds;
        }
        else
        {
            UIPT_PRO_SoundController.Instance.Play_SoundDisable();
        }
        ItemAddTimeCoolDownTime = 0;
        AddTimeSlider.fillAmount = ItemAddTimeCoolDownTime / ItemAddTimeRequiredCoolDownTime;
        ItemAddTimeInteractable = false;
    }
    public void UICommon_Pause()
    {
        // Freezes all deltaTime-driven timing, including the countdown and cooldowns here, until
        // timeScale is set back.
        Time.timeScale = 0;
        UI_PanelPause.SetActive(true);
        UI_PanelPause.GetComponentInChildren<Canvas>().enabled = true;
    }

    #region 物品
    private void UICommon_InitTimeText()
    {
        int iqIndex = GameData2.GetIQIndex();
        // Level data is loaded on demand if the list is missing or empty; iqIndex is 1-based, so
        // index 1 reads element 0.
        if (GameData2.ListIQ == null || GameData2.ListIQ.Count == 0)
        {
            HelperXML2.LoadXMLData();
        }
        TimeLeft= GameData2.ListIQ[iqIndex - 1].Time;
        TimeMax = TimeLeft;
        TimeText.text = string.Format("{00:00}", (int)TimeLeft/60) + ":" + string.Format("{00:00}", (int)TimeLeft % 60);


    }
    private void UICommon_InitCoinText()
    {
        // The n0 format groups thousands with no decimals, for example 12345 shown as 12,345 in a
        // culture that uses commas.
        CoinText.text = string.Format("{0:n0}", GameData2.GetCoins());
    }

    private void UICommon_InitItems()
    {
        ItemAddTimeCount = GameData2.GetPotionNumber();
        ItemAnswerCount = GameData2.GetAnswerNumber();
        ItemAddTimeText.text = ItemAddTimeCount.ToString();
        ItemAnswerText.text = ItemAnswerCount.ToString();
    }
    #endregion

    /// <summary>
    /// A run without the answer scores 70 scaled by the fraction of time left, plus 30 if no potion
    /// was used. For example, 20 of 40 seconds left with no potion gives 35 + 30 = 65. Time above
    /// TimeMax is clamped, so the score tops out at 100.
    /// </summary>
    public int GetScore()
    {
        if (HasUseAnswer)
        {
            return 60;
        }
        else
        {
            float TimeScore = 70.0f * (Mathf.Clamp(TimeLeft, 0.0f, TimeMax) / TimeMax);
            float NoPotionBonus = 30;
            if (HasUsePotion)
            {
                NoPotionBonus = 0;
            }
            return (int)(TimeScore + NoPotionBonus);
        }

    }
    //胜利后下一关再这里实现
    private void WinTheGame()
    {
        StopCountDown = true;
        PanelClear.gameObject.SetActive(true);
        //判断星级
        int starNum = 0;
        int  myScore =GetScore();
        // A score of 60 or less gives one star, 61 to 80 gives two, and above 80 gives three.
        if (myScore <= 60)
        {
            starNum = 1;
        }
        else if (myScore > 60 && myScore <= 80)
        {
            starNum = 2;
        }
        else if (myScore > 80)
        {
            starNum = 3;
        }
        else
        {
            starNum = 0;
        }
       //刷新关卡的星级

        HelperXML2.VCUpdate(GameData2.GetIQIndex(), starNum);
        // The stars are saved for the current level before the index moves on to the next one.
        GameData2.SetIQIndex(GameData2.GetIQIndex() + 1);
        GameData2.SetCoins(GameData2.GetCoins() + 1);
        // The panel receives the coin total after the one-coin reward has been added.
        PanelClear.ShowNew(myScore,TimeLeft, GameData2.GetCoins(), starNum);


    }

    #region  超时枚举相关
    /// <summary>
    /// Each message is shown for 2.5 seconds, then the level select scene is loaded after one more
    /// second; StopCountDown is cleared only after that load call.
    /// </summary>
    System.Collections.IEnumerator Start_CountDown()
    {
        StopCountDown = true;
        UI_TimeIsUp.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        UI_TimeIsUp.SetActive(false);
        UI_KeepTrying.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        UI_TimeIsUp.SetActive(false);
        UI_KeepTrying.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        GUIAnimSystem.Instance.LoadLevel("IQTest Level Select", 0);
        StopCountDown = false;
    }

    #endregion



}
