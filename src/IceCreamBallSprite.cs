/*
 * Chooses the ball's sprite at Start from the flavor index stored in GameData2 for its scoop
 * number, 1, 2 or 3. Any other Flavor keeps the current sprite.
 */
using UnityEngine;
using DG.Tweening;

public class IceCreamBallSprite : MonoBehaviour
{

    public Sprite[] sprites;
    /// <summary>
    /// Set by the caller right after Instantiate, which is still before Start runs.
    /// </summary>
    public int Flavor = 1;

    // Use this for initialization
    void Start()
    {
        if (Flavor == 1)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[GameData2.IceCreamFlavor1];

        }
        else if (Flavor == 2)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[GameData2.IceCreamFlavor2];

        }
        else if (Flavor == 3)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[GameData2.IceCreamFlavor3];

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
