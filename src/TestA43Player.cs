/*
 * Draggable player piece. Update selects it by the name of the clicked collider and moves it while
 * the button is held. On release it glides into a "Finish" box whose bounds hold its centre and
 * whose AnswerType equals PlayerType, or back to its start. Landing shows its sprite in the box,
 * posts "TestA43GameManager_Finish" with that box, destroys every "Player" piece and disables
 * every answer hint, so a single drop decides the round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class TestA43Player : MonoBehaviour
{
    public int PlayerType;
    /// <summary>
    /// Start overwrites this with every object tagged "Finish", replacing any inspector values.
    /// </summary>
    public GameObject[] GoFinisihes;
    public bool isMouseDown = false;
    
    GameObject TargetBox;
    
    Vector3 lastMousePosition = Vector3.zero;
    Vector3 originalPosition = Vector3.zero;
    
    string  whowasclicked = "";
    bool dontTouchMe = false;
    
    // Use this for initialization
    void Start()
    {
        originalPosition = this.gameObject.transform.position;
        GoFinisihes = GameObject.FindGameObjectsWithTag("Finish");
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                isMouseDown = true;
                whowasclicked = hit.collider.name;
            }
        }
        
        // Every piece sees each click, and only the one named like the hit collider goes on.
        if (whowasclicked != gameObject.name) return;
        
        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;
            lastMousePosition = Vector3.zero;

            bool flagMoveBack = true;
            foreach (GameObject GoFinish in GoFinisihes)
            {
                BoxCollider2D box = GoFinish.GetComponent<BoxCollider2D>();
                Vector3 point = this.gameObject.transform.position;
                if (box.bounds.Contains(point))
                {
                    
                    // A box of another type is skipped rather than accepted, so the search moves
                    // on and the piece returns home if nothing fits. For example, a piece with
                    // PlayerType 2 over a box with AnswerType 1 glides back.
                    if (this.PlayerType != GoFinish.GetComponent<TestA43Answer>().AnswerType)
                    {
                        continue;
                    }
                    
                    flagMoveBack = false;
                    
                    TargetBox = GoFinish;
                    

                    
                    StartCoroutine(MoveToTarget(this.gameObject.transform.position, TargetBox.transform.position, 0.3f));
                    break;
                }
            }
            
            if (flagMoveBack)
            {
                TestA1OptionObject_MoveBack();
                
            }
        }
        
        if (isMouseDown)
        {
            if (lastMousePosition != Vector3.zero)
            {
                // The piece is set between the previous and current cursor by a factor of
                // deltaTime. With the cursor going from (0,0) to (1,0) at 0.02 s frames, it lands
                // at (0.02,0).
                Vector3 newWorldPosition = Vector3.Lerp(lastMousePosition, Camera.main.ScreenToWorldPoint(Input.mousePosition), Time.deltaTime);
                newWorldPosition = new Vector3(newWorldPosition.x, newWorldPosition.y, this.gameObject.transform.position.z);
                this.gameObject.transform.position = newWorldPosition;
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        
    }
    
    public void TestA1OptionObject_MoveBack()
    {
        StartCoroutine(MoveObject(this.gameObject.transform.position, originalPosition, 0.3f));
    }
    
    IEnumerator MoveObject(Vector3 startPos, Vector3 endPos, float time)
    {
        dontTouchMe = true;
        
        float dur = 0f;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            // Lerp clamps dur/time to 1, so the last frame lands exactly on endPos.
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            
            yield return null;
        }
        
        Debug.Log("移动结束" + gameObject.name);
        dontTouchMe = false;
        whowasclicked = string.Empty;
    }
    
    IEnumerator MoveToTarget(Vector3 startPos, Vector3 endPos, float time)
    {        
        dontTouchMe = true;
        
        float dur = 0f;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            
            yield return null;
        }
        
        Debug.Log("移动结束" + gameObject.name);
        dontTouchMe = false;
        whowasclicked = string.Empty;
        
        TargetBox.GetComponent<SpriteRenderer>().enabled = true;
        TargetBox.GetComponent<SpriteRenderer>().sprite = gameObject.GetComponent<SpriteRenderer>().sprite;

        // Disabling this component first stops this piece's Update before TestA43GameManager
        // judges TargetBox.
        this.enabled = false;
        NotificationCenter.DefaultCenter().PostNotification(this, "TestA43GameManager_Finish", TargetBox);

        // Destroy takes effect at the end of the frame, so this coroutine still finishes. The
        // hints are disabled next so that their Update stops reading the players they cached at
        // start.
        GameObject[] GoPlayers = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject Go in GoPlayers)
        {
            Destroy(Go);
        }
        
        foreach (GameObject GoFinish in GoFinisihes)
        {
            GoFinish.GetComponent<TestA43Answer>().enabled = false;
        }

    }

}
