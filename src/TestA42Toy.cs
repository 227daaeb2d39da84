/*
 * Drag-and-drop toy that the player places on one of the boxes tagged "Finish". Update selects
 * this toy by the name of the clicked collider and moves it while the button is held. On release
 * it glides into the first box whose bounds contain its centre, or back to its start. After
 * landing, the box shows this toy's sprite and "TestA42GameManager_Right" is posted, carrying true
 * only when Number equals the box's TestA42ItemInShelf Number. The toy then destroys itself.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class TestA42Toy : MonoBehaviour
{
    /// <summary>
    /// A value of -1 marks a toy that fits no box, so it always reports false.
    /// </summary>
    public int Number;
    GameObject[] TargetBoxes;
    GameObject TargetBox;
    public GameObject PariticleRight;
    
    Vector3 lastMousePosition = Vector3.zero;
    Vector3 originalPosition = Vector3.zero;
    
    bool isMouseDown = false;
    bool isCollided = false;
    
    string  whowasclicked = "";
    bool dontTouchMe = false;
    
    // Use this for initialization
    void Start()
    {
        originalPosition = this.gameObject.transform.position;
        
        NotificationCenter.DefaultCenter().AddObserver(this, "Enter");
        NotificationCenter.DefaultCenter().AddObserver(this, "Exit");
        
        // The boxes are looked up once, so objects that gain this tag or become active later are
        // never drop targets.
        TargetBoxes = GameObject.FindGameObjectsWithTag("Finish");
    }
    
    void Enter(Notification noti)
    {
        GameObject GoSender = (GameObject)noti.data;
        isCollided = true;
    }

    void Exit(Notification noti)
    {
        GameObject GoSender = (GameObject)noti.data;
        isCollided = false;
    }

    // Update is called once per frame
    void Update()
    {
        if( Input.GetMouseButtonDown(0) )
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if(hit.collider != null)
            {
                isMouseDown = true;
                whowasclicked = hit.collider.name;
            }
        }
        
        // Each toy sees every click, and only the one whose name matches the hit collider
        // continues past this line.
        if(whowasclicked != gameObject.name) return;
        
        if(Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;
            lastMousePosition = Vector3.zero;

            // If Not Collided: Move Back to Original Position;
            // Else Move to the Target Box Position;
            
            bool flagMoveBack = true;
            // The first box in lookup order that contains the toy's centre wins, and break keeps
            // overlapping boxes from starting a second glide.
            for (int i = 0; i < TargetBoxes.Length; i++) 
            {
                BoxCollider2D box = TargetBoxes[i].GetComponent<BoxCollider2D>();
                Vector3 point = this.gameObject.transform.position;
                if (box.bounds.Contains(point))
                {
                    flagMoveBack = false;
                    
                    TargetBox = TargetBoxes[i];
                    
                    StartCoroutine(MoveToTarget(this.gameObject.transform.position, TargetBox.transform.position, 0.3f));
                    break;
                }
            }
            
            if(flagMoveBack)
            {
                TestA1OptionObject_MoveBack();
                
            }
        }
        
        if(isMouseDown)
        {
            if(lastMousePosition != Vector3.zero)
            {
                // The toy is placed between the previous and current cursor positions by a factor
                // of deltaTime, keeping its own z. With the cursor moving from (0,0) to (1,0) at
                // 0.02 s frames, it lands at (0.02,0).
                Vector3 newWorldPosition  = Vector3.Lerp( lastMousePosition, Camera.main.ScreenToWorldPoint(Input.mousePosition), Time.deltaTime );
                newWorldPosition          = new Vector3(newWorldPosition.x, newWorldPosition.y, this.gameObject.transform.position.z);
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
        // Vector3.Lerp clamps dur/time to 1, so the final frame lands on endPos even when dur
        // overshoots time.
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);
            
            yield return null;
        }
        
        Debug.Log("移动结束" + gameObject.name);
        dontTouchMe = false;
        // Clearing the name stops this toy from reacting until it is clicked again.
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
        
        // TargetBox needs a SpriteRenderer, because the box takes over the toy's image before the
        // toy is destroyed.
        TargetBox.GetComponent<SpriteRenderer>().enabled = true;
        TargetBox.GetComponent<SpriteRenderer>().sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
        
        // Example: a toy with Number 3 dropped on a box numbered 3 posts true, while the same toy
        // on a box numbered 5, or any toy with Number -1, posts false.
        if (Number == -1)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TestA42GameManager_Right", false);

        }
        else if (Number != TargetBox.GetComponent<TestA42ItemInShelf>().Number)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "TestA42GameManager_Right", false);
        }
         
        else
        {
            Debug.Log ("播放正确的粒子特效");
            NotificationCenter.DefaultCenter().PostNotification(this, "TestA42GameManager_Right", true);
            
        }
        
        Destroy(this.gameObject);
    }
}
