/*
 * Handles one UI answer tile. The public OnItem methods tint its Image with the hover, pressed or
 * normal colour. Clicking the answer posts TestA31Boxes_StartCount and hides the parent Canvas. A
 * wrong click plays ClipWrong and, two seconds later, loads the IQTest Level Select scene.
 */
using UnityEngine;
using System.Collections;

public class TestA31Item : MonoBehaviour {
	public Color ColorOver;
	public Color ColorClick;
	public Color ColorNormal;
	public bool IsAnswer;
	public AudioClip ClipWrong;
	// Use this for initialization

	void Start () {
	
	}

	public void OnItemEnter()
	{
		this.gameObject.GetComponent<UnityEngine.UI.Image>().color = ColorOver;
	}
	public void OnItemUp()
	{
		this.gameObject.GetComponent<UnityEngine.UI.Image>().color = ColorNormal;
	}
	public void OnItemDown()
	{
		this.gameObject.GetComponent<UnityEngine.UI.Image>().color = ColorClick;
	}
	public void OnItemExit()
	{
		this.gameObject.GetComponent<UnityEngine.UI.Image>().color = ColorNormal;
	}
	public void OnItemClick()
	{
		if(IsAnswer)
		{
			NotificationCenter.DefaultCenter().PostNotification(this,"TestA31Boxes_StartCount");
			// This requires the direct parent to carry a Canvas. Disabling it hides everything
			// that Canvas renders, so no second choice can be made.
			this.gameObject.transform.parent.GetComponent<UnityEngine.Canvas>().enabled = false;
		}
		else
		{
			StartCoroutine(Start_KeepTrying());
		}
	}

	IEnumerator Start_KeepTrying()
	{
		SoundManager.instance.PlayChannel2(ClipWrong);
		yield return new WaitForSeconds(2f);
		UnityEngine.SceneManagement.SceneManager.LoadScene("IQTest Level Select");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
