/*
 * Lets the player drag a fruit cup with the mouse and drop it on the blender. Enter and Leave
 * notifications tell it whether the cup overlaps the target. On release it either snaps back to
 * its start or, if overlapping, jumps to destPos and plays Rotate. AfterRotate then releases the
 * fruit pieces to 2D physics inside the blender, requests water and removes the cup.
 */
using UnityEngine;
using DG.Tweening;

public class CupFruit : MonoBehaviour
{
    public string BlenderName = "BlenderAllInOne";
    public Vector3 destPos;
    public GameObject FruitPieces;
    public AudioClip ClipDoDoDo;
    public AudioClip ClipPourIntoBlender;
    public GameObject FruitPiece;
    private GameObject blenderPour;

    private float zIndexReleased;
    private float zIndexClicked = -8f;
    private Vector3 originalPos;
    private Vector3 lastMousePosition = Vector3.zero;
    private Vector3 originalPosition = Vector3.zero;
    private bool isMouseDown = false;
    private bool isCollided = false;
    private string whowasclicked;

    private bool IsTrigger = false;

    // Use this for initialization
    void Start()
    {
        originalPos = this.gameObject.transform.position;
        zIndexReleased = originalPos.z;
        originalPosition = originalPos;
        blenderPour = GameObject.Find(BlenderName);

        NotificationCenter.DefaultCenter().AddObserver(this, "Enter");
        NotificationCenter.DefaultCenter().AddObserver(this, "Leave");

        SoundManager.instance.PlayLongEffect(ClipPourIntoBlender);
    }
    void Enter()
    {
        isCollided = true;
    }
    void Leave()
    {
        isCollided = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                if (hit.collider.tag.Contains("Ingrediant"))
                {

                    isMouseDown = true;
                    whowasclicked = hit.collider.name;
                }
            }
        }
        // Every object with this script runs the raycast itself, so all of them record the clicked
        // name. Only the one whose GameObject name matches goes on, and none does before the first
        // click, while the name is still null.
        if (whowasclicked != this.gameObject.name)
        {
            return;
        }


        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;

            lastMousePosition = Vector3.zero;
        }

        if (isMouseDown)
        {
            // Zero marks the first frame of a drag, which only records the cursor. Later frames
            // move the object by the cursor's world delta and pin z to -8; for example, a cursor
            // moving from (1,2) to (1.5,2) moves a cup at (3,0) to (3.5,0).
            if (lastMousePosition != Vector3.zero)
            {

                Vector3 changedCoord = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
                Vector3 destCoord = GameObject.Find(whowasclicked).transform.position + changedCoord;
                GameObject.Find(whowasclicked).transform.position = new Vector3(destCoord.x, destCoord.y, zIndexClicked);

            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        else
        {   
            if (!isCollided) {

                if (this.transform.position != originalPosition)
                {
                    this.transform.position = originalPosition;
                }

            }
            else if (!IsTrigger) {

                print("碰到了");
                this.gameObject.transform.position = destPos;
                this.gameObject.GetComponent<Animator>().SetTrigger("Rotate");
                IsTrigger = true;
            }
        }
    }
    /// <summary>
    /// Swaps the cup's and the blender's solid colliders for edge colliders and makes every
    /// Rigidbody2D under FruitPieces Dynamic with its polygon collider on. It then posts
    /// JuicePourManager_CreateWater and destroys the cup 0.3 s later.
    /// </summary>
    public void AfterRotate()

    {
        SoundManager.instance.PlaySingle(ClipDoDoDo);
        this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        this.gameObject.GetComponent<EdgeCollider2D>().enabled = true;

        blenderPour.GetComponent<PolygonCollider2D>().enabled = false;
        blenderPour.GetComponent<EdgeCollider2D>().enabled = true;

        Rigidbody2D[] allRigibdbodys = FruitPieces.GetComponentsInChildren<Rigidbody2D>();
        foreach (Rigidbody2D rigidb in allRigibdbodys)
        {
            rigidb.transform.GetComponent<PolygonCollider2D>().enabled = true;

            rigidb.bodyType = RigidbodyType2D.Dynamic;

        }

        FruitPiece.transform.parent = blenderPour.transform;

        NotificationCenter.DefaultCenter().PostNotification(this, "JuicePourManager_CreateWater");
        Destroy(this.gameObject, 0.3f);
    }
    
}
