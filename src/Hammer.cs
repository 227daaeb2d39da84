/*
 * Public callbacks for the hammer. PlayHitSound spawns GoStamp at GoHitPoint's position and plays
 * ClipHit; Destroy posts SteakRawHit_EnableCanHit before removing the hammer's GameObject.
 */
using UnityEngine;

public class Hammer : MonoBehaviour {
    public AudioClip ClipHit;
    public GameObject GoStamp;
    public GameObject GoHitPoint;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void PlayHitSound()
    {
        Instantiate(GoStamp, this.GoHitPoint.transform.position, Quaternion.identity);
        SoundManager.instance.PlaySingle(ClipHit);
    }

    public void Destroy()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "SteakRawHit_EnableCanHit");
        GameObject.Destroy(gameObject);
    }
}
