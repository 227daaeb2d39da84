using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UI_Avoider : MonoBehaviour {

    public bool isTouchOnUI()
    {
        EventSystem eventSystem = this.gameObject.transform.Find("EventSystem").GetComponent<EventSystem>();
        Transform[] o2 = GetComponentsInChildren<Transform>();
        foreach (Transform o in o2)
        {
			GraphicRaycaster gr = o.GetComponent<GraphicRaycaster>();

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
