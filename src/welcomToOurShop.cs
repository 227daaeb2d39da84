/*
 * Makes the shop a click target. A click that is not over the UI and whose ray hits this object's
 * name sends the nearest "Player"-tagged character walking to this shop, which then loads
 * nextSceneName. For restaurant index 1, the click is ignored while GameData2 reports the shop as
 * locked with "y".
 */
using UnityEngine;

public class welcomToOurShop : MonoBehaviour {
	
	public string nextSceneName;

	public GameObject ui;
	public int RestaurantIndex;

	void Start () {
		
	}
/// <summary>
/// A linear scan that keeps only a strictly closer candidate, so ties go to the earlier entry and
/// an empty array returns null.
/// </summary>
GameObject GetClosestObject(GameObject[] candidates)
{
    GameObject bestTarget = null;
    
    float closestDistance = Mathf.Infinity;
    Vector3 currentPosition = this.transform.position;
    foreach(GameObject potentialTarget in candidates)
    {
        float distanceToTarget = Vector3.Distance(potentialTarget.transform.position, currentPosition);
        if(distanceToTarget < closestDistance)
        {
            bestTarget = potentialTarget;
            closestDistance = distanceToTarget;
        }
    }
    return bestTarget;
}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			bool touchUI = ui.GetComponent<UI_Avoider>().isTouchOnUI();
			if(touchUI)
			return;
					RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
					if (hit.collider == null || hit.collider.name != gameObject.name)
					return; 
					
			if(RestaurantIndex == 1)	
			{
				string isLock = GameData2.GetIceCreamIsLock();
				if(isLock == "y")
				{
					return;
				}
			}

			GameObject charactor = GetClosestObject(GameObject.FindGameObjectsWithTag("Player"));
			
			if(charactor != null)
			{
				charactor.GetComponent<walkingCharactor>().WalkIntoShop(gameObject.transform.position.x, nextSceneName);
				GameObject[] allShop = GameObject.FindGameObjectsWithTag("Shop");
				foreach (GameObject shop in allShop) 
				{
				}
			}
		}
	}
}
