/*
 * Ends level 1 on victory. Victory plays an explosion sound. For each enemy child that has an
 * armature, it plays the hit animation, spawns a particle effect there, disables the player's
 * collider and listens for the animation's completion. On completion OnDes shows the next UI a
 * second later and destroys the Enemys container. If Enemys has no children, the same wrap-up runs
 * directly. Start must run first, because it looks up Player and Enemys.
 */
using UnityEngine;
using DragonBones;
/// <summary>
/// 玩法1怪物控制(Data 116000103_10001)
/// </summary>
public class DodgeGameLevel : MonoBehaviour
{
    // Use this for initialization
    private GameObject _player, _enemys, _child;
    [SerializeField]
    private GameObject _texiao;
    private float time;
    void Start()
    {
        _player = transform.Find("Player").gameObject;
        _enemys = transform.Find("Enemys").gameObject;
    }

    public void Victory()
    {
        time = 1;
        Singleton<AudioManager>.Instance.PlayEffect("explode");
        if (_enemys.transform.childCount == 0)
        {
            Invoke("SetnextUI", 1f);
            Destroy(_enemys);
        }
        for (int i = 0; i < _enemys.transform.childCount; i++)
        {
            GameObject _enemy = _enemys.transform.GetChild(i).gameObject;
            // A child with nothing under it, such as a plane's shadow, has no armature to play.
            if (_enemy.transform.childCount == 0) continue;
            // Spiders also get Shoot, which attaches its own completion handler to destroy the
            // spider.
            if (_enemy.GetComponent<DodgeGameEnemy3>() != null)
            {
                _enemy.GetComponent<DodgeGameEnemy3>().Shoot();
            }
            _child = _enemy.transform.GetChild(0).gameObject;
            _child.GetComponent<UnityArmatureComponent>().animation.Play("Hit", 1);
            _player.GetComponent<CircleCollider2D>().enabled = false;
            // OnDes is registered on every enemy's armature.
            _child.GetComponent<UnityArmatureComponent>().AddDBEventListener("complete", OnDes);
            GameObject _effect = Instantiate(_texiao);
            _effect.transform.position = _child.transform.position;
            _effect.GetComponent<ParticleSystem>().Play();
        }
    }
    private void OnDes(string type, EventObject eventObject)
    {
        Invoke("SetnextUI", 1f);
        Destroy(_enemys);
    }

    /// <summary>
    /// Plays the win sound and tells the Canvas's DodgeGameUI to show the next screen.
    /// </summary>
    private void SetnextUI()
    {
        Singleton<AudioManager>.Instance.PlayEffect("win");
        GameObject.Find("Canvas").GetComponent<DodgeGameUI>().SetnextUI();
    }
}
