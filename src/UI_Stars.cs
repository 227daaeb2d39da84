/*
 * Stars over the steak decoration: while an ingredient is dragged, the closer it is to its target,
 * the more of the five stars are gold. The child Canvas shows them and hides on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Stars : MonoBehaviour
{
    public Image[] Stars;
    public Sprite GoldSprite;
    public Sprite SilverSprite;

    private Canvas canvas;

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "UI_Stars_UpdateStar");
        NotificationCenter.DefaultCenter().AddObserver(this, "UI_Stars_HideCanvas");
    }

    // data: the number of gold stars, 1..5.
    void UI_Stars_UpdateStar(Notification noti)
    {
        int starNumber = (int)noti.data;
        GetCanvas().enabled = true;
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].sprite = i < starNumber ? GoldSprite : SilverSprite;
        }
    }

    // Posted every frame while a released ingredient lies away from its target.
    void UI_Stars_HideCanvas()
    {
        Canvas starCanvas = GetCanvas();
        if (starCanvas.enabled)
        {
            starCanvas.enabled = false;
        }
    }

    private Canvas GetCanvas()
    {
        if (canvas == null)
        {
            canvas = this.gameObject.GetComponentInChildren<Canvas>();
        }
        return canvas;
    }
}
