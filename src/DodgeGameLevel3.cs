/*
 * Spawns spiders for level 3. Four spiders appear at the first four points after 2 s. From 7 s a
 * wave comes every 5 s, and its size grows with the wave count. Each spider is parented under
 * Enemys, and spawning stops once that object is gone.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 玩法3 怪物创建
/// </summary>
public class DodgeGameLevel3 : MonoBehaviour
{
    GameObject _enemys;
    [SerializeField]
    private GameObject[] _points;
    private int _count;
    [SerializeField]
    private GameObject _enemy3;
    // Use this for initialization
    void Start()
    {
        _enemys = transform.Find("Enemys").gameObject;
        Invoke("StartSpecies", 2);
        InvokeRepeating("Species1", 7, 5);

    }

    private void StartSpecies()
    {
        for (int i = 0; i < 4; i++)
        {
            CreateEnemy3(_points[i].transform.position);
        }
    }
    private void Species1()
    {
        // Uses the first four to six returned values as indexes into _points, so each of them must
        // be a valid index.
        int[] _pointIndexes = IndexRandomNum.GetRandom5(6);
        // _count is never reset. Waves 1–2 spawn 4 spiders, waves 3–4 spawn 5, and wave 5 onward
        // spawns 6.
        _count = _count + 1;
        if (_count <= 2)
        {
            for (int i = 0; i < 4; i++)
            {
                CreateEnemy3(_points[_pointIndexes[i]].transform.position);
            }
        }
        else if (_count > 2 && _count <= 4)
        {
            for (int i = 0; i < 5; i++)
            {
                CreateEnemy3(_points[_pointIndexes[i]].transform.position);
            }
        }
        else if (_count > 4)
        {
            for (int i = 0; i < 6; i++)
            {
                CreateEnemy3(_points[_pointIndexes[i]].transform.position);
            }
        }
    }
    private void CreateEnemy3(Vector3 point)
    {
        if (_enemys != null)
        {
            GameObject _enemy = Instantiate(_enemy3);
            _enemy.transform.position = point;
            _enemy.transform.parent = _enemys.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
