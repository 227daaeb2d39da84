/*
 * On Start, plays the cut-the-food voice clip through PlaySingle2 only when GameData2.SaladType is
 * 0; any other type plays nothing.
 */
using UnityEngine;

public class BBQCutPlaySound : MonoBehaviour
{
    public AudioClip ClipPeelOffTheShrimp;
    public AudioClip ClipCutTheFoodToPieces;

    void Start()
    {
        if (GameData2.SaladType == 0)
        {
            SoundManager.instance.PlaySingle2(ClipCutTheFoodToPieces);
        }
        else if (GameData2.SaladType == 1)
        {
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
