/*
 * Memory-pairs board of eight cards holding four fruits. Each card pick arrives as a
 * FourFrames_FourCardsTrigger notification carrying a fruit number. The first pick is stored; the
 * second locks every card collider, waits 0.8 s and compares. A match plays that fruit's clip,
 * shows sparks and posts FruitFrame_Correct, while a miss plays an error clip and posts
 * FruitFrame_EnableCanClick. After four matches the board cheers, posts FriteNameManager_LoadNext
 * and destroys itself.
 */
using UnityEngine;
using System.Collections;
using TweenJS;

public class EightFrames : MonoBehaviour {
	public GameObject[] CardList;
	public GameObject SparkParticle;
	public AudioClip[] ClipsFruit;
	public AudioClip[] ClipCheer;
	public AudioClip[] ClipError;

	/// <summary>
	/// times is 0 while waiting for the first pick of a pair and 1 while waiting for the second.
	/// </summary>
	private int times;
	private int firstTimeNumber = -1;
	private int secondTimeNumber = -1;
	private int correctTimes = 0;


	public void FourFrames_FourCardsTrigger(Notification noti){
		int number = (int)noti.data;
		StartCoroutine (Start_FourFrames_FourCardsTrigger (number));
	}

	IEnumerator Start_FourFrames_FourCardsTrigger(int _number){
		// Picks are compared by fruit number, not by card, so any two cards showing the same fruit
		// form a match.
		if (times == 0) {
			times = 1;
			firstTimeNumber = _number;
		} else if (times == 1) {
			Debug.Log ("执行了其他卡片都不能动");
			ChangeCollider (false);
			yield return new WaitForSeconds(0.8f);
			secondTimeNumber = _number;
			if (firstTimeNumber == secondTimeNumber) {
				SoundManager.instance.PlaySingle2 (ClipsFruit [firstTimeNumber]);
				times = 0;
				firstTimeNumber = -1;
				firstTimeNumber = -1;
				Instantiate (SparkParticle, new Vector3(0, 0, -6), Quaternion.identity);
				NotificationCenter.DefaultCenter ().PostNotification (this, "FruitFrame_Correct");
				ChangeCollider (true);
				yield return new WaitForSeconds(0.8f);
				correctTimes++;
				// Four is the number of pairs RandomInit lays out, so this fires once the board is
				// cleared.
				if (correctTimes == 4) {
					SoundManager.instance.PlayLongEffect (ClipCheer [UnityEngine.Random.Range (0, ClipCheer.Length)]);
					NotificationCenter.DefaultCenter ().PostNotification (this, "FriteNameManager_LoadNext");
					Destroy (this.gameObject);
				}
			} else {
				SoundManager.instance.PlayLongEffect (ClipError [UnityEngine.Random.Range (0, ClipError.Length)]);
				NotificationCenter.DefaultCenter ().PostNotification (this, "FruitFrame_EnableCanClick");
				times = 0;
				firstTimeNumber = -1;
				firstTimeNumber = -1;
				yield return new WaitForSeconds(0.8f);
				ChangeCollider (true);
			}
		}
	}

	void Awake(){
		NotificationCenter.DefaultCenter ().AddObserver (this, "FourFrames_FourCardsTrigger");
	}
	// Use this for initialization
	void Start () {
		RandomInit ();
	}


	void ChangeCollider(bool enabled){
		foreach (GameObject item in CardList) {
			if (item != null) {
				item.GetComponent<BoxCollider2D> ().enabled = enabled;
			}
		}
	}
	void RandomInit(){
		// Each of the first four fruitNumbers goes to the two cards named by consecutive order
		// entries, making the pairs the matching logic expects; ClipsFruit is later indexed by
		// these numbers.
		int[] order = IndexRandomNum.GetIndexRandomNum (0, 8);
		int[] fruitNumbers = IndexRandomNum.GetIndexRandomNum (0, 9);
		CardList [order [0]].GetComponent<FruitFrame> ().InitSprite (fruitNumbers[0]);
		CardList [order [1]].GetComponent<FruitFrame> ().InitSprite (fruitNumbers[0]);
		CardList [order [2]].GetComponent<FruitFrame> ().InitSprite (fruitNumbers[1]);
		CardList [order [3]].GetComponent<FruitFrame> ().InitSprite (fruitNumbers[1]);
		CardList [order [4]].GetComponent<FruitFrame> ().InitSprite (fruitNumbers[2]);
		CardList [order [5]].GetComponent<FruitFrame> ().InitSprite (fruitNumbers[2]);
		CardList [order [6]].GetComponent<FruitFrame> ().InitSprite (fruitNumbers[3]);
		CardList [order [7]].GetComponent<FruitFrame> ().InitSprite (fruitNumbers[3]);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
