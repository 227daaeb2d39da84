/*
 * Chooses a pair of food objects by restaurant: the SpringRoll pair for index 0 and the BaoZi pair
 * for 1 or any other index. It strips the suffix Unity gives instantiated copies from their names,
 * so name lookups see the plain name.
 */
using UnityEngine;

public class FoodCreator : MonoBehaviour {

    public GameObject SpringRoll1;
    public GameObject SpringRoll2;

    public GameObject BaoZi1;
    public GameObject BaoZi2;

	// Use this for initialization
	void Start () {
       GameObject food1;
        GameObject food2;
        if(GameData2.RestaurantIndex == 0)
        {
            food1 = SpringRoll1;
            food2 = SpringRoll2;
        }
        else if(GameData2.RestaurantIndex == 1)
        {
            food1 = BaoZi1;
            food2 = BaoZi2;
        }
        else
        {
        food1 = BaoZi1;
        food2 = BaoZi2;

        }
        // Replace leaves names without the suffix unchanged. Renaming the referenced objects
        // affects every script that finds them by name.
        food1.name =  food1.name.Replace("(Clone)",string.Empty);
        food2.name =  food2.name.Replace("(Clone)",string.Empty);
       
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
