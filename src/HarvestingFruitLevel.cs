/*
 * When enabled, hands this level's arrow count, fruit target and star threshold to the parent's
 * HarvestingFruitManager, so activating a level resets those counters.
 */
using UnityEngine;

public class HarvestingFruitLevel : MonoBehaviour
{
    [SerializeField] private int _arrow;//箭的数量
    [SerializeField] private int _fruit;
    [SerializeField] private int _star;
    private void OnEnable()
    {
        transform.parent.GetComponent<HarvestingFruitManager>().SetArrow(_arrow,_fruit, _star);
    }
}
