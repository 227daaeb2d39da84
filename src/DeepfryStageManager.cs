/*
 * Spawns each deep-fry stage's objects in turn. Start spawns stage 1, and every
 * DeepfryStageManager_Next notification spawns the current stage's array and then advances
 * CurrentStage.
 */
using UnityEngine;

public class DeepfryStageManager : MonoBehaviour
{
    public GameObject[] Step1Objects;
    public GameObject[] Step2Objects;
    public GameObject[] Step3Objects;
    int CurrentStage = 1;

	// Use this for initialization
	void Start ()
    {
        DeepfryStageManager_Next();
	}

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "DeepfryStageManager_Next");
    }

    public void DeepfryStageManager_Next()
    {
        GameObject[] PickedArray = null;

        if (CurrentStage == 1) { PickedArray = Step1Objects; }
        else if (CurrentStage == 2) { PickedArray = Step2Objects; }
        else if (CurrentStage == 3) { PickedArray = Step3Objects; }

        for (int i = 0; i < PickedArray.Length; i++)
        {
            GameObject item = Instantiate(PickedArray[i]);
            // Stripping "(Clone)" keeps the spawned names equal to the prefab names, which the
            // click handlers compare against collider names.
            item.name = item.name.Replace("(Clone)", "");
        }

        CurrentStage++;
    }

    // Update is called once per frame
    void Update ()
    {
	
	}
}
