/*
 * Turns a pointer drag into an arrow shot. Pressing records the start point in world space.
 * Holding rotates the bow so its up axis follows the pull, stretches the prompt and string point
 * with the pull length capped at 14, and zooms the camera in slightly. Releasing calls
 * CreateArrow, which fires opposite to the pull. After a shot the fire point is hidden, and Update
 * shows it again half a second later while arrows remain.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class HarvestingFruitBow : MonoBehaviour
{
    [SerializeField] private GameObject _point;
    [SerializeField] private GameObject _prompt;
    public float _timer;
    [SerializeField] private Transform _firePoint;
    [SerializeField] private GameObject _arrow;
    private Vector3 _StartPos;
    private float _angle;
    private float _Dis;
    private float _Dis1;
    [SerializeField] private Camera _camera;
    private GameObject _Quiver;
    private bool _isarrow = true;
    void Start()
    {
        _Quiver = GameObject.Find("箭袋");
    }
    public void SetIsarrow(bool b)
    {
        _firePoint.gameObject.SetActive(b);
        _isarrow = b;
    }

    public void Bubble(Vector3 pos)
    {
        transform.DOMove(pos, 0.5f);
    }
    bool CheckIsClickUIObj()
    {
        // With touches present, the first touch's finger id is checked; otherwise the mouse
        // pointer is used. Presses over UI never aim or fire.
        return Input.touchCount > 0 ? EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) : EventSystem.current.IsPointerOverGameObject();
    }
    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale != 0)
        {

            // The timer only runs while the fire point is hidden and resets each time it reaches
            // 0.5. When _isarrow is false the fire point stays hidden, so this repeats every half
            // second.
            if (_timer >= 0.5f && !_firePoint.gameObject.activeInHierarchy)
            {
                _timer = 0;
                if (_isarrow)
                {
                    _firePoint.gameObject.SetActive(true);
                }
                Camera.main.orthographicSize = 5;
            }
            if (!_firePoint.gameObject.activeInHierarchy)
            {
                _timer += Time.deltaTime;

                if (Camera.main.orthographicSize < 5)
                {
                    // While the camera is still zoomed in after a shot, _Dis is held at 0 and the
                    // size grows back toward 5 at 2 units per second.
                    _Dis = 0;
                    Camera.main.orthographicSize += Time.deltaTime * 2;
                }
            }
            if (Input.GetMouseButtonDown(0) && !CheckIsClickUIObj())
            {
                AudioManager.Instance.PlayEffect("拉弓");

                _prompt.SetActive(true);
                // The string point's physics and both of its distance joints are switched off, so
                // the drag can place it directly.
                _point.GetComponent<Rigidbody2D>().simulated = false;
                _point.GetComponents<DistanceJoint2D>()[0].enabled = false;
                _point.GetComponents<DistanceJoint2D>()[1].enabled = false;
                _StartPos = Input.mousePosition;
                _StartPos = _camera.ScreenToWorldPoint(_StartPos);
            }
            var mousePos = Input.mousePosition;
            mousePos = _camera.ScreenToWorldPoint(mousePos);
            if (Input.GetMouseButton(0) && !CheckIsClickUIObj())
            {

                Vector2 pull = (Vector2)mousePos - (Vector2)_StartPos;
                // Vector2.Angle is unsigned, from 0 to 180, so it is negated for pulls to the
                // right. A pull straight left gives 90 and rotates the bow's up axis to point
                // left; a pull straight right gives -90.
                _angle = Vector2.Angle(pull, Vector2.up);
                if (mousePos.x > _StartPos.x)
                {
                    _angle = -_angle;
                }
                _Dis = Vector2.Distance((Vector2)mousePos, (Vector2)_StartPos);
                if (Mathf.Abs(_Dis) > 0.4)
                {
                    // Pulls under 0.4 units leave the rotation as it is. Otherwise the Lerp eases
                    // the bow toward the target angle.
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, _angle), Time.deltaTime * 30);
                }
                // The prompt's y scale is length/3 and the point sits length/20 up. For example, a
                // pull of 6 gives scale 2 and an offset of 0.3.
                if (_Dis < 14)
                {
                    _prompt.transform.localScale = new Vector3(1, (_Dis / 3), 0);
                    _point.transform.localPosition = new Vector3(0,_Dis/20,0);
                }
                else
                {
                    _Dis = 14;
                    _prompt.transform.localScale = new Vector3(1, (_Dis / 3), 0);
                    _point.transform.localPosition = new Vector3(0, _Dis / 20, 0);
                }
                // From here _Dis lies in 0 to 0.7, and CreateArrow reads it. At full pull the
                // camera eases toward size 4.3.
                _Dis = _Dis / 20;
                Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 5 - _Dis, 0.05f);
            }
            if (Input.GetMouseButtonUp(0) && !CheckIsClickUIObj())
            {
                _prompt.SetActive(false);
                CreateArrow();
            }
        }
    }

    private void CreateArrow()
    {
        // A shot needs arrows left and a scaled pull over 0.2 (raw over 4). The 0.3 floor raises
        // weak shots, so power ranges from 9.6 up to 32*0.7 = 22.4.
        if (_isarrow && _Dis > 0.2f)
        {
            AudioManager.Instance.PlayEffect("箭");

            GameObject arrow = Instantiate(_arrow);
            arrow.transform.parent = _Quiver.transform;
            // The manager decrements the arrow count and may disable the bow.
            HarvestingFruitManager.Instance.AddArrow();
            arrow.transform.position = _firePoint.position;
            _firePoint.gameObject.SetActive(false);
            if (_Dis < 0.3f)
            {
                _Dis = 0.3f;
            }
            // Subtracting 90 turns the bow's up-based angle into the arrow's right-based angle,
            // which points opposite to the pull.
            arrow.GetComponent<HarvestingFruitArrow>().SetAngleAndPower(_angle - 90, 32 * _Dis);
        }
        // The string point snaps back on every release, whether or not an arrow fired.
        if (_point.transform.localPosition.y > 0)
        {
            _point.transform.localPosition = new Vector3(0,0,0);
        }
    }
}
