using UnityEngine;

public class TestA12CharactorBody : MonoBehaviour {
    public AudioClip ClipNotice;

    // Use this for initialization
    void Start()
    {
        SoundManager.instance.PlayChannel2(ClipNotice);
    }

    public void GoToStage2()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "TestA12GameManager_Stage2");
    }

	// Update is called once per frame
	void Update () {
		
	}
}
