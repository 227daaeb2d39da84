/*
 * Runs a spider that punishes the player unless shot in time. Start fades in three named child
 * parts over 2 s and schedules Warning after _time seconds. If the spider is still alive, Warning
 * plays the warning animation, shows its eye and warning parts, and waits for that animation to
 * complete. OnFightBack then plays the attack loop and opens the retry UI with argument 3. Shoot,
 * called by the player or the level, marks the spider dead, removes its collider and destroys it
 * once the hit animation finishes.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;
/// <summary>
/// 蜘蛛
/// </summary>
public class DodgeGameEnemy3 : MonoBehaviour
{
    // Use this for initialization
    private UnityArmatureComponent _enemyDB;
    [SerializeField]
    private float _time; //预警时间
    private GameObject _child;
    /// <summary>
    /// Cleared by Shoot. Warning and OnFightBack check it, so a spider shot in time never triggers
    /// the failure UI.
    /// </summary>
    private bool _isAlive = true;
    void Start()
    {
        _child = transform.GetChild(0).gameObject;
        _enemyDB = _child.GetComponent<UnityArmatureComponent>();
        _child.transform.Find("阴影").GetComponent<MeshRenderer>().material.DOFade(1, 2);
        _child.transform.Find("右眼").GetComponent<MeshRenderer>().material.DOFade(1, 2);
        _child.transform.Find("左眼").GetComponent<MeshRenderer>().material.DOFade(1, 2);
        Invoke("Warning", _time);
    }

    public void Shoot()
    {
        _isAlive = false;
        Debug.Log(_isAlive);
        Destroy(GetComponent<BoxCollider2D>());
        // Plays once so that a "complete" event fires and OnDes can destroy the object.
        _enemyDB.animation.Play("Hit", 1);
        _enemyDB.AddDBEventListener("complete", OnDes);
    }
    private void OnDes(string type, EventObject eventObject)
    {
        _enemyDB.RemoveDBEventListener("complete", OnDes);
        Destroy(gameObject);
    }
    /// <summary>
    /// 预警
    /// </summary>
    private void Warning()
    {
        if (_isAlive == true && Time.timeScale != 0)
        {
            _enemyDB.animation.Play("Warning", 1);
            _child.transform.Find("右眼").GetComponent<MeshRenderer>().material.DOFade(1, 0.1f);
            _child.transform.Find("左眼").GetComponent<MeshRenderer>().material.DOFade(1, 0.1f);
            _child.transform.Find("警告").GetComponent<MeshRenderer>().material.DOFade(1, 0.1f);
            _enemyDB.AddDBEventListener("complete", OnFightBack);
        }
    }
    private void OnFightBack(string type, EventObject eventObject)
    {
        if (_isAlive == true && Time.timeScale != 0)
        {
            _enemyDB.RemoveDBEventListener("complete", OnFightBack);
            // A play count of 0 loops the attack animation.
            _enemyDB.animation.Play("FightBack", 0);
            _child.transform.Find("右眼").GetComponent<MeshRenderer>().material.DOFade(1, 0.1f);
            _child.transform.Find("左眼").GetComponent<MeshRenderer>().material.DOFade(1, 0.1f);
            GameObject.Find("Canvas").GetComponent<DodgeGameUI>().SetAgainUI(3);
            Debug.Log("失败");
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
