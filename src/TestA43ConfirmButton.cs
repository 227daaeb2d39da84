/*
 * Tints this object's UI Image as the pointer enters, presses, releases and leaves, so the object
 * must carry an Image component.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TestA43ConfirmButton : MonoBehaviour
{
    public Color ColorOver;
    public Color ColorClick;
    public Color ColorNormal;
    public AudioClip ClipWrong;
    
	// Use this for initialization
	void Start () {
	
	}
	
    public void OnItemEnter()
    {
        gameObject.GetComponent<Image>().color = ColorOver;
    }
    
    public void OnItemUp()
    {
        gameObject.GetComponent<Image>().color = ColorNormal;
    }
    
    public void OnItemDown()
    {
        gameObject.GetComponent<Image>().color = ColorClick;
    }
    
    public void OnItemExit()
    {
        gameObject.GetComponent<Image>().color = ColorNormal;
    }

    /// <summary>
    /// Clicking adds nothing beyond the tints set by OnItemDown and OnItemUp.
    /// </summary>
    public void OnItemClick()
    {
    }
}
