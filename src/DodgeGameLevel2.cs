/*
 * Spawns level-2 monsters at a fixed set of points. SetSpecies picks the pattern. With 1, a
 * three-monster wave starts after 2 s and repeats every 5 s. With 2, one species-0 monster appears
 * after 2 s, then a species-1 monster at a random point every 4 s. Each spawn is parented under
 * Enemys and its named parts fade in. Species-1 monsters call PlayAudio, which plays the move
 * sound only once per wave because each wave resets _playaudiobool.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 玩法2怪物创建(Data 116000103_20003)
/// </summary>
public class DodgeGameLevel2 : MonoBehaviour
{
    [SerializeField]
    private Transform[] _point;
    [SerializeField]
    private GameObject _enemy2;
    private bool _playaudiobool = true;
    private int _randomIndex;
    private GameObject _enemys;

    void Start()
    {
        _enemys = transform.Find("Enemys").gameObject;
    }
    public void PlayAudio()
    {
        if (_playaudiobool)
        {
            _playaudiobool = false;
            Singleton<AudioManager>.Instance.PlayEffect("move");
        }
    }
    public void SetSpecies(int index)
    {
        if (index == 1)
        {
            InvokeRepeating("Species1", 2, 5);
        }
        if (index == 2)
        {
            Invoke("Species2", 2);
        }
    }
    /// <summary>
    /// 玩法上
    /// </summary>
    private void Species1()
    {
        if (Time.timeScale != 0 && _enemys != null)
        {
            _playaudiobool = true;
            // The third index is offset by 3, so the third monster takes its point from further
            // along _point.
            int[] _indexes = IndexRandomNum.GetRandom(3);
            CreateEnemy2(_point[_indexes[0]], 1);
            CreateEnemy2(_point[_indexes[1]], 1);
            CreateEnemy2(_point[_indexes[2] + 3], 1);

        }
    }
    /// <summary>
    /// 玩法下
    /// </summary>
    private void Species2()
    {
        _playaudiobool = true;
        // Shifts point 0 by 2 on x only for this spawn, then restores it. CreateEnemy2 copies the
        // Vector3 position, so the monster keeps the shifted spot.
        _point[0].position += new Vector3(2, 0, 0);
        CreateEnemy2(_point[0], 0);
        _point[0].position -= new Vector3(2, 0, 0);
        // The lowercase name is a different method: Invoke matches the string exactly, so this
        // repeats the random spawner, not Species2.
        InvokeRepeating("species2", 5, 4);
    }
    private void species2()
    {
        // The integer Random.Range excludes its maximum, so the index is 0–4 and _point needs at
        // least five entries.
        _randomIndex = Random.Range(0, 5);
        CreateEnemy2(_point[_randomIndex], 1);
    }
    private void CreateEnemy2(Transform point, int species)
    {
        // Unity's null check is true once Enemys has been destroyed, so spawning stops after the
        // level ends.
        if (_enemys != null)
        {
            GameObject _newEnemy = Instantiate(_enemy2);
            _newEnemy.GetComponent<DodgeGameEnemy2>().SetSpecies(species);
            _newEnemy.transform.position = point.position;
            _newEnemy.transform.parent = _enemys.transform;
            Transform _child = _newEnemy.transform.GetChild(0);
            _child.Find("块主体").GetComponent<MeshRenderer>().material.DOFade(1, 2);
            _child.Find("炸弹阴影").GetComponent<MeshRenderer>().material.DOFade(1, 2);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
