/*
 * Drives the player's ball. Each tap resets its velocity and pushes it sideways and up, extra
 * downward force acts every frame, and the ball wraps horizontally between x -5 and 5. Trigger
 * contact with a hoop while falling sorts the shot using flags set by earlier collisions and
 * awards points through ShotGameManager. It then calls TouchBasket, which flips the sideways push
 * and asks the manager for a basket on the other side. Consecutive bonus shots build a count that
 * starts the attached particle effect on the third, and a plain basket clears it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShotGameBasketball : MonoBehaviour
{
    [SerializeField]
    private float _ballYForce;
    [SerializeField]
    private float _ballXForce;

    /// <summary>
    /// Horizontal wrap bounds used by AlwaysInScreen: a ball leaving one edge reappears at the
    /// other.
    /// </summary>
    private float _ballPosXMin = -5;
    private float _ballPosXMax = 5;
    private float _ballPosXNow;

    private Rigidbody2D _ballrb;
    /// <summary>
    /// True while the ball has touched nothing but Wall-tagged colliders since the last score or
    /// since passing an Emptyball trigger; starts true so a first clean shot counts.
    /// </summary>
    private bool _isEmptyball = true;
    /// <summary>
    /// Reflects only the most recent collision: set when that contact was Backboard-tagged, cleared
    /// by any other contact and by a score.
    /// </summary>
    private bool _isBackboard;
    /// <summary>
    /// Static, so it outlives scene reloads; ShotGameManager resets it on resume and retry.
    /// </summary>
    public static bool _isSentryball = false;

    private GameObject _Basket;

    private ParticleSystem _texiao;
    /// <summary>
    /// Count of consecutive bonus shots; AddTexiaoIndex starts the particle effect at 3 and
    /// StopTexiao zeroes it.
    /// </summary>
    private int _texiaoindex;

    /// <summary>
    /// Gates tap input in Update, switched through SetIsBallStart.
    /// </summary>
    bool _isballStart = true;
    // Start is called before the first frame update
    void Start()
    {
        _texiao = transform.Find("火").GetComponent<ParticleSystem>();

        _ballrb = GetComponent<Rigidbody2D>();
    }
    // Update is called once per frame
    void Update()
    {
        // Extra gravity while above y = -4.2. It is skipped at timeScale 0 because AddForce
        // accumulates until the next physics step, which doesn't run while paused, so the forces
        // would pile up and land all at once on resume.
        if (transform.position.y > -4.2f && Time.timeScale != 0)
        {
            _ballrb.AddForce(new Vector2(0, -10));
        }
        AlwaysInScreen();

        if (_isballStart)
        {
            UpdateBall();
        }
    }

    public void SetIsBallStart(bool isballStart)
    {
        _isballStart = isballStart;
    }
    /// <summary>
    /// No effect until a hoop has been scored into, since only TouchBasket sets _Basket.
    /// </summary>
    public void SetBasketBoxCollider(bool b)
    {
        if (_Basket!=null)
            _Basket.GetComponent<BoxCollider2D>().enabled = b;
    }

    public void StopTexiao()
    {
        // Called on a plain basket so the bonus streak starts over.
        _texiaoindex = 0;
        _texiao.Stop();
    }
    bool CheckIsClickUIObj()
    {
        return Input.touchCount > 0 ? EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)
            : EventSystem.current.IsPointerOverGameObject();
    }
    void UpdateBall()
    {
        if (Input.GetMouseButtonDown(0)&&!CheckIsClickUIObj())
        {
            AudioManager.Instance.PlayEffect("点击屏幕");
            // Zeroing velocity first makes every tap give the same jump, whatever the ball's
            // current speed.
            _ballrb.velocity = Vector2.zero;
            _ballrb.AddForce(new Vector2(_ballXForce, _ballYForce));
        }
    }
    void AlwaysInScreen()
    {
        // At or left of -5 the ball jumps to 5. The right-hand test uses 5.1 so a ball just placed
        // at 5 by this branch isn't sent straight back to -5 by the next one in the same call.
        if (transform.position.x <= _ballPosXMin)
        {
            _ballPosXNow = _ballPosXMax;
            transform.position = new Vector2(_ballPosXNow, transform.position.y);
        }
        if (transform.position.x>=_ballPosXMax+0.1)
        {
            _ballPosXNow = _ballPosXMin;
            transform.position = new Vector2(_ballPosXNow, transform.position.y);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Emptyball")
        {
            // Passing this trigger re-arms the clean-shot flag.
            _isEmptyball = true;
        }
        if (collision.tag == "Basket")
        {
            // Scores only while falling, so rising up through the hoop counts nothing.
            if (_ballrb.velocity.y < 0)
            {
                // A separate if: a sentry shot scores its own bonus and then still goes through
                // one of the branches below, which handle the hoop and its collider.
                if (_isSentryball)
                {
                    _ballrb.AddForce(new Vector2(0, -200));
                    Debug.Log("压哨球");
                    AddTexiaoIndex();
                    ShotGameManager.Instance.CreateBallUI(2);
                }
                // A backboard shot wins over a clean shot when both flags are set.
                if (_isBackboard)
                {
                    _ballrb.AddForce(new Vector2(0, -200));
                    Debug.Log("擦板球");
                    AddTexiaoIndex();
                    ShotGameManager.Instance.CreateBallUI(1);

                    Camera.main.DOShakePosition(0.5f, 0.6f, 10);
                    TouchBasket(collision.gameObject);
                    // Disabling the trigger stops the same hoop from scoring again as the ball
                    // moves on.
                    collision.enabled = false;
                }
                else if (_isEmptyball)
                {
                    _ballrb.AddForce(new Vector2(0, -200));
                    Debug.Log("空心球");
                    AddTexiaoIndex();
                    ShotGameManager.Instance.CreateBallUI(0);

                    Camera.main.DOShakePosition(0.3f, 1, 10);
                    Camera.main.DOOrthoSize(4, 0.1f).onComplete = OnDOOrthoSize;
                    // Slow motion lasts until the zoom tween ends and OnDOOrthoSize restores
                    // timeScale 1. DOTween runs on scaled time by default, so the 0.1 s zoom takes
                    // about 0.25 s of real time at 0.4.
                    Time.timeScale = 0.4f;

                    TouchBasket(collision.gameObject);
                    collision.enabled = false;
                }
                else
                {
                    // Plain basket: one point, which also makes AddMark reset the bonus counter,
                    // and the streak effect stops.
                    _ballrb.AddForce(new Vector2(0, -300));
                    ShotGameManager.Instance.AddMark(1);
                    Debug.Log("进球了");
                    StopTexiao();

                    Camera.main.DOOrthoSize(4.5f, 0.2f).onComplete = OnDOOrthoSize;

                    TouchBasket(collision.gameObject);
                    collision.enabled = false;
                }
            }
        }
    }

    void AddTexiaoIndex()
    {
        _texiaoindex++;
        // Example: clean, backboard, clean in a row counts 1, 2, 3, and the effect starts on the
        // third.
        if (_texiaoindex>=3)
        {
            _texiao.Play();
        }
    }
    void TouchBasket(GameObject basket)
    {
        AudioManager.Instance.PlayEffect("篮网");

        NormalProgress.Instance.SetProgress();
        if (_Basket == null)
        {
            _Basket = basket;
        }
        _isEmptyball = true;
        _isBackboard = false;
        // Flips the sideways tap direction toward the new basket, which CreateBasket(-1) spawns on
        // the opposite side.
        _ballXForce *= -1;
        ShotGameManager.Instance.CreateBasket(-1);
        // After 0.5 s, _Basket's grandparent slides to x = -_ballXForce / 10 using the already
        // flipped force, e.g. a flipped force of -50 gives x = 5. It is destroyed once that 0.2 s
        // move ends.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
        {
            var basketboard = _Basket.transform.parent.gameObject;
            basketboard.transform.parent.DOMoveX(-_ballXForce / 10, 0.2f).onComplete = () =>
            {
                Destroy(basketboard.transform.parent.gameObject);
            };
        });
    }
    void DesBasket()
    {
        Destroy(_Basket.transform.parent.gameObject);
    }
    private void OnDOOrthoSize()
    {
        // Ends a clean-shot or plain-basket zoom: normal speed returns and the camera eases back
        // to size 5.
        Time.timeScale = 1;
        Camera.main.DOOrthoSize(5, 0.2f);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Basket")
        {
            // Hitting a Basket-tagged collider rocks its parent about z by the ball's vertical
            // speed in degrees (falling at -8 gives a -8 degree punch), then eases back to zero
            // rotation.
            collision.transform.parent.DOPunchRotation(new Vector3(0, 0, _ballrb.velocity.y), 0.5f).onComplete = () =>
              {
                  collision.transform.parent.DORotate(new Vector3(0, 0, 0), 0.5f);
              };
        }
        // Any contact other than a Wall spoils a clean shot.
        if (collision.gameObject.tag!= "Wall")
        {
            _isEmptyball = false;
        }
        // Only the latest contact counts: backboard then rim leaves this false.
        if (collision.gameObject.tag == "Backboard")
        {
            _isBackboard = true;
        }
        else
        {
            _isBackboard = false;
        }
    }
    private void OnCollisionStay2D(Collision2D collision)
    {

    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Wall")
        {

        }
    }

}
