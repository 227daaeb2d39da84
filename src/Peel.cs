/*
 * Flicks a peel piece off with a swipe. A press records the start point, and the swipe vector
 * updates every frame. On release, the dominant axis of the swipe is compared with PeelDirection,
 * and a match pushes the Rigidbody2D that way with force proportional to swipe length. A "Leave"
 * notification whose data equals this object's name posts "PeelManager_AddCount" and destroys the
 * piece.
 */
using UnityEngine;

public class Peel : MonoBehaviour
{

    public string PeelDirection;

    /// <summary>
    /// Captures the start point only when leaving the idle state, so holding the button does not
    /// reset it.
    /// </summary>
    private int fingerTouchState;
    private int FINGER_STATE_NULL = 0;
    private int FINGER_STATE_TOUCH = 1;
    private int FINGER_STATE_ADD = 2;

    private float fingerBeginX;
    private float fingerBeginY;

    private float fingerCurrentX;
    private float fingerCurrentY;

    private float fingerSegmentX;
    private float fingerSegmentY;

    // Use this for initialization
    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "Enter");
        NotificationCenter.DefaultCenter().AddObserver(this, "Leave");
    }

    void Enter(Notification noti)
    {

    }

    void Leave(Notification noti)
    {
        if ((string)noti.data == gameObject.name)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "PeelManager_AddCount");
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {



        // There is no hit test, so every Peel instance reacts to the same press and swipe.
        if (Input.GetKeyDown(KeyCode.Mouse0) && fingerTouchState == FINGER_STATE_NULL)
        {
            fingerTouchState = FINGER_STATE_TOUCH;

            fingerBeginX = Input.mousePosition.x;
            fingerBeginY = Input.mousePosition.y;
        }

        if (fingerTouchState == FINGER_STATE_TOUCH)
        {
            fingerCurrentX = Input.mousePosition.x;
            fingerCurrentY = Input.mousePosition.y;

            fingerSegmentX = fingerCurrentX - fingerBeginX;
            fingerSegmentY = fingerCurrentY - fingerBeginY;
        }

        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            // Measured in screen pixels. For example, a 200-pixel swipe gives a force of 200 × 0.1
            // = 20 along the direction.
            float distance = Mathf.Abs(Vector2.Distance(new Vector2(fingerCurrentX, fingerCurrentY), new Vector2(fingerBeginX, fingerBeginY)));
            bool isOK = sameDirection();
            if (isOK)
            {
                Debug.Log("执行了up");
                Vector3 dir = GetDirection(PeelDirection);
                gameObject.GetComponent<Rigidbody2D>().AddForce(dir * distance * 0.1f);
            }
            fingerTouchState = FINGER_STATE_NULL;
        }
    }

    bool sameDirection()
    {
        string tempDir = "";

        // Zeroes the smaller component, so a swipe of (30, -80) becomes vertical and reads as
        // "down". Ties count as vertical, and a zero-length swipe also reads as "down".
        if (Mathf.Abs(fingerSegmentX) > Mathf.Abs(fingerSegmentY))
        {
            fingerSegmentY = 0;
        }
        else
        {
            fingerSegmentX = 0;
        }

        if (fingerSegmentX == 0)//up or down
        {
            if (fingerSegmentY > 0)
            {
                tempDir = "up";
            }
            else
            {
                tempDir = "down";
            }
        }
        else if (fingerSegmentY == 0)//left or right
        {
            if (fingerSegmentX > 0)
            {
                tempDir = "right";
            }
            else
            {
                tempDir = "left";
            }
        }

        if (tempDir == PeelDirection)
            return true;

        return false;
    }

    /// <summary>
    /// Strings other than the four directions yield Vector3.zero, which applies no force.
    /// </summary>
    Vector3 GetDirection(string direction)
    {
        Vector3 dir = Vector3.zero;
        if (direction == "right")
        {
            dir = Vector3.right;
        }
        else if (direction == "left")
        {
            dir = Vector3.left;
        }
        else if (direction == "up")
        {
            dir = Vector3.up;
        }
        else if (direction == "down")
        {
            dir = Vector3.down;
        }

        return dir;
    }
}
