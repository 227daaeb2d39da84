/*
 * Seats the customer chosen earlier, read from GameData2.CurrentCharactorIndex, at this object's
 * position on Start and again each time CharactorCreator_Create is posted. Registering in Awake
 * makes it listen before any Start runs.
 */
using UnityEngine;

public class restaurant1CharactorCreator : MonoBehaviour {

    public GameObject[] charactorSit;

	// Use this for initialization
	void Awake () {
        NotificationCenter.DefaultCenter().AddObserver(this, "CharactorCreator_Create");
	}

    void Start()
    {
          Instantiate(charactorSit[GameData2.CurrentCharactorIndex],transform.position,Quaternion.identity);
    }

    void CharactorCreator_Create()
    {
        Instantiate(charactorSit[GameData2.CurrentCharactorIndex],transform.position,Quaternion.identity);

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
