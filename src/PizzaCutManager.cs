/*
 * Steps through the cutting sequence for the chosen flavour. Start calls it once, and so does each
 * "PizzaCutManager_CreateNext" post after that. Each step clears objects tagged "Ingrediant",
 * waits one second, spawns the food and knife prefabs at index step for GameData2.SaladType, and
 * advances step. Once step reaches Flavor1GOS.Length, it plays the finish sound and particles and
 * loads "KitchenAddPizza" after 3.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PizzaCutManager : MonoBehaviour {

    public GameObject[] Flavor1GOS;
    public GameObject[] Flavor1Knife;

    public GameObject[] Flavor2GOS;
    public GameObject[] Flavor2Knife;

    public GameObject[] Flavor3GOS;
    public GameObject[] Flavor3Knife;

    public AudioClip ClipFinish;

    /// <summary>
    /// Starts at 1 and only grows, so index 0 of the flavour arrays is never spawned here.
    /// </summary>
    int step = 1;

    public GameObject ParticleFinish;

    void Awake() {
        NotificationCenter.DefaultCenter().AddObserver(this, "PizzaCutManager_CreateNext");
    }

    void Start() {
        PizzaCutManager_CreateNext();
    }

    IEnumerator Start_PizzaCutManager_CreateNext() {
        // The end test uses Flavor1GOS.Length for every SaladType, so the other four arrays need
        // entries up to the same index.
        if (step >= Flavor1GOS.Length) {
            SoundManager.instance.PlaySingle(ClipFinish);
            Instantiate(ParticleFinish);
            yield return new WaitForSeconds(3.5f);
            SceneManager.LoadScene("KitchenAddPizza");
        }
        GameObject[] goDestroys = GameObject.FindGameObjectsWithTag("Ingrediant");
        foreach (var item in goDestroys) {
            Destroy(item);
        }
        yield return new WaitForSeconds(1);
        if (GameData2.SaladType == 0) {
            if (Flavor1GOS[step] != null) {
                GameObject go = Instantiate(Flavor1GOS[step]);
                // Removing "(Clone)" gives the spawned object the prefab's name, so name lookups
                // such as GameObject.Find can match it.
                go.name = go.name.Replace("(Clone)", string.Empty);
            }
            // Null slots are allowed, so a step can spawn only the food or only the knife.
            if (Flavor1Knife[step] != null) {
                GameObject go1 = Instantiate(Flavor1Knife[step]);
                go1.name = go1.name.Replace("(Clone)", string.Empty);
            }
        }
        else if (GameData2.SaladType == 1) {
            if (Flavor2GOS[step] != null) {
                GameObject go = Instantiate(Flavor2GOS[step]);
                go.name = go.name.Replace("(Clone)", string.Empty);
            }
            if (Flavor2Knife[step] != null) {
                GameObject go1 = Instantiate(Flavor2Knife[step]);
                go1.name = go1.name.Replace("(Clone)", string.Empty);
            }
        }
        else if (GameData2.SaladType == 2) {
            if (Flavor3GOS[step] != null) {
                GameObject go = Instantiate(Flavor3GOS[step]);
                go.name = go.name.Replace("(Clone)", string.Empty);
            }
            if (Flavor3Knife[step] != null) {
                GameObject go1 = Instantiate(Flavor3Knife[step]);
                go1.name = go1.name.Replace("(Clone)", string.Empty);
            }
        }
        // A SaladType other than 0, 1 or 2 spawns nothing, but step still advances.
        step++;
    }

    void PizzaCutManager_CreateNext() {
        StartCoroutine(Start_PizzaCutManager_CreateNext());
    }

    void Update() {

    }
}
