/*
 * Spawns the seated customer chosen earlier, at the prefab's own saved position, once on Start.
 */
using UnityEngine;

public class Restaurant2CharactorCreator : MonoBehaviour {

    public GameObject[] charactorSit;



    // Use this for initialization
    void Start () {

        Instantiate(charactorSit[GameData2.CurrentCharactorIndex]);
    }

    // Update is called once per frame
    void Update () {

    }
}
