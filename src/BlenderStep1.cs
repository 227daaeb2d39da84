/*
 * On the BlenderStep1_RiseWater notification, fires the Rise trigger on the Animator of this
 * object's parent, not on its own.
 */
using UnityEngine;
using DG.Tweening;

public class BlenderStep1 : MonoBehaviour {
	void Awake () {

		NotificationCenter.DefaultCenter().AddObserver(this, "BlenderStep1_RiseWater");
	}
	
	void BlenderStep1_RiseWater(){

		this.gameObject.transform.parent.gameObject.GetComponent<Animator>().SetTrigger("Rise");
	}
	// Update is called once per frame
	void Update () {
		
	}
}
