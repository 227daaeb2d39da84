// Stand-in for the UI kit's controllers (UIPT_PRO_SoundController, UIPT_PRO_ParticleController): sounds recorded, particles instantiated.
using UnityEngine;

public class UIPT_PRO_SoundController : MonoBehaviour
{
    private static UIPT_PRO_SoundController instance;

    public static UIPT_PRO_SoundController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UIPT_PRO_SoundController>();
                if (instance == null) instance = new GameObject("UIPT_PRO_SoundController").AddComponent<UIPT_PRO_SoundController>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null) instance = this;
    }

    public void Play_SoundClick()
    {
        StandIn.Host.UiKitSounds.Add("Click");
    }

    public void Play_SoundDisable()
    {
        StandIn.Host.UiKitSounds.Add("Disable");
    }
}

public class UIPT_PRO_ParticleController : MonoBehaviour
{
    private static UIPT_PRO_ParticleController instance;

    public GameObject m_PrefabFullFIll;

    public static UIPT_PRO_ParticleController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UIPT_PRO_ParticleController>();
                if (instance == null) instance = new GameObject("UIPT_PRO_ParticleController").AddComponent<UIPT_PRO_ParticleController>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null) instance = this;
    }

    public void CreateParticle(GameObject target, GameObject prefab)
    {
        if (prefab == null || target == null) return;
        Instantiate(prefab, target.transform.position, Quaternion.identity);
    }
}
