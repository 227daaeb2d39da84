/*
 * Hides Circle as ClipIntro starts and reactivates it after a fixed two-second delay, regardless
 * of how long the clip runs.
 */
using UnityEngine;
using System.Collections;

public class TestA51GameManager : MonoBehaviour
{
    public GameObject Circle;
    public AudioClip ClipIntro;
        
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(Start_Delay(2.0f));
	}
	
    IEnumerator Start_Delay(float Seconds)
    {
        Circle.SetActive(false);
        SoundManager.instance.PlayChannel2(ClipIntro);
        yield return new WaitForSeconds(Seconds);
        Circle.SetActive(true);
    }
    
	// Update is called once per frame
	void Update () {
	
	}
}
