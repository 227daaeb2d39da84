/*
 * Spawns ingredients in rounds: each round plays a random prompt clip and spawns CountDown. It
 * then spawns random CategoryObjects every Intervals[Step] seconds while count, raised by each
 * CategoryObjectEmiter_Correct notification, stays below Counts[Step]. Finally it advances Step,
 * celebrates, destroys every remaining Ingrediant-tagged object after one second and starts the
 * next round.
 */
using UnityEngine;
using System.Collections;
using System;
using TweenJS;

public class CategoryObjectEmiter : MonoBehaviour {

	public GameObject[] CategoryObjects;
	/// <summary>
	/// Intervals and Counts are indexed by Step, which cycles from 0 to 4, so each needs at least
	/// five entries.
	/// </summary>
	public float[] Intervals;
	public int[] Counts;
	public bool Pause = false;
	public GameObject ParticleCelebrate;
	public AudioClip[] ClipsLetsLearnMore;
	public GameObject CountDown;

	private int count = 0;
	private int Step = 0;

	// Use this for initialization
	void Start () {
		StartCoroutine (Start_CreateOneByOne ());
	}

	void Awake(){
		NotificationCenter.DefaultCenter ().AddObserver (this, "CategoryObjectEmiter_CreateOneByOne");
		NotificationCenter.DefaultCenter ().AddObserver (this, "CategoryObjectEmiter_Correct");
	}

	void CategoryObjectEmiter_Correct(){
		count++;
	}

	void CategoryObjectEmiter_CreateOneByOne(){
		StartCoroutine (Start_CreateOneByOne ());
	}

	IEnumerator Start_CreateOneByOne(){
		SoundManager.instance.PlayLongEffect (ClipsLetsLearnMore [UnityEngine.Random.Range (0, ClipsLetsLearnMore.Length)]);
		Instantiate (CountDown, this.gameObject.transform.position, Quaternion.identity);
		yield return new WaitForSeconds (0.8f);
		while (count < Counts [Step]) {
			yield return new WaitForSeconds (Intervals [Step]);
			GameObject go = Instantiate (CategoryObjects [UnityEngine.Random.Range (0, CategoryObjects.Length)]);
			// Appending the tick count gives each clone its own name; basket notifications and
			// FruitDropping's click tracking identify ingredients by name.
			go.name = go.name + DateTime.Now.Ticks.ToString ();
		}
		Step++;
		count = 0;
		if (Step >= 5)
			Step = 0;
		Instantiate (ParticleCelebrate, this.gameObject.transform.position, Quaternion.identity);
		yield return new WaitForSeconds (1.0f);
		GameObject[] ingrediants = GameObject.FindGameObjectsWithTag ("Ingrediant");
		foreach (GameObject item in ingrediants) {
			Destroy (item);
		}
		CategoryObjectEmiter_CreateOneByOne ();
	}



}
