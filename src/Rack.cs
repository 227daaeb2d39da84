/*
 * Reveals the rack's items one by one, 0.3 s apart, by enabling every SpriteRenderer under each
 * entry of Gos, then triggers the cart's CartIn animation once all are shown; with four entries,
 * the cart moves after about 1.2 s.
 */
using UnityEngine;
using System.Collections;

public class Rack : MonoBehaviour
{
	public GameObject[] Gos;

    public GameObject Cart;

    public Color PlayedColor;

	// Use this for initialization
	void Start () {
        StartCoroutine(this.StartShow());
	}

    IEnumerator StartShow()
    {
		foreach (GameObject go in this.Gos) {
            yield return new WaitForSeconds(0.3f);
            foreach (SpriteRenderer sprit in go.GetComponentsInChildren<SpriteRenderer>())
            {
                // In the IceCream app's first restaurant, fruits of type 1 or 2 whose flavor is
                // stored as played get PlayedColor. The type check reads FruiteOnRack on the
                // sprite's own object, so that component must be there whenever the flavor is
                // marked played.
                if (GameData2.AppName == "IceCream" && GameData2.RestaurantIndex == 1)
                {
                    if (GameData2.GetJuiceFlavor1Played() == "y" && sprit.transform.gameObject.GetComponent<FruiteOnRack>().FruitType == 1)
                    {
                        sprit.GetComponent<SpriteRenderer>().color = this.PlayedColor;
                    }
                    if (GameData2.GetJuiceFlavor2Played() == "y" && sprit.transform.gameObject.GetComponent<FruiteOnRack>().FruitType == 2)
                    {
                        sprit.GetComponent<SpriteRenderer>().color = this.PlayedColor;
                    }
                }
                sprit.enabled = true;
            }
        }
        this.Cart.GetComponent<Animator>().SetTrigger("CartIn");
    }

    // Update is called once per frame
	void Update () {
	
	}
}
