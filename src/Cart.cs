/*
 * Forwards ingredient objects whose name contains "OnRack" entering or leaving this trigger as
 * Cart_Enter and Cart_Exit notifications carrying the object. It also loads the scene named
 * NextScene one second after AfterOut starts its coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cart : MonoBehaviour
{
    /// <summary>
    /// Scene name handed to SceneManager.LoadScene; Unity can only load it if it is in the build
    /// settings.
    /// </summary>
    public string NextScene;

    // Start is called before the first frame update
    void Start()
    {
    }

    void OnTriggerEnter2D(Collider2D other)//进入了采集车
    {
        // Both the tag and the name are checked, so objects without "OnRack" in their name pass
        // through silently.
        if (other.gameObject.tag == "Ingrediant" && other.gameObject.name.Contains("OnRack"))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "Cart_Enter", other.gameObject);

        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Ingrediant" && other.gameObject.name.Contains("OnRack"))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "Cart_Exit", other.gameObject);

        }
    }

    void AfterOut()
    {
        StartCoroutine(GoToNextScene());
    }

    IEnumerator GoToNextScene()
    {
        yield return new WaitForSeconds(1.0f);

        SceneManager.LoadScene(NextScene);
    }
}
