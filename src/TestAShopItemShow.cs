/*
 * Has empty Start and Update methods, so it does nothing at runtime.
 */
using UnityEngine;

public class TestAShopItemShow : MonoBehaviour
{



    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
