/*
 * Times the ice-cream pouring stage and spawns what is poured. Each create notification swaps the
 * previous fruit for the one that matches the current flavor step, or for milk once the step
 * passes 3. The score notification stops the clock and turns the elapsed time into a 1–5 rating.
 * That rating is stored in GameData2, shown through the AddScore2 prefab and followed by the heart
 * update notification.
 */
using UnityEngine;
using System.Collections;

public class IceCreamPourManager : MonoBehaviour
{
	public GameObject[] Fruits;
	public GameObject Milk;
	public GameObject AddScore2;

	private GameObject CurrentFruit;

	private bool stopCalculateTime;
	/// <summary>
	/// Counts from this component's first frame and is never reset here, so it covers the whole
	/// stage up to scoring.
	/// </summary>
	private float timePassed;

	public float BestTime=24f;
	public float WorseTime=35f;

	// Use this for initialization
	void Start ()
	{
		IceCreamPourManager_CreateNew();
	}

	void Awake ()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "IceCreamPourManager_CreateNew");
		NotificationCenter.DefaultCenter().AddObserver(this, "IceCreamPourManager_Score");
	}

	void IceCreamPourManager_Score(){
		stopCalculateTime = true;

		int starsEarned=GetScoreByTime ();

		Debug.Log ("时间" + timePassed);

		GameObject addScore2 = GameObject.Instantiate (AddScore2);
		addScore2.GetComponent<AddScore3>().SetScore (starsEarned);

		NotificationCenter.DefaultCenter().PostNotification(this, "UI_Heart_UpdateHeart");
	}

	void IceCreamPourManager_CreateNew(){
		StartCoroutine(StartCreate());
	}

	public int GetScoreByTime(){
		Debug.Log ("时间" + timePassed);

		if (timePassed < BestTime) {
			GameData2.Stage2Score=5;
		} else if (timePassed >= BestTime && timePassed < BestTime + (WorseTime - BestTime) * 0.33f) {
			GameData2.Stage2Score=4;
		} else if (timePassed >= BestTime + (WorseTime - BestTime) * 0.33f && timePassed < BestTime + (WorseTime - BestTime) * 0.66f) {
			GameData2.Stage2Score=3;
		} else if (timePassed >= BestTime + (WorseTime - BestTime) * 0.66f && timePassed < BestTime + (WorseTime - BestTime)) {
			GameData2.Stage2Score=2;
		} else {
			GameData2.Stage2Score=1;
		}
			
		return GameData2.Stage2Score;
	}


	IEnumerator StartCreate(){

		if(GameData2.IceCreamFruitFlavorStep>3){
			if (CurrentFruit != null) {
				yield return new WaitForSeconds (1.5f);
				Destroy (CurrentFruit);
			}

			GameObject.Instantiate (Milk);

		}
		else{
			if (CurrentFruit != null) {
				yield return new WaitForSeconds (1.5f);
				Destroy (CurrentFruit);
			}

			int flavorIndex = 0;
			if (GameData2.IceCreamFruitFlavorStep == 1) {
				flavorIndex = GameData2.IceCreamFlavor1;
			} else if (GameData2.IceCreamFruitFlavorStep == 2) {
				flavorIndex = GameData2.IceCreamFlavor2;
			} else if (GameData2.IceCreamFruitFlavorStep == 3) {
				flavorIndex = GameData2.IceCreamFlavor3;
			}

			GameObject FruitNeedToCreate=Fruits[flavorIndex];

			CurrentFruit = GameObject.Instantiate (FruitNeedToCreate);
			CurrentFruit.name=CurrentFruit.name.Replace ("(Clone)", string.Empty);
		}
		yield return null;

	}

	// Update is called once per frame
	void Update ()
	{
		if (!stopCalculateTime) {
			timePassed += Time.deltaTime;
		}
	}
}
