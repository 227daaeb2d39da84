/*
 * Answers notifications from the juice steps. One spawns the kettle from Resources; another
 * enables the blender button's BlenderBlending component and shows the blender percentage canvas.
 */
using UnityEngine;

public class JuicePourManager : MonoBehaviour
{

	public string KettleName="KettleWater";

	public string BlenderButtonName="BlenderButton";
	public string UI_BlenderPercentageName="UI_BlenderPercentage";
	void Awake(){
		NotificationCenter.DefaultCenter().AddObserver(this, "JuicePourManager_CreateFruite");
		NotificationCenter.DefaultCenter().AddObserver(this, "JuicePourManager_CreateWater");
		NotificationCenter.DefaultCenter().AddObserver(this, "JuicePourManager_EnableButton");

	}

	void JuicePourManager_CreateWater (){
		GameObject go=(GameObject)GameObject.Instantiate (Resources.Load (KettleName));
		// Strips "(Clone)" so the instance carries the plain resource name.
		go.name=go.name.Replace ("(Clone)", string.Empty);
	}

	void JuicePourManager_EnableButton (){
		GameObject blenderButton=GameObject.Find (BlenderButtonName);
		// KettleWater posts this notification once the blender lid has fallen.
		blenderButton.GetComponent<BlenderBlending> ().enabled = true;

		GameObject.Find (UI_BlenderPercentageName).GetComponentInChildren<Canvas>().enabled=true;
	}
}
