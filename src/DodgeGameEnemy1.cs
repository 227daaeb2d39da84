/*
 * Moves a spinning object that bounces along the ground. It travels horizontally, and once it has
 * entered the |x| < 5 band it reverses whenever |x| goes past 5. While it is above world y 0 its
 * upward speed decays, so it arcs back down. When it drops below local y 0 it plays a landing
 * sound and relaunches at full speed. A shadow object follows its x, and nothing moves while
 * Time.timeScale is 0.
 */
using UnityEngine;
/// <summary>
/// 玩法1飞机落地
/// </summary>
public class DodgeGameEnemy1 : MonoBehaviour
{
    [SerializeField]
    private float _moveXspeed = 3f;//初始速度
    [SerializeField]
    private float _moveYspeedmax = 10f;//初始速度
    /// <summary>
    /// Grows by _moveXspeed each frame, not each second, so the spin follows frame rate. At 3 per
    /// frame, 60 frames give 180 degrees; the sign flips with direction.
    /// </summary>
    private float _rotationspeed;//角度
    private float _moveYspeed;//速度
    /// <summary>
    /// Lets an object that starts outside |x| &lt; 5 travel inward without reversing at once.
    /// </summary>
    private bool _isStart;
    private Vector3 _shadowPos;
    [SerializeField]
    private GameObject _shadow;

    // Use this for initialization
    void Start()
    {
        _moveYspeed = _moveYspeedmax;
    }

    private void Shadow()
    {
        _shadowPos = _shadow.transform.position;
        _shadowPos.x = transform.position.x;
        _shadow.transform.position = _shadowPos;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale != 0)
        {
            Shadow();
            if (Mathf.Abs(transform.position.x) < 5)
            {
                _isStart = true;
            }
            _rotationspeed += _moveXspeed;
            transform.rotation = Quaternion.Euler(0, 0, -_rotationspeed);
            transform.position += new Vector3(1, 0, 0) * Time.deltaTime * _moveXspeed;
            if (Mathf.Abs(transform.position.x) > 5 && _isStart)
            {
                _moveXspeed = _moveXspeed * -1;
            }
            if (transform.position.y > 0)
            {
                // Decelerates at 25 units/s²: from 10 the speed reaches 0 after 0.4 s, then turns
                // negative and the object falls.
                _moveYspeed -= Time.deltaTime * 25;
            }
            // This test uses local y, while the decay above uses world y.
            if (transform.localPosition.y < 0)
            {
                Singleton<AudioManager>.Instance.PlayEffect("land");
                _moveYspeed = _moveYspeedmax;
            }

            transform.position += new Vector3(0, 1, 0) * Time.deltaTime * _moveYspeed;
        }
    }
}
