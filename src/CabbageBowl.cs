/*
 * Spawns a falling copy of a cabbage leaf, named by a notification's string data, and spins it
 * with a random torque. Half a second later it destroys that copy and shows the matching resting
 * sprite. The handler writes the chosen instance and sprite renderer into two shared fields, and
 * each coroutine copies them before it waits. The center leaf also plays the finish effects and
 * loads the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class CabbageBowl : MonoBehaviour
{
	public GameObject CabbageFalling1;
	public GameObject CabbageFalling2;
	public GameObject CabbageFalling3;
	public GameObject CabbageFalling4;
	public GameObject CabbageFalling5;
	public SpriteRenderer SRCabbage1;
	public SpriteRenderer SRCabbage2;
	public SpriteRenderer SRCabbage3;
	public SpriteRenderer SRCabbage4;
	public SpriteRenderer SRCabbage5;
	public GameObject ParitcleCelebrate;
	public AudioClip ClipFinish;

	private GameObject goFalling;
	private SpriteRenderer SRCurrent;
	
	void Start()
	{
		// Subscribes under a name matching the handler method below. The notification's data must
		// be one of the five leaf animation strings.
		NotificationCenter.DefaultCenter().AddObserver(this, "CabbageBowl_CreateFallingCabbage");	
	}

	public void CabbageBowl_CreateFallingCabbage(Notification noti)
	{
		// If data is not a string, this cast throws. A null or unlisted string matches no branch,
		// so nothing is spawned.
		string leafAnimation = (string)noti.data;
		float Torque = 0;
		if (leafAnimation =="LeftLeafOuterRotate")
		{
            SRCurrent = SRCabbage1;
            // Left-side leaves spin with torque in [-30, 0] and right-side leaves with [0, 30].
            // The center leaf gets 0 and falls without spinning.
            Torque = Random.Range(-30f, 0f);
            goFalling = Instantiate(CabbageFalling1);
			goFalling.GetComponent<Rigidbody2D>().AddTorque(Torque);
			StartCoroutine(Delay1Second());
		}else if (leafAnimation =="RightLeafOuterRotate")
		{
		    SRCurrent = SRCabbage2;
            Torque = Random.Range(0f, 30f);
            goFalling = Instantiate(CabbageFalling2);
			goFalling.GetComponent<Rigidbody2D>().AddTorque(Torque);
			StartCoroutine(Delay1Second());
		}else if (leafAnimation =="LeftLeafInnerRotate")
		{
		    SRCurrent = SRCabbage3;
            Torque = Random.Range(-30f, 0f);
            goFalling = Instantiate(CabbageFalling3);
			goFalling.GetComponent<Rigidbody2D>().AddTorque(Torque);
			StartCoroutine(Delay1Second());
		}else if (leafAnimation =="RightLeafInnerRotate")
		{
		    SRCurrent = SRCabbage4;
            Torque = Random.Range(0f, 30f);
            goFalling = Instantiate(CabbageFalling4);
			goFalling.GetComponent<Rigidbody2D>().AddTorque(Torque);
			StartCoroutine(Delay1Second());
		}else if (leafAnimation =="CenterLeafScreeze")
		{
		    SRCurrent = SRCabbage5;
            Torque = 0;
            goFalling = Instantiate(CabbageFalling5);
			goFalling.GetComponent<Rigidbody2D>().AddTorque(Torque);
			StartCoroutine(DelayFinish());
		}
	}

	IEnumerator Delay1Second()
	{
		// These copies are taken before the first yield, which runs inside StartCoroutine. A later
		// notification that overwrites goFalling and SRCurrent therefore cannot change which leaf
		// this coroutine finishes.
		GameObject go = goFalling;
		SpriteRenderer sr = SRCurrent;
		yield return new WaitForSeconds(0.5f);
		Destroy(go);
	    sr.enabled = true;
	    

    }

	IEnumerator DelayFinish()
	{
		GameObject go = goFalling;
		SpriteRenderer sr = SRCurrent;
		yield return new WaitForSeconds(0.5f);
		Destroy(go);
		Instantiate(ParitcleCelebrate);
		SoundManager.instance.PlaySingle(ClipFinish);
		sr.enabled = true;
		SceneManager.LoadScene("SaladPutTogether");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
