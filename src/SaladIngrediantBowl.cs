/*
 * Shows dropped ingredients in the salad bowl. Each SaladIngrediantBowl_AddIngrediant notification
 * carries an ingredient name that enables the Animator of the matching in-bowl object; the oil
 * notification does the same for the oil.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaladIngrediantBowl : MonoBehaviour
{

    public GameObject MangoInSaladBowl;
    public GameObject AppleInSaladBowl;
    public GameObject PineappleInSaladBowl;
    public GameObject StrawberryInSaladBowl;
    public GameObject ShrimpInSaladBowl;
    public GameObject SquidInSaladBowl;
    public GameObject BrocoliInSaladBowl;
    public GameObject MushroomInSaladBowl;
    public GameObject BeefInSaladBowl;
    public GameObject PorkInSaladBowl;
    public GameObject OilInBowl;

    int count = 0;

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "SaladIngrediantBowl_AddIngrediant");
        NotificationCenter.DefaultCenter().AddObserver(this, "SaladIngrediantBowl_AddOil");

    }

    public void SaladIngrediantBowl_AddIngrediant(Notification noti)
    {
        // The data is cast to a string, such as the dragged object's name posted by
        // DragSaladIngrediant; a name with no case enables nothing but is still counted.
        switch ((string)noti.data)
        {

            case "Mangos":

				MangoInSaladBowl.GetComponent<Animator>().enabled = true;
                break;

            case "Apples":

                AppleInSaladBowl.GetComponent<Animator>().enabled = true;
                break;

            case "Pineapples":

                PineappleInSaladBowl.GetComponent<Animator>().enabled = true;
                break;

            case "Strawberrys":

                StrawberryInSaladBowl.GetComponent<Animator>().enabled = true;
                break;

            case "Shrimps":

                ShrimpInSaladBowl.GetComponent<Animator>().enabled = true;
                break;

            case "Squids":

                SquidInSaladBowl.GetComponent<Animator>().enabled = true;
                break;

            case "Brocolis":

                BrocoliInSaladBowl.GetComponent<Animator>().enabled = true;
                break;

            case "Mushrooms":

                MushroomInSaladBowl.GetComponent<Animator>().enabled = true;
                break;

            case "Beefs":

                BeefInSaladBowl.GetComponent<Animator>().enabled = true;

                break;

            case "Porks":

                PorkInSaladBowl.GetComponent<Animator>().enabled = true;

                break;
        }


        count++;

        // From the fourth call on, every further call posts SaladAddIngrediantManager_Next again,
        // moving that manager on one stage each time.
        if (count >= 4)
        {

            NotificationCenter.DefaultCenter().PostNotification(this, "SaladAddIngrediantManager_Next");


        }
    }


    /// <summary>
    /// Takes no notification parameter, unlike the ingredient handler.
    /// </summary>
    public void SaladIngrediantBowl_AddOil()
    {
        OilInBowl.GetComponent<Animator>().enabled = true;
    }
    void Update()
    {
     

    }
}
