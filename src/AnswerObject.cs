/*
 * Makes an answer tile toggle when clicked. Each left press raycasts at the cursor and records the
 * name of the collider hit. A release then flips Choosen only on the tile whose name matches,
 * shows or hides the GoRight sprite to match, and plays the click clip.
 */
using UnityEngine;

public class AnswerObject : MonoBehaviour {
    public bool IsAnswer;
    public bool Choosen;
    public GameObject GoRight;
    public AudioClip ClipClick;
    string whowasclicked;
    bool isMouseDown;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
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
        // Every tile raycasts on every press, so each instance compares the shared hit name with
        // its own. Tiles with the same name would all toggle together.
        if (whowasclicked != gameObject.name)
            return;

        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            Choosen = !Choosen;

            isMouseDown = false;

            GoRight.GetComponent<SpriteRenderer>().enabled = Choosen;

            SoundManager.instance.PlayChannel2(ClipClick);
        }
    }
}
