/*
 * Drives a drinking customer's face and drink animations from notifications and, once a drink is
 * finished, picks a good or bad reaction from the shared score. Each name registered in Start maps
 * to the method of the same name, and most of those only set an Animator trigger.
 * charactorDrink_AfterDrink starts tasteGood or tasteBad, which spawn an effect prefab and play a
 * random clip. afterExpression, which posts the reward request, is not registered or called inside
 * this class.
 */
using UnityEngine;
using System.Collections;

public class CharactorDrink : MonoBehaviour {

	private Animator animator;
	public AudioClip clipEat;
	private string sushiName;
	
	public AudioClip[] ClipsTasteGood;
	public AudioClip[] ClipsTasteBad;
	public GameObject goGood;
	public GameObject goBad;
	public AudioClip ClipSigh;

	// Use this for initialization
	void Start () {
		// The Animator is fetched before subscribing, so any handler that fires already has it to
		// set triggers on.
		animator=this.GetComponent<Animator>();
        NotificationCenter.DefaultCenter().AddObserver(this, "charactorDrink_AfterDrink");
        NotificationCenter.DefaultCenter().AddObserver(this, "charactorDrink_PauseDrink");
        NotificationCenter.DefaultCenter().AddObserver(this, "charactorDrink_Drink");
		NotificationCenter.DefaultCenter().AddObserver(this, "charactorDrink_Normal");
		NotificationCenter.DefaultCenter().AddObserver(this, "charactorDrink_Happy");
        NotificationCenter.DefaultCenter().AddObserver(this, "charactorDrink_Gloomy");
        NotificationCenter.DefaultCenter().AddObserver(this, "charactorDrink_Angry");
    }
	
	// Update is called once per frame
	void Update () {

    }

	// 高兴
	public void charactorDrink_Happy()
	{
		animator.SetTrigger("happy");
	}

	// 失落
	public void charactorDrink_Gloomy()
	{
		animator.SetTrigger("gloomy");
	}

	// 生气
	public void charactorDrink_Angry()
	{
		animator.SetTrigger("angry");
		SoundManager.instance.PlaySingle(ClipSigh);
	}

	// 恢复普通表情
	public void charactorDrink_Normal()
	{
		animator.SetTrigger("normalFace");
	}

    void charactorDrink_Drink()
    {
        animator.SetTrigger("drink");
    }

    public void charactorDrink_AfterDrink()
    {
        // Only the IceCream app's restaurant 1 judges the drink here, and restaurant 2 or anything
        // else leaves the face as it is. A score of 10 or more counts as good, so a score of 9
        // gives the bad reaction.
        if(GameData2.AppName == "IceCream" && GameData2.RestaurantIndex == 1)
        {
            if(GameData2.Score > 9)
            {
                //尝到了好味道
                StartCoroutine(tasteGood());
            }
            else
            {
                //尝到了坏味道
                StartCoroutine(tasteBad());
            }
        }
        else if(GameData2.AppName == "IceCream" && GameData2.RestaurantIndex == 2)
        {
             
        }
       
    }

    void charactorDrink_PauseDrink()
    {
        Debug.Log("执行了charactorDrink_PauseDrink");
        animator.SetTrigger("normalFace");
    }

    void afterExpression()
    {
        Debug.Log(" afterExpression()");

        // The reward is posted only for IceCream restaurant 1, the only case AfterDrink reacts to.
        if(GameData2.AppName == "IceCream" && GameData2.RestaurantIndex == 1)
        {
            NotificationCenter.DefaultCenter().PostNotification(this,"JuiceRestaurantManager_Reward");
        }
        else if(GameData2.AppName == "IceCream" && GameData2.RestaurantIndex == 1)
        {
            
        }
        


    }

    /// <summary>
    /// Good reaction: after half a second it spawns goGood if one is set, plays one clip picked at
    /// random from ClipsTasteGood, then fires the tasteGood animation.
    /// </summary>
    IEnumerator tasteGood()
    {
        
        yield return new WaitForSeconds(0.5f);
  
        if(goGood!=null)
        {
            Instantiate(goGood);

        }
		
		// ClipsTasteGood must hold at least one clip: integer Random.Range(0, Length) never
		// returns Length, but on an empty array index 0 is out of range.
		SoundManager.instance.PlayLongEffect(ClipsTasteGood[Random.Range(0,ClipsTasteGood.Length)]);

        animator.SetTrigger("tasteGood");

    }

    /// <summary>
    /// The bad reaction is staged: the face changes after 0.1 s, and the sound and goBad effect
    /// follow a second later, after the animation has started.
    /// </summary>
    IEnumerator tasteBad()
    {
        
        yield return new WaitForSeconds(0.1f);
		
        animator.SetTrigger("tasteBad");

		yield return new WaitForSeconds(1f);
		
		SoundManager.instance.PlayLongEffect(ClipsTasteBad[Random.Range(0,ClipsTasteBad.Length)]);

		

		if(goBad!=null)
        {
            Instantiate(goBad);

        }

    }
}
