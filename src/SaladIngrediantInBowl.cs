using UnityEngine;

public class SaladIngrediantInBowl : MonoBehaviour {
    public AudioClip ClipDo;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void IngrediantFinish()
    {
        this.gameObject.GetComponent<Animator>().enabled = false;
    }

    public void PlaySound()
    {
        SoundManager.instance.PlaySingle(ClipDo);
    }
}
