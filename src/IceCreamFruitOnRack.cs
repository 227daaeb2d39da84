/*
 * Gives ice-cream ingredients the same drag-and-drop behaviour. Cart_Enter and Cart_Exit
 * notifications from Cart track whether this item is inside the cart. Releasing it elsewhere
 * returns it to its start position. Releasing it in the cart moves it to DropPos as a spinning
 * dynamic body, plays clipDrop, posts PickupManager_FinishCollect with OrederID, parents it under
 * Cart and turns this component off.
 */
using UnityEngine;

public class IceCreamFruitOnRack : MonoBehaviour
{




    public AudioClip clipDrop;


    public GameObject Cart;
    /// <summary>
    /// Integer passed with PickupManager_FinishCollect; the manager stores it as the chosen
    /// flavour.
    /// </summary>
    public int OrederID;



    private bool isMouseDown;
    private bool isCollided;
    private string whowasclicked;

    private GameObject objectOnRack;

    private bool hasMoveToDropPoint;

    private Vector3 lastMousePosition = Vector3.zero;
    /// <summary>
    /// Set in Start to the scene position, the point the item snaps back to.
    /// </summary>
    private Vector3 originalPosition = Vector3.zero;



    // Start is called before the first frame update
    void Start()
    {
        originalPosition = transform.position;

        NotificationCenter.DefaultCenter().AddObserver(this, "Cart_Enter");
        NotificationCenter.DefaultCenter().AddObserver(this, "Cart_Exit");
    }

    void Cart_Enter(Notification noti)
    {
        objectOnRack = (GameObject)noti.data;
        // All items get each Cart_Enter, so the payload is compared with this object before
        // setting the flag.
        if (objectOnRack == gameObject) isCollided = true;


    }

    void Cart_Exit(Notification noti)
    {
        if ((GameObject)noti.data == gameObject) isCollided = false;
    }



    // Update is called once per frame
    void Update()
    {


        //点击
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

        // Items not matching the last clicked name skip the rest of Update.
        if (whowasclicked != gameObject.name)
        {
            return;
        }

        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;
            // Clearing the last position keeps the next drag from starting with a jump.
            lastMousePosition = Vector3.zero;
        }


        //拖拽
        if (isMouseDown == true)
        {

            // A zero last position marks the first drag frame, which only samples the pointer.
            // After that the item follows the pointer delta: a move from (0,0) to (0,0.3) raises
            // it 0.3.
            if (lastMousePosition != Vector3.zero)
            {
                Vector3 offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
                GameObject objectDown = GameObject.Find(whowasclicked);
                // Holding the item at z = -5 draws it over the rack while dragged.
                objectDown.transform.position = new Vector3(objectDown.transform.position.x, objectDown.transform.position.y, -5);
                objectDown.transform.position += offset;

            }

            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        }
        else if (!isCollided)
        {
            // Dropped outside the cart, it returns to its original spot.
            transform.position = originalPosition;
        }

        else
        {
            // The move to DropPos happens once; the z between -2.9 and -2.1 separates stacked
            // items.
            if (!hasMoveToDropPoint)
            {
                Vector3 target = GameObject.Find("DropPos").transform.position;

                gameObject.transform.position = new Vector3(target.x,target.y, Random.Range(-2.9f,-2.1f));
                hasMoveToDropPoint = true;

            }
         



            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            gameObject.GetComponent<Rigidbody2D>().AddTorque(80);

            gameObject.GetComponent<PolygonCollider2D>().isTrigger = false;



            SoundManager.instance.PlaySingle(clipDrop);



            NotificationCenter.DefaultCenter().PostNotification(this, "PickupManager_FinishCollect", OrederID);

            // With this component disabled, Update stops and the drop sequence runs only once.
            gameObject.GetComponent<IceCreamFruitOnRack>().enabled = false;

            gameObject.transform.parent = Cart.transform;



        }















    }
}
