/*
 * Launches the object upward at speed and posts MethodName once after the object falls below minY.
 * It reports trigger contacts with any collider whose name contains whoTouchMe as
 * SliceManager_Enter or SliceManager_Leave.
 */
using UnityEngine;
using DG.Tweening;

public class FoodSliced : MonoBehaviour
{
    public string MethodName = "SliceManager_FinishThisStage";
    public float speed = 14f;
    private Rigidbody2D rigidbody2D_;
    public float minY = -8.5f;
    private bool isExecuted = false;
    public string whoTouchMe;
    // Use this for initialization
    void Start()
    {
        rigidbody2D_ = this.gameObject.GetComponent<Rigidbody2D>();
        rigidbody2D_.velocity = Vector2.up * speed;



    }
    void FixedUpdate()
    {
    }
    // Update is called once per frame
    void Update()
    {
        if (isExecuted)
        {
            return;
        }
        // isExecuted stops the notification repeating every frame while the object stays below
        // minY, which is -8.5 by default.
        if (this.gameObject.transform.position.y < minY)
        {
            isExecuted = true;
            NotificationCenter.DefaultCenter().PostNotification(this, MethodName);
        }
    }
    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "FoodSliced_RereshWhoTouchMe");

    }

    void FoodSliced_RereshWhoTouchMe(Notification noti)
    {
        // Cast from the notification payload, so the sender must pass a string. This value must be
        // set before any trigger contact, because Contains needs a non-null argument.
        whoTouchMe = (string)noti.data;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name.Contains(whoTouchMe))
        {

            NotificationCenter.DefaultCenter().PostNotification(this, "SliceManager_Enter");

        }


    }
    void OnTriggerExit2D(Collider2D other)
    {

        if (other.gameObject.name.Contains(whoTouchMe))
        {

            NotificationCenter.DefaultCenter().PostNotification(this, "SliceManager_Leave");

        }

    }
}
