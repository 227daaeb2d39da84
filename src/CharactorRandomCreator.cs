/*
 * Picks the customer for this visit and spawns its walking prefab. When the walker reports it has
 * reached the table, it swaps in the matching sitting prefab and opens the menu 0.8 s later. The
 * chosen index is stored in GameData2.CurrentCharactorIndex, so the two arrays, and creators in
 * other scenes, must list characters in the same order.
 */
using UnityEngine;
using System.Collections;

public class CharactorRandomCreator : MonoBehaviour {


    public GameObject[] CharactorsWalking;
    public GameObject[] CharactorSitting;

    public AudioClip ClipChoose;

    private GameObject goWalking;

	// Use this for initialization
	void Start () {
       
        

        
        // Integer Random.Range excludes the upper bound, so with 5 walkers the index is 1 to 4.
        GameData2.CurrentCharactorIndex =  Random.Range(1,CharactorsWalking.Length);
        goWalking =  Instantiate(CharactorsWalking[GameData2.CurrentCharactorIndex]);
        NotificationCenter.DefaultCenter().AddObserver(this, "CharactorRandomCreator_CreateSit");
		SoundManager.instance.PlaySingle(ClipChoose);
    }

    void CharactorRandomCreator_CreateSit()
    {

        Destroy(goWalking);
        // The sitting character appears at this object's x and y with z set to -1.
        Instantiate(CharactorSitting[GameData2.CurrentCharactorIndex],new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,-1),Quaternion.identity);
        
        StartCoroutine(StartShowMenu());
        
        
        
    }

    IEnumerator StartShowMenu()
    {
        yield return new WaitForSeconds(0.8f);
        NotificationCenter.DefaultCenter().PostNotification(this,"UI_Menu_Init");
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
