/*
 * Counts the Text on this object from one number to another over Duration seconds of scaled time,
 * ending on exactly the target. Used for the basketball fail panel's score.
 */
using UnityEngine;
using UnityEngine.UI;

public class JumpingNumberTextComponent : MonoBehaviour
{
    public static JumpingNumberTextComponent Instance;

    public float Duration = 1f;

    private Text text;
    private int fromNumber;
    private int toNumber;
    private float timePassed;
    private bool isJumping;

    void Awake()
    {
        Instance = this;
        text = GetComponent<Text>();
    }

    public void Change(int from, int to)
    {
        fromNumber = from;
        toNumber = to;
        timePassed = 0;
        isJumping = true;
        ShowNumber();
    }

    void Update()
    {
        if (!isJumping)
        {
            return;
        }
        timePassed += Time.deltaTime;
        ShowNumber();
    }

    private void ShowNumber()
    {
        if (timePassed >= Duration)
        {
            isJumping = false;
            text.text = toNumber.ToString();
        }
        else
        {
            text.text = Mathf.RoundToInt(Mathf.Lerp(fromNumber, toNumber, timePassed / Duration)).ToString();
        }
    }
}
