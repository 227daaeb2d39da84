/*
 * Reports whether the pointer is over UI. It raycasts the current mouse position through every
 * GraphicRaycaster in this object's hierarchy, itself included, and returns true at the first hit,
 * false otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UI_Avoider : MonoBehaviour {

    public bool isTouchOnUI()
    {
        // Needs a direct child named EventSystem holding an EventSystem component, because the
        // pointer data is built for it.
        EventSystem eventSystem = this.gameObject.transform.Find("EventSystem").GetComponent<EventSystem>();
        Transform[] children = GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
			GraphicRaycaster gr = child.GetComponent<GraphicRaycaster>();

            if (gr)
            {
                PointerEventData ped = new PointerEventData(eventSystem);
                ped.pressPosition = Input.mousePosition;
                ped.position = Input.mousePosition;

                List<RaycastResult> results = new List<RaycastResult>();
                gr.Raycast(ped, results);
                if (results.Count > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
