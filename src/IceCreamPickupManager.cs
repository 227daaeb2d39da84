/*
 * Tracks ingredients dropped into the cart over three picks by listening for
 * PickupManager_FinishCollect. Each notification stores its int data as flavour 1, 2 or 3 in
 * GameData2 according to pickUpStep. It also passes the data to the juice or ice-cream initializer
 * chosen by RestaurantIndex. The first drop of a step enables only the FruiteOnRack children of
 * the object named by the current order. When that step's count runs out, it re-enables all items
 * and advances. After step three it spawns ParticleFinish and triggers the cart's CartOut
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IceCreamPickupManager : MonoBehaviour
{
    public GameObject ParticleFinish;
    public GameObject Cart;

    /// <summary>
    /// 1 selects GameData2.InitCurrentJuice, 2 selects InitCurrentIceCream; any other value calls
    /// neither.
    /// </summary>
    public int RestaurantIndex;

    public AudioClip ChooseThreeFruit;


    /// <summary>
    /// -1 means the current step has not been set up; it is reset to -1 when a step completes.
    /// </summary>
    private int fruitCount = -1;
    List<string> orderNames;


    private int fruitLeft;


    /// <summary>
    /// Values 1 to 3 pick the flavour slot that the next drop fills.
    /// </summary>
    private int pickUpStep = 1;//一共分三步

    // Start is called before the first frame update
    void Start()
    {


        NotificationCenter.DefaultCenter().AddObserver(this, "PickupManager_FinishCollect");



        SoundManager.instance.PlaySingle(ChooseThreeFruit);
    }

    // Update is called once per frame
    void Update()
    {
    }





    void PickupManager_FinishCollect(Notification noti)
    {
        if (pickUpStep == 1)
        {
            GameData2.IceCreamFlavor1 = (int)noti.data;
        }
        else if(pickUpStep == 2)
        {
            GameData2.IceCreamFlavor2 = (int)noti.data;
        }

        else if (pickUpStep == 3)
        {
            GameData2.IceCreamFlavor3 = (int)noti.data;
        }

        if(RestaurantIndex == 1)
        {
            GameData2.InitCurrentJuice((int)noti.data);
        }
        else  if (RestaurantIndex == 2)
        {
            GameData2.InitCurrentIceCream((int)noti.data);
        }



        // Setup runs on the first drop of a step, after that drop's data has already been
        // recorded.
        if (fruitCount == -1)
        {
            Debug.Log("应该只会执行一次");//只会执行一次
            string orderName = GameData2.CurrentCookingInfo.OrderName;

            GameObject arrivedCart = GameObject.Find(orderName);

            // The step ends after as many drops as the order object has FruiteOnRack children; two
            // children give fruitCount 2.
            FruiteOnRack[] PreFruitArray = arrivedCart.GetComponentsInChildren<FruiteOnRack>();


            fruitCount = PreFruitArray.Length;
            fruitLeft = fruitCount;



            GameObject[] AllFruitArray = GameObject.FindGameObjectsWithTag("Ingrediant");

            //先全部禁用
            foreach (GameObject item in AllFruitArray)
            {
                // Every Ingrediant-tagged object needs a FruiteOnRack component for this line to
                // succeed.
                item.GetComponent<FruiteOnRack>().enabled = false;
            }

            //等级启用准备建之前那个
            foreach (FruiteOnRack fruite in PreFruitArray)
            {
                fruite.enabled = true;
            }

            //采集车的禁用掉

            FruiteOnRack[] CartFruiteArray = Cart.GetComponentsInChildren<FruiteOnRack>();

            // Items already in the cart stay disabled so they cannot be dragged out again.
            foreach (FruiteOnRack item in CartFruiteArray)
            {
                item.enabled = false;
            }


        }


        // This counts every drop, including the one that triggered setup: with two items,
        // fruitLeft goes 2, 1, 0.
        fruitLeft--;

        if (fruitLeft <=0)
        {
            GameObject[] AllFruitArray = GameObject.FindGameObjectsWithTag("Ingrediant");
            foreach (GameObject item in AllFruitArray)
            {
                item.GetComponent<FruiteOnRack>().enabled = true;
            }

            FruiteOnRack[] CartFruiteArray = Cart.GetComponentsInChildren<FruiteOnRack>();

            foreach (FruiteOnRack item in CartFruiteArray)
            {
                item.enabled = false;
            }
            fruitCount = -1;
            // With fruitCount back at -1, the next drop sets up the following step afresh.
            pickUpStep++;
        }

        // pickUpStep only exceeds 3 after the third step completes.
        if (fruitLeft <=0 && pickUpStep > 3)
        {
            Debug.Log("拿完了");

            Instantiate(ParticleFinish, gameObject.transform.position, Quaternion.identity);

            StartCoroutine(StartMoveOut());
        }

    }

    IEnumerator StartMoveOut()
    {

        

        yield return new WaitForSeconds(1.5f);
        // The cart's Animator must define a CartOut trigger.
        Cart.GetComponent<Animator>().SetTrigger("CartOut");



        yield return new WaitForSeconds(1.5f);



    }
}
