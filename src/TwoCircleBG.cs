using UnityEngine;

public class TwoCircleBG : MonoBehaviour {
    public GameObject[] Stages;
    // Use this for initialization
    void Start () {
		
	}
	
    void InitChild(int stageIndex)
    {
        TestA113OptionObject[] childOptions = Stages[stageIndex].GetComponentsInChildren<TestA113OptionObject>();

        foreach (TestA113OptionObject child in childOptions)
        {
            child.enabled = true;
        }

    }
	// Update is called once per frame
	void Update () {
		
	}
}
