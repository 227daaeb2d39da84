/*
 * Counts removed peel pieces. Start spawns the peel tip and plays the voice clip, and each
 * "PeelManager_AddCount" notification adds one. Once the count reaches PeelCount, it posts
 * "PizzaCutManager_CreateNext" to move to the next cutting stage and destroys the object named
 * DestroyName.
 */
using UnityEngine;

public class PeelManager : MonoBehaviour
{

    public string DestroyName;
    public GameObject PeelTips;

    public AudioClip ClipPeelVoice;

    public int PeelCount = 2;

    private int count;

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "PeelManager_AddCount");
    }

    // Use this for initialization
    void Start()
    {
        Instantiate(PeelTips);
        SoundManager.instance.PlayChannel2(ClipPeelVoice);
    }

    void PeelManager_AddCount()
    {
        count++;

        if (count >= PeelCount)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "PizzaCutManager_CreateNext");
            Destroy(GameObject.Find(DestroyName));
        }
    }

    // Update is called once per frame 
    void Update()
    {

    }
}
