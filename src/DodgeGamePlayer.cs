/*
 * Controls the player in three level modes chosen by _levelindex. In levels 1 and 2 the player
 * drags to move. Pressing plays the run animation and records the pointer. Each held frame tweens
 * the player by the pointer's movement times _speed, and releasing plays idle and tweens to a
 * clamped final point. In level 3 the player stays put: a click below it casts a ray and draws a
 * line, and the ray can shoot a spider tagged Enemy1. Touching an Enemy1 trigger costs HP and
 * hides child 1. At zero HP the player dies, and the retry UI opens when the death animation
 * completes.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;
/// <summary>
/// 玩法1 玩なS
/// </summary>
public class DodgeGamePlayer : MonoBehaviour
{
    [SerializeField]
    private float _speed = 10; //移动速度
    /// <summary>
    /// Fixed local height that levels 1 and 3 hold the player to.
    /// </summary>
    private float _selfY;
    [SerializeField]
    private int _levelindex; //关卡号
    private bool _isStart = true;
    /// <summary>
    /// Starts at 0 and is set only by SetPlayerContinue. With 0 the first hit gives −1 and kills
    /// the player; with 2 the first hit leaves 1.
    /// </summary>
    private int _hp;
    private Vector2 _startPos, _point;
    private UnityArmatureComponent _playerDB;
    [SerializeField]
    private LineRenderer _lineRederer;
    [SerializeField]
    private ParticleSystem _texiao, _selftexiao;

    // Use this for initialization
    void Start()
    {
        _selfY = transform.localPosition.y;
        _playerDB = transform.GetChild(0).GetComponent<UnityArmatureComponent>();
    }
    /// <summary>
    /// 复活
    /// </summary>
    public void SetPlayerContinue()
    {
        // Child 1 is the shield that the collision handler hides on a hit.
        _hp = 2;
        transform.GetChild(1).gameObject.SetActive(true);
    }
    /// <summary>
    /// 防护罩
    /// </summary>
    public void ReduceHp()
    {
        // Hides the shield only; _hp is unchanged.
        transform.GetChild(1).gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale != 0 && _isStart == true)
        {
            if (_levelindex == 1 || _levelindex == 2)
            {
                MouseClick();
            }
            if (_levelindex == 3)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Singleton<AudioManager>.Instance.PlayEffect("razar");
                    Vector3 _clickPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Only clicks below the player's world y fire.
                    if (_clickPoint.y < transform.position.y)
                    {
                        _playerDB.animation.Play("Shoot", 1);
                        LineRenderer line = Instantiate(_lineRederer);
                        line.SetPosition(0, transform.position);
                        // Points from the click toward the player, so the ray travels away from
                        // the clicked spot.
                        Vector3 direction = transform.position - _clickPoint;
                        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction);
                        Debug.DrawLine(transform.position, hit.point);
                        line.SetPosition(1, hit.point);
                        ParticleSystem _effect = Instantiate(_texiao);
                        _effect.transform.position = hit.point;
                        // When nothing is hit, collider is null and the enemy branch is skipped.
                        if (hit.collider != null && hit.collider.tag == "Enemy1")
                        {
                            GameObject _enemy = hit.collider.gameObject;
                            _enemy.GetComponent<DodgeGameEnemy3>().Shoot();
                            Singleton<AudioManager>.Instance.PlayEffect("explode");
                        }
                    }
                }
                if (Input.GetMouseButtonUp(0))
                {
                    _playerDB.animation.Play("IdleBack", 0);
                }
            }
        }
    }
    /// <summary>
    /// 鼠标触碰
    /// </summary>
    private void MouseClick()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _playerDB.animation.Play("Run", 0);
            _startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetMouseButton(0))
        {
            Move();
        }
        if (Input.GetMouseButtonUp(0))
        {
            _playerDB.animation.Play("Idle", 0);
            // Release clamps the target. In level 1, x beyond ±4.5 snaps to ±4.4 at _selfY; for
            // example, _point.x 5.2 becomes (4.4, _selfY).
            if (_levelindex == 1)
            {
                if (_point.x < -4.5f)
                {
                    _point = new Vector3(-4.4f, _selfY);
                }
                if (_point.x > 4.5f)
                {
                    _point = new Vector3(4.4f, _selfY);
                }
            }
            if (_levelindex == 2)
            {
                // In level 2, y outside −2.5…1.8 snaps to −2.4 or 1.7, and x is clamped as in
                // level 1.
                if (_point.y < -2.5f)
                {
                    _point = new Vector3(_point.x, -2.4f);
                }
                if (_point.y > 1.8f)
                {
                    _point = new Vector3(_point.x, 1.7f);
                }
                if (_point.x < -4.5f)
                {
                    _point = new Vector3(-4.4f, _point.y);
                }
                if (_point.x > 4.5f)
                {
                    _point = new Vector3(4.4f, _point.y);
                }
            }
            // _point is the last target computed by Move. A tap with no drag reuses the previous
            // target.
            transform.DOLocalMove(_point, 0.5f);
        }
    }
    /// <summary>
    /// 鼠标控制移动
    /// </summary>
    private void Move()
    {
        Vector2 _newpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 _change = _newpos - _startPos;
        // The sign of the x scale sets which way the player faces. Pointer steps within ±0.04
        // leave the facing unchanged.
        if (_change.x == 0)
        {

        }
        else if (_change.x > 0.04f)
        {
            transform.DOScale(new Vector3(-1, 1, 1), 0.05f);
        }
        else if (_change.x < -0.04f)
        {
            transform.DOScale(new Vector3(1, 1, 1), 0.05f);
        }
        _startPos = _newpos;
        // The pointer's world-space change is scaled by _speed and added to the local position. A
        // 0.1 step right with speed 10 moves the target 1 unit right.
        _point = transform.localPosition + (Vector3)_change * _speed;
        switch (_levelindex)
        {
            case 1:
                {
                    _point.y = _selfY;
                    // These checks test the current position, not the target, so the target is
                    // pulled back only once the player is already past ±4.5.
                    if (transform.localPosition.x < -4.5f)
                    {
                        _point = new Vector3(-4.4f, _selfY);
                    }
                    if (transform.localPosition.x > 4.5f)
                    {
                        _point = new Vector3(4.4f, _selfY);
                    }
                }
                break;
            case 2:
                {
                    if (transform.localPosition.x < -4.5f)
                    {
                        _point = new Vector3(-4.4f, _point.y);
                    }
                    if (transform.localPosition.x > 4.5f)
                    {
                        _point = new Vector3(4.4f, _point.y);
                    }
                    if (transform.localPosition.y < -2.5f)
                    {
                        _point = new Vector3(_point.x, -2.4f);
                    }
                    if (transform.localPosition.y > 1.8f)
                    {
                        _point = new Vector3(_point.x, 1.7f);
                    }
                }
                break;
            case 3:
                {
                    _point.y = _selfY;
                }
                break;
            default:
                break;
        }
        // A new 0.4 s tween is issued on every held frame and chases the latest target.
        transform.DOLocalMove(_point, 0.4f);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy1")
        {
            _hp--;
            transform.GetChild(1).gameObject.SetActive(false);
            if (_hp <= 0)
            {
                Debug.Log("失败");
                Singleton<AudioManager>.Instance.PlayEffect("explode");
                // Disabling the collider and clearing _isStart stop further hits and all input.
                GetComponent<CircleCollider2D>().enabled = false;
                _isStart = false;
                _playerDB.animation.Play("Die", 1);
                _playerDB.AddDBEventListener("complete", OnAgainUI);
                ParticleSystem _effect = Instantiate(_selftexiao);
                _effect.transform.position = transform.position;
                _effect.Play();
            }
        }
    }
    private void OnAgainUI(string type, EventObject eventObject)
    {
        // Unlike the spider's failure, this calls SetAgainUI with no argument.
        GameObject.Find("Canvas").GetComponent<DodgeGameUI>().SetAgainUI();
    }
}
