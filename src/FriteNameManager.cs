using UnityEngine;

public class FriteNameManager : MonoBehaviour {

	private int Step = 0;

	public GameObject[] FramesINeedToCreate;

	// Use this for initialization
	void Start () {
		FriteNameManager_LoadNext ();
	}

	void Awake(){
		NotificationCenter.DefaultCenter ().AddObserver (this, "FriteNameManager_LoadNext");
	}

	void FriteNameManager_LoadNext(){
		Instantiate (FramesINeedToCreate [Step]);
		if (Step < 8)
			Step++;
		else
			Step = 0;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
