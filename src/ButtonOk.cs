/*
 * Checks the player's selection when this button is released after a press on it. The check
 * compares every AnswerObject under AnswerBoard with its IsAnswer flag. A correct set plays a
 * random right-voice clip, posts ShowOneByOne_StartShow and WinTheGame, and triggers the board's
 * MoveToTwo animation. A wrong set plays a random wrong-voice clip and shakes the main camera.
 * Press detection works as in AnswerObject: the release counts only if the last press that hit a
 * collider hit this object.
 */
using DG.Tweening;
using UnityEngine;

public class ButtonOk : MonoBehaviour
{
    public GameObject AnswerBoard;
    public GameObject Board;
    string whowasclicked;
    bool isMouseDown;

    public AudioClip[] ClipRightVocice;

    public AudioClip[] ClipWrongVocice;

    public GameObject CameraMain;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit;
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                isMouseDown = true;
                whowasclicked = hit.collider.name;
            }
        }
        if (whowasclicked != gameObject.name)
            return;

        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            if (IsAnswerCorrect())
            {
                // Random.Range with int bounds excludes the upper one, so the index stays in
                // 0..Length-1. An empty or unset array skips the sound.
                if (ClipRightVocice != null && ClipRightVocice.Length > 0)
                {
                    SoundManager.instance.PlayChannel2(ClipRightVocice[Random.Range(0, ClipRightVocice.Length)]);
                }
                NotificationCenter.DefaultCenter().PostNotification(this, "ShowOneByOne_StartShow");
                Board.GetComponent<Animator>().SetTrigger("MoveToTwo");
                NotificationCenter.DefaultCenter().PostNotification(this, "WinTheGame");
                Debug.Log("回答正确");
            }
            else
            {
                if(ClipWrongVocice != null && ClipWrongVocice.Length > 0)
                {
                    SoundManager.instance.PlayChannel2(ClipWrongVocice[Random.Range(0, ClipWrongVocice.Length)]);
                }
                CameraMain.GetComponent<CameraShake>().ShakeCamera(0.1f, 0.2f);

                Debug.Log("回答错误");
            }

            isMouseDown = false;
        }
    }

    private bool IsAnswerCorrect()
    {
        // Starts true, so an AnswerBoard with no AnswerObject children counts as correct.
        // Otherwise every tile's Choosen must equal its IsAnswer, and the first mismatch in either
        // direction ends the loop.
        bool isAnswerCorrect = true;

        AnswerObject[] answers = AnswerBoard.GetComponentsInChildren<AnswerObject>();

        foreach (AnswerObject a in answers)
        {
            if (a.Choosen && !a.IsAnswer)
            {
                isAnswerCorrect = false;
                break;
            }

            if (!a.Choosen && a.IsAnswer)
            {
                isAnswerCorrect = false;
                break;
            }
        }

        return isAnswerCorrect;
    }
}
