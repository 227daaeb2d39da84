/*
 * Steps through a series of cutting stages. On Start, and on each "PizzaCutManager_CreateNext"
 * notification (PeelManager posts it), it removes every object tagged "Ingrediant", waits one
 * second, and spawns the ingredient and knife prefabs for the current step. The prefab set is
 * picked by GameData2.SaladType. The shared step counter advances once per stage. Once step
 * reaches the length of Flavor1GOS, the finish sound and particle play and the "SaladCabbage"
 * scene loads two seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class BBQCutManager : MonoBehaviour
{
    public GameObject[] Flavor1GOS;
    public GameObject[] Flavor1Knife;
    public GameObject[] Flavor2GOS;
    public GameObject[] Flavor2Knife;

    public AudioClip ClipFinish;
    public GameObject ParticleFinish;

    /// <summary>
    /// Starts at 1, so element 0 of each prefab array is never spawned. All four arrays are indexed
    /// in parallel by this counter.
    /// </summary>
    private int step = 1;

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "PizzaCutManager_CreateNext");
    }

    void Start()
    {
        PizzaCutManager_CreateNext();
    }

    IEnumerator Start_BBQCutManager_CreateNext()
    {
        if (step >= Flavor1GOS.Length)
        {
            SoundManager.instance.PlaySingle(ClipFinish);
            Instantiate(ParticleFinish);
            yield return new WaitForSeconds(2f);

            SceneManager.LoadScene("SaladCabbage");
        }

        GameObject[] goDestroys = GameObject.FindGameObjectsWithTag("Ingrediant");
        foreach (GameObject go in goDestroys)
        {
            Destroy(go);
        }

        yield return new WaitForSeconds(1f);

        if (GameData2.SaladType == 0)
        {
            if (Flavor1GOS[step] != null)
            {
                GameObject go1 = Instantiate(Flavor1GOS[step]);
                go1.name = go1.name.Replace("(Clone)", "");
            }

            if (Flavor1Knife[step] != null)
            {
                GameObject go2 = Instantiate(Flavor1Knife[step]);
                go2.name = go2.name.Replace("(Clone)", "");
            }
        }
        else if (GameData2.SaladType == 1)
        {
            if (Flavor2GOS[step] != null)
            {
                GameObject go1 = Instantiate(Flavor2GOS[step]);
                go1.name = go1.name.Replace("(Clone)", "");
            }

            if (Flavor2Knife[step] != null)
            {
                GameObject go2 = Instantiate(Flavor2Knife[step]);
                go2.name = go2.name.Replace("(Clone)", "");
            }
        }



        step++;
    }

    void PizzaCutManager_CreateNext()
    {
        StartCoroutine(Start_BBQCutManager_CreateNext());
    }
}
