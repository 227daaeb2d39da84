/*
 * Removes its object after time seconds. If a LineRenderer is present, its material fades to
 * transparent over 0.5 s.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 玩法3预警线
/// </summary>
public class DodgeGameLine : MonoBehaviour
{

    // Use this for initialization全局控制淡入淡出
    public float time = 0.1f;
    void Start()
    {
        Invoke("Des", time);
        if (GetComponent<LineRenderer>() != null)
        {
            GetComponent<LineRenderer>().material.DOFade(0, 0.5f);
        }
    }

    private void Des()
    {
        Destroy(gameObject);
    }
}
