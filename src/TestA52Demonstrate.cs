using UnityEngine;

public class TestA52Demonstrate : MonoBehaviour
{
    public AudioClip ClipKacha;
    
	// Use this for initialization
	void Start () {
	
	}
	
    public void PlaySound()
    {
        
    }
    
    public void SelfDestroy()
    {
        Destroy(gameObject);
    }
    
	// Update is called once per frame
	void Update () {
	
	}
}
