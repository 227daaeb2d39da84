/*
 * Drives one spawned monster by its species. Start picks a horizontal direction from the side of
 * the parent it starts on. Species 0 wanders inside a box and switches its BoxCollider2D on a
 * 15-second cycle. Species 1 waits, then notifies the level's DodgeGameLevel2 once, plays Hit2 and
 * slides sideways. Any monster past |x| 15 is destroyed. The spawner sets the species through
 * SetSpecies.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;

/// <summary>
/// 玩法2怪物移动（怪物种类0，1）
/// </summary>
public class DodgeGameEnemy2 : MonoBehaviour
{
    private float _speedX, _speedY;
    [SerializeField]
    private int _species;
    private bool _isStart = true, _isDBplay = true;
    private UnityArmatureComponent _enemyDB;
    /// <summary>
    /// _time counts down at twice real time, so 6 gives species 1 a 3-second wait. _colltime is the
    /// clock for the species 0 collider cycle.
    /// </summary>
    private float _time = 6, _colltime;

    void Start()
    {
        _speedY = 4; //怪物上下移动速度
        // A monster left of the parent's origin moves right, and one on the right moves left.
        if (transform.localPosition.x < 0)
        {
            _speedX = 2; //怪物左右移动
        }
        else
        {
            _speedX = -2; //怪物左右移动
        }
        _enemyDB = transform.GetChild(0).GetComponent<UnityArmatureComponent>();
    }

    void OnDestroy()
    {
    }

    void Update()
    {
        if (Time.timeScale != 0 && _isStart == true)
        {
            if (Mathf.Abs(transform.position.x) > 15)
            {
                Destroy(gameObject);
            }
            if (_species == 0) //上下
            {
                _colltime += Time.deltaTime;
                // The collider is enabled between 5 and 6 s, and no branch touches it from 6 to 8
                // s, so it stays on until 8. It is off from 8 to 15 s, and the clock then restarts
                // at 0.
                if (_colltime >= 5 && _colltime < 6)
                {
                    GetComponent<BoxCollider2D>().enabled = true;
                }
                if (_colltime >= 8 && _colltime < 15)
                {
                    GetComponent<BoxCollider2D>().enabled = false;
                }
                if (_colltime >= 15)
                {
                    _colltime = 0;
                }
                // Bounces vertically between local y 2 and −2.5 and horizontally at local |x| 4.
                if (transform.localPosition.y >= 2 || transform.localPosition.y < -2.5f)
                {
                    _speedY *= -1;
                }
                transform.position += new Vector3(0, 1, 0) * _speedY * Time.deltaTime;

                if (Mathf.Abs(transform.localPosition.x) > 4)
                {
                    _speedX *= -1;
                }
                transform.position += new Vector3(1, 0, 0) * _speedX * Time.deltaTime;
            }
            if (_species == 1)
            {
                _time -= Time.deltaTime * 2;
                if (_time <= 0)
                {
                    if (_isDBplay)
                    {
                        // Relies on the hierarchy monster → Enemys → level object, which
                        // CreateEnemy2 builds. PlayAudio itself limits the sound to once per wave.
                        transform.parent.parent.GetComponent<DodgeGameLevel2>().PlayAudio();
                        _isDBplay = false;
                        _enemyDB.animation.Play("Hit2", 0);
                    }
                    // Speed is 4 × ±2, so the monster slides 8 units/s toward the far side.
                    transform.position += new Vector3(4, 0, 0) * Time.deltaTime * _speedX; //怪物左右移动
                }
            }
        }
    }
    public void SetSpecies(int species)
    {
        _species = species;
    }
}
