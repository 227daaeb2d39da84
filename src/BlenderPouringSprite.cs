/*
 * Sets up the pouring blender for the current order. Start picks the three pour sprites and the
 * particle colour by GameData2.CurrentOrderID, so each array needs an entry per order. The
 * "BlenderPouringSprite_StartRotate" notification fires the Animator's "Rotate" trigger. StartPour
 * starts the pour particles and posts "JuiceCup_Rise".
 */
using UnityEngine;

public class BlenderPouringSprite : MonoBehaviour {

    public GameObject PouringJuiceSprite0;
    public GameObject PouringJuiceSprite30;
    public GameObject PouringJuiceSprite60;
    public GameObject PouringWaterParticle;

    public Sprite[] Sprites0;
    public Sprite[] Sprites30;
    public Sprite[] Sprites60;

    public Color[] Colors;

    public AudioClip ClipPour;

    void Awake() {
        NotificationCenter.DefaultCenter().AddObserver(this, "BlenderPouringSprite_StartRotate");
    }
    void Start() {
        PouringJuiceSprite0.GetComponent<SpriteRenderer>().sprite = Sprites0[GameData2.CurrentOrderID];
        PouringJuiceSprite30.GetComponent<SpriteRenderer>().sprite = Sprites30[GameData2.CurrentOrderID];
        PouringJuiceSprite60.GetComponent<SpriteRenderer>().sprite = Sprites60[GameData2.CurrentOrderID];

        PouringWaterParticle.GetComponent<ParticleSystem>().startColor = Colors[GameData2.CurrentOrderID];

        SoundManager.instance.PlayLongEffect(ClipPour);
    }

    /// <summary>
    /// Public and not called within this class. It only starts the particles; nothing here stops
    /// them.
    /// </summary>
    public void StartPour() {
        PouringWaterParticle.GetComponent<ParticleSystem>().Play();
        NotificationCenter.DefaultCenter().PostNotification(this, "JuiceCup_Rise");
    }

    /// <summary>
    /// Registered in Awake. The Animator on this object needs a "Rotate" trigger.
    /// </summary>
    void BlenderPouringSprite_StartRotate() {
        gameObject.GetComponent<Animator>().SetTrigger("Rotate");
    }

    // Update is called once per frame
    void Update() {

    }
}
