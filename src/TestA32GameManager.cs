/*
 * Counts TestA32GameManager_Check notifications, one per piece that TestA32Item drops on its
 * matching slot. At eight or more it hides Conparitioinssss and shows ConparitionAnimation.
 * Peeking jumps straight to the animation and also hides ConparitionPad.
 */
using UnityEngine;

public class TestA32GameManager :MonoBehaviour
{
	public GameObject Conparitioinssss;
	public GameObject ConparitionAnimation;
	public GameObject ConparitionPad;
	public AudioClip ClipWrong;
	int Count;
	void Start ()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"TestA32GameManager_Check");
		NotificationCenter.DefaultCenter ().AddObserver (this, "GameManagerA11_LookAtAnswer");
	}

	void TestA32GameManager_Check()
	{
		Count++;
		Debug.Log ("Count:" + Count);
		if(Count>=8)
		{
			Debug.Log("通过");
			Conparitioinssss.SetActive(false);
			ConparitionAnimation.SetActive(true);
		}
	}

	void GameManagerA11_LookAtAnswer()
	{
		Conparitioinssss.SetActive(false);
		ConparitionPad.SetActive(false);
		ConparitionAnimation.SetActive(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
