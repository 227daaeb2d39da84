/*
 * Tracks fruit picking for the current order. Each PickupManager_FinishCollect notification
 * carries an order ID, which selects the juice or ice-cream recipe in GameData2 according to
 * RestaurantIndex. The first such notification also counts the order's rack fruits and leaves only
 * those clickable. Every notification then counts one fruit down, and when none remain, a finish
 * particle plays and the cart is sent out.
 */
using UnityEngine;
using System.Collections;

public class PickupManager : MonoBehaviour
{
	public GameObject ParticleFinish;
	public GameObject Cart;
	public int RestaurantIndex;

    private int fruitCount=-1;
    private int fruitLeft;
    public AudioClip ChooseOneFruit;

    // Use this for initialization
	void Start () {
        NotificationCenter.DefaultCenter().AddObserver(this,"PickupManager_FinishCollect");
        SoundManager.instance.PlayLongEffect(ChooseOneFruit);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void PickupManager_FinishCollect(Notification noti)
    {
        GameData2.CurrentOrderID = (int)noti.data;

        if (this.RestaurantIndex == 1)
        {
            GameData2.InitCurrentJuice(GameData2.CurrentOrderID);
        }
        else if (this.RestaurantIndex == 2)
        {
            GameData2.InitCurrentIceCream(GameData2.CurrentOrderID);
        }

        // fruitCount starts at -1 as a not-yet-counted marker, so this setup runs on the first
        // notification only. All Ingrediant-tagged fruits are disabled before the order's own are
        // re-enabled, so only the order's fruits stay active even if they carry the tag too.
        if (this.fruitCount == -1)
        {
            Debug.Log("应该只会执行一次");
            string orderName = GameData2.CurrentCookingInfo.OrderName;
            GameObject goCurrentOrderName = GameObject.Find(orderName);
            FruiteOnRack[] fruitOnRackScripts=goCurrentOrderName.GetComponentsInChildren<FruiteOnRack>();
            fruitCount = fruitOnRackScripts.Length;
            this.fruitLeft = fruitCount;

            GameObject[] gosAll = GameObject.FindGameObjectsWithTag("Ingrediant");
            foreach (GameObject goIngrediant in gosAll)
            {
                goIngrediant.GetComponent<FruiteOnRack>().enabled = false;
            }

            foreach (FruiteOnRack fruitOnRackScript in fruitOnRackScripts)
            {
                fruitOnRackScript.enabled = true;
            }
        }
        // The first notification counts too: with three fruits, calls one to three leave 2, 1 and
        // 0, and the third call finishes. An order with no fruits finishes on the first call.
        this.fruitLeft--;

        
        if (this.fruitLeft <= 0)
        {
            Debug.Log("拿完了");
            Instantiate(this.ParticleFinish, this.gameObject.transform.position, Quaternion.identity);
            StartCoroutine(this.StartMoveOut());
        }
    } 

    IEnumerator StartMoveOut()
    {
        yield return new WaitForSeconds(1.5f);
        // The cart animation starts 1.5 s after the finish particle.
        this.Cart.GetComponent<Animator>().SetTrigger("CartOut");
        yield return new WaitForSeconds(1.5f);
    }
}
