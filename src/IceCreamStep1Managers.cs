/*
 * Runs the first ice-cream step three times, once per chosen flavor. Each round clears the
 * previous round's ingredients and spawns from Resources the prefabs listed for that flavor. On
 * the fourth call it divides the stage score by three, posts the heart update, and two seconds
 * later asks for the next stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IceCreamStep1Managers : MonoBehaviour
{
	/// <summary>
	/// Indexed by flavor number, and entry 0 is a placeholder so that flavors 1–9 map directly. A
	/// '|' separates several prefab names, so entry 1 gives CountDownLitter and SliceManager2.
	/// </summary>
	private List<string> Step1OrderObjectName;

	private int step=1;


	// Use this for initialization
	void Start ()
	{
		Step1OrderObjectName = new List<string> ();

		Step1OrderObjectName.Add ("");
		Step1OrderObjectName.Add ("CountDownLitter|SliceManager2");
		Step1OrderObjectName.Add ("CountDownLitter|SliceManager2");
		Step1OrderObjectName.Add ("CountDownLitter|SliceManager2");
		Step1OrderObjectName.Add ("CountDownLitter|SliceManager2");
		Step1OrderObjectName.Add ("CountDownLitter|SliceManager2");
		Step1OrderObjectName.Add ("CountDownLitter|SliceManager2");
		Step1OrderObjectName.Add ("BlueberryPick2");
		Step1OrderObjectName.Add ("StraberryPick2");
		Step1OrderObjectName.Add ("CountDownLitter|SliceManager2");


		IceCreamStep1Manager_Create ();
	}




	void Awake(){
		NotificationCenter.DefaultCenter().AddObserver(this, "IceCreamStep1Manager_Create");

	}


	void IceCreamStep1Manager_Create(){
		Debug.Log ("调用了IceCreamStep1Manager_Create");
		//销毁上次做的slicesomething
		GameObject[] ingrediants=GameObject.FindGameObjectsWithTag("Ingrediant");

		foreach (GameObject go in ingrediants) {
			// Objects that share this manager's name are kept, so the manager is not destroyed
			// along with the ingredients.
			if (gameObject.name != go.name) {
				Destroy (go);
			}
		}

		//先创建片的东西
		string ObjectsToBeCreated = string.Empty;

		if (step == 1) {
			ObjectsToBeCreated = Step1OrderObjectName [GameData2.IceCreamFlavor1];
		} else if (step == 2) {
			ObjectsToBeCreated = Step1OrderObjectName [GameData2.IceCreamFlavor2];
		} else if (step == 3) {
			ObjectsToBeCreated = Step1OrderObjectName [GameData2.IceCreamFlavor3];
		}

		string[] needToCreate=ObjectsToBeCreated.Split ('|');

		if (step <= 3) {
			foreach (string objectName in needToCreate) {
				GameObject.Instantiate(Resources.Load(objectName));
			}
			
			step++;
		}else{
			GameData2.Stage1Score=Mathf.RoundToInt(GameData2.Stage1Score/3);
			NotificationCenter.DefaultCenter().PostNotification(this, "UI_Heart_UpdateHeart");
			StartCoroutine (ShowNext ());
		}

	}

	IEnumerator ShowNext(){
		yield return new WaitForSeconds(2f);

		NotificationCenter.DefaultCenter().PostNotification(this, "SM_LoadNextStage");
	}
}
