/*
 * Caches the attached ScrollRect when the object starts, and plays the "error" sound effect
 * through the AudioManager singleton whenever Suo is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DddgeGameScrollRect : MonoBehaviour
{
    bool _isdomove = false;
    ScrollRect _scr;
    void Start()
    {
        _scr = GetComponent<ScrollRect>();
    }

    // Update is called once per frame
    void Update()
    {

        
    }
    public void Suo()
    {
        Singleton<AudioManager>.Instance.PlayEffect("error", false);
    }
}
