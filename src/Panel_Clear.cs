/*
 * Level-clear panel of the IQ levels. UICommon.WinTheGame activates it and calls ShowNew in the
 * same frame, so there is no Start that would reset the texts. Next goes to the level UICommon has
 * just unlocked, or back to the level select after the last one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Clear : MonoBehaviour
{
    public Text TextScore;
    public Text TextTime;
    public Text TextCoins;
    public Image[] Stars;
    public Sprite GoldSprite;
    public Sprite SilverSprite;

    public void ShowNew(int score, float timeLeft, int coins, int stars)
    {
        TextScore.text = score.ToString();
        TextTime.text = string.Format("{00:00}", (int)timeLeft / 60) + ":" + string.Format("{00:00}", (int)timeLeft % 60);
        TextCoins.text = string.Format("{0:n0}", coins);

        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].sprite = i < stars ? GoldSprite : SilverSprite;
        }
    }

    public void Next()
    {
        if (GameData2.GetIQIndex() <= GameData2.ListIQ.Count)
        {
            GUIAnimSystem.Instance.LoadLevel(GameData2.ListIQ[GameData2.GetIQIndex() - 1].SceneName, 1.5f);
        }
        else
        {
            GUIAnimSystem.Instance.LoadLevel("IQTest Level Select", 1.5f);
        }
    }

    public void LevelSelect()
    {
        GUIAnimSystem.Instance.LoadLevel("IQTest Level Select", 1.5f);
    }
}
