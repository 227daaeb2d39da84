/*
 * Activates the pork or the beef meat by GameData2.CurrentOrderID, where 1 is pork and 2 is beef.
 * Any other ID leaves both objects as the scene set them.
 */
using UnityEngine;

public class PlateDeepFryMeat : MonoBehaviour
{
    public GameObject BeefBeforeFry;
    public GameObject PorkBeforeFry;

    // Use this for initialization
    void Start()
    {
        if (GameData2.CurrentOrderID == 1)
        {
            BeefBeforeFry.SetActive(false);
            PorkBeforeFry.SetActive(true);
        }
        else if (GameData2.CurrentOrderID == 2)
        {
            BeefBeforeFry.SetActive(true);
            PorkBeforeFry.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
