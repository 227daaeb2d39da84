/*
 * Owns the current level, kept as a child of this object, and the two door objects. CreateLevels
 * replaces the level, ClearLevel and MoveDoor tween the doors, and VictoryManager and
 * SetPlayerContinue reach into the current level. Instance is set in Awake so the UI script can
 * call it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class DodgeManager : MonoBehaviour
{
    public static DodgeManager Instance;
    [SerializeField] GameObject[] _levels;
    [SerializeField] GameObject[] _door;
    GameObject _level;
    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        Singleton<AudioManager>.Instance.PlayBGM("BGM_2");
    }
    /// <summary>
    /// 创建关卡
    /// </summary>
    /// <param name="index">关卡编号</param>
    public void CreateLevels(int index)
    {
        DesLevel();
        Debug.Log(index);
        GameObject _newLevel;
        // Indices 1 and 8 share prefab 1 and differ only in the species passed to DodgeGameLevel2.
        // Any other index selects its own prefab.
        if (index==8||index==1)
        {
            _newLevel = Instantiate(_levels[1]);
            if(index==1)
            {
                _newLevel.GetComponent<DodgeGameLevel2>().SetSpecies(1);
            }
            else
            {
                _newLevel.GetComponent<DodgeGameLevel2>().SetSpecies(2);
            }
        }
        else
        {
            _newLevel = Instantiate(_levels[index]);
        }
        _level = _newLevel;
        _newLevel.transform.parent = transform;
    }
    public void ClearLevel()
    {
        Time.timeScale = 1;
        _door[0].transform.DOMoveX(-18.5f, 0.5f);
        _door[1].transform.DOMoveX(18.5f, 0.5f);
        DesLevel();
    }
    public void DesLevel()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same during the
        // loop and every child is visited.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
    public void MoveDoor()
    {
        Singleton<AudioManager>.Instance.PlayEffect("door", false);
        _door[0].transform.DOMoveX(-8.5f, 0.5f);
        _door[1].transform.DOMoveX(8.5f, 0.5f);
    }
    public void VictoryManager()
    {
        // Assumes the level is the first child and carries a DodgeGameLevel component.
        transform.GetChild(0).GetComponent<DodgeGameLevel>().Victory();
    }
    public DodgeGamePlayer SetPlayerContinue()
    {
        // Searches the current level for a child named "Player".
        DodgeGamePlayer player = _level.transform.Find("Player").GetComponent<DodgeGamePlayer>();
        player.SetPlayerContinue();
        return player;
    }
}
