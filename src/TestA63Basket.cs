/*
 * Holds a basket's category string and its drop point. TestA63Item reads both when it checks a
 * dragged item against this basket.
 */
using UnityEngine;

public class TestA63Basket : MonoBehaviour
{

    public string BasketType;
    public GameObject DropPoint;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
