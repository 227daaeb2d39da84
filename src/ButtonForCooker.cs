/*
 * A two-click button for the frying stage. The first click posts MeatBeforeFryInPan_StartFry and
 * switches onOroff to "On"; the second posts MeatBeforeFryInPan_EndFry and
 * DeepfryStageManager_Next, then destroys the button. After each click CanPressed is false, so
 * Update ignores input until a ButtonForCooker_ShowBlink notification shows the hand sprite and
 * re-enables it. Start hides the hand 1.5 seconds after the object starts.
 */
using UnityEngine;
using System.Collections;

public class ButtonForCooker : MonoBehaviour {
    public AudioClip ClipButton;
    public SpriteRenderer SRHand;
    public bool CanPressed = true;
    /// <summary>
    /// Holds "Off" or "On"; with any other value every click does nothing.
    /// </summary>
    public string onOroff = "Off";

	// Use this for initialization
	void Start () {
        StartCoroutine(Start_Hide());
    }

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ButtonForCooker_ShowBlink");
    }

    public void ButtonForCooker_ShowBlink()
    {
        SRHand.GetComponent<SpriteRenderer>().enabled = true;
        CanPressed = true;
    }

    IEnumerator Start_Hide()
    {
        yield return new WaitForSeconds(1.5f);
        SRHand.GetComponent<SpriteRenderer>().enabled = false;
    }

	// Update is called once per frame
	void Update () {
        if (!CanPressed)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (onOroff == "Off")
            {
                // A ray with zero direction only finds a collider at the cursor point. The hit is
                // matched to this button by GameObject name.
                RaycastHit2D hitinfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hitinfo.collider != null)
                {
                    if (hitinfo.collider.name == this.gameObject.name)
                    {
                        SoundManager.instance.PlaySingle(ClipButton);
                        NotificationCenter.DefaultCenter().PostNotification(this, "MeatBeforeFryInPan_StartFry");
                        CanPressed = false;
                        onOroff = "On";
                    }
                }
            }
            else if (onOroff == "On")
            {
                RaycastHit2D hitinfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hitinfo.collider != null)
                {
                    if (hitinfo.collider.name == this.gameObject.name)
                    {
                        SoundManager.instance.PlaySingle(ClipButton);
                        NotificationCenter.DefaultCenter().PostNotification(this, "MeatBeforeFryInPan_EndFry");
                        NotificationCenter.DefaultCenter().PostNotification(this, "DeepfryStageManager_Next");
                        CanPressed = false;
                        onOroff = "Off";
                        // The button is removed after the second click, so it can't start the fry
                        // again.
                        Destroy(this.gameObject);
                    }
                }
            }
        }
	}
}
