/*
 * Moves a fired arrow along a hand-computed arc and reacts to what it hits. Start turns Angle and
 * Power into a fixed launch velocity. FixedUpdate then adds a gravity term that grows with flight
 * time and tilts the arrow along its current direction. The collision and trigger handlers stop
 * the flight, spawn effects, call the manager, and schedule DesSelf to fade and remove the arrow.
 * SetAngleAndPower must run before Start; the bow calls it in the same frame it instantiates the
 * arrow.
 */
using UnityEngine;
using DG.Tweening;

public class HarvestingFruitArrow : MonoBehaviour
{
    [SerializeField]private float Power = 10;
    [SerializeField]private float Angle = 45;
    [SerializeField]private float Gravity = -10;

    [SerializeField] private bool IsOne;
    [SerializeField]private GameObject _texiao;
    [SerializeField] private ParticleSystem _texiao1;
    private Vector3 MoveSpeed;
    private float dTime;
    private Vector3 currentAngle;
    private Vector3 GritySpeed = Vector3.zero;
    private bool _isPower = true;
    void Start()
    {
        // The launch velocity is the right vector rotated by Angle degrees and scaled by Power.
        // For example, Angle 45 and Power 10 give about (7.07, 7.07, 0).
        MoveSpeed = Quaternion.Euler(new Vector3(0, 0, Angle)) * Vector3.right * Power;
        currentAngle = Vector3.zero;
    }
    public void SetAngleAndPower(float angle,float power)
    {
        Angle = angle;
        if(Mathf.Abs(Angle)>90)
        {
            // Beyond ±90 degrees the launch points leftward, so the sprite is mirrored to face its
            // travel direction.
            transform.localScale = new Vector3(-1,1,1);
        }
        Power = power;
    }

    /// <summary>
    /// 箭销毁
    /// </summary>
    private void DesSelf()
    {
        // DesSelf fades the first child sprite to 0.1 alpha over half a second and then destroys
        // the whole arrow. Each hit reaches it through Invoke after 1.5 seconds.
        transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0.1f,0.5f).onComplete=()=> 
        {
            Destroy(gameObject);
        };
    }

    void FixedUpdate()
    {
        // A time scale of zero freezes the flight while the game is paused.
        if (Time.timeScale != 0)
        {
            if (_isPower)
            {
                dTime += Time.fixedDeltaTime;
                // Gravity is applied as a velocity of Gravity times elapsed time, added to the
                // constant launch velocity. This gives a parabola without Rigidbody2D gravity.
                GritySpeed.y = Gravity * dTime;
                transform.position += (MoveSpeed + GritySpeed) * Time.fixedDeltaTime;
                // Atan of vy/vx only spans -90 to 90 degrees, so a leftward arrow depends on the
                // mirrored scale. For example, vx 7.07 and vy 7.07 - 10*0.5 = 2.07 give a tilt of
                // about 16 degrees.
                currentAngle.z = Mathf.Atan((MoveSpeed.y + GritySpeed.y) / MoveSpeed.x) * Mathf.Rad2Deg;
                transform.eulerAngles = currentAngle;
            }
        }
        
    }
   
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            AudioManager.Instance.PlayEffect("射中1");

            // Clearing _isPower stops FixedUpdate from moving the arrow. Removing the Rigidbody2D
            // and BoxCollider2D stops further hits.
            _isPower = false;
            Destroy(GetComponent<Rigidbody2D>());
            Destroy(GetComponent<BoxCollider2D>());
            Invoke("DesSelf", 1.5f);
        }
        if (collision.gameObject.tag == "Bubble")
        {
            var effect=Instantiate(_texiao1);
            effect.transform.position = collision.transform.position;
            effect.Play();
            AudioManager.Instance.PlayEffect("泡泡");

            transform.localScale = new Vector3(1, 1, 1);
           
            // The arrow takes the bubble's rotation and power 20, then is cloned at the bubble.
            // Instantiate copies serialized fields such as Angle and Power, so the clone's Start
            // launches it in the bubble's direction while this arrow fades out.
            SetAngleAndPower(collision.transform.eulerAngles.z, 20);

            GameObject clone= Instantiate(gameObject);
            clone.transform.position = collision.transform.position;
            // The clone is parented under the quiver object, so LevelBtn clears it with the other
            // arrows.
            clone.transform.parent = GameObject.Find("箭袋").transform;
            Destroy(collision.gameObject);
            Invoke("DesSelf", 1.5f);

        }
        if (collision.gameObject.tag == "wood")
        {
            AudioManager.Instance.PlayEffect("射中1");

            _isPower = false;
            // This pushes the wood along the arrow's current velocity direction with force 50,
            // then parents the arrow to the wood so it rides along.
            collision.transform.GetComponent<Rigidbody2D>().AddForce((MoveSpeed + GritySpeed).normalized * 50);
            Destroy(GetComponent<Rigidbody2D>());
            Destroy(GetComponent<BoxCollider2D>());
            transform.parent = collision.transform;
            Invoke("DesSelf", 1.5f);
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Fruit")
        {
            AudioManager.Instance.PlayEffect("射中1");
            GameObject effect=Instantiate(_texiao);
            effect.transform.position = collision.transform.position;
            // The effect is parented to the fruit so it follows the fruit's motion.
            effect.transform.parent = collision.transform;    
            effect.GetComponent<ParticleSystem>().Play();
            _isPower = false;
            Destroy(GetComponent<Rigidbody2D>());
            Destroy(GetComponent<BoxCollider2D>());
            transform.parent = collision.transform.parent;
            Invoke("DesSelf", 1.5f);
        }
        if (collision.tag == "Regatta")
        {
            AudioManager.Instance.PlayEffect("割开");
            // The arrow keeps flying here. It releases the hit object's parent from its
            // DistanceJoint2D, if it has one, and slides the basket under the cut point's x.
            if (collision.transform.parent.GetComponent<DistanceJoint2D>()!=null)
            {
                collision.transform.parent.GetComponent<DistanceJoint2D>().enabled = false;
            }
            HarvestingFruitManager.Instance.SetBasket(collision.transform.position.x);
            Invoke("DesSelf", 1.5f);
        }
        if (collision.tag == "Bubble")
        {
            var effect = Instantiate(_texiao1);
            effect.transform.position = collision.transform.position;
            effect.Play();
            AudioManager.Instance.PlayEffect("泡泡");
            // The trigger case moves the bow to the bubble through the manager instead of cloning
            // the arrow.
            HarvestingFruitManager.Instance.Bubble(collision.transform.position);
            Destroy(collision.gameObject);

        }
    }
}
