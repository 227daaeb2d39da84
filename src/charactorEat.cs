/*
 * Drives an eating customer: notifications open the mouth, reset or change the face, and on Eat
 * remove the eaten food and play the bite. afterEat decides, per restaurant, whether to let the
 * player serve another piece or to judge the meal, and tasteGood or tasteBad then plays the
 * reaction. foodEaten is the only state kept between bites. afterEat and afterExpression are not
 * registered with NotificationCenter here, so they run only when something else calls them.
 */
using UnityEngine;
using System.Collections;

public class charactorEat : MonoBehaviour {

	private Animator animator;
	public AudioClip clipEat;
	private string foodName;
	/// <summary>
	/// Counts bites across afterEat calls in restaurants 2 and 4, and the third bite triggers
	/// judging. It starts at 0 and is not reset in this class.
	/// </summary>
	private int foodEaten;
	
	public AudioClip[] ClipsTasteGood;
	public AudioClip[] ClipsTasteBad;
	public GameObject goGood;
	public GameObject goBad;
	public AudioClip ClipSigh;

	// Use this for initialization
	void Start () {
		animator=this.GetComponent<Animator>();		
		NotificationCenter.DefaultCenter().AddObserver(this, "charactorEat_OpenMouth");
		NotificationCenter.DefaultCenter().AddObserver(this, "charactorEat_Eat");
		NotificationCenter.DefaultCenter().AddObserver(this, "charactorEat_Normal");
		NotificationCenter.DefaultCenter().AddObserver(this, "charactorEat_Eat2");
		NotificationCenter.DefaultCenter().AddObserver(this, "charactorEat_Happy");
		NotificationCenter.DefaultCenter().AddObserver(this, "charactorEat_Gloomy");
		NotificationCenter.DefaultCenter().AddObserver(this, "charactorEat_Angry");
    }
	
	// Update is called once per frame
	void Update () {

    }

	// 高兴
	public void charactorEat_Happy()
	{
		animator.SetTrigger("happy");
	}

	// 失落
	public void charactorEat_Gloomy()
	{
		animator.SetTrigger("gloomy");
	}

	// 生气
	public void charactorEat_Angry()
	{
		animator.SetTrigger("angry");
		SoundManager.instance.PlaySingle(ClipSigh);
	}

	public void charactorEat_OpenMouth()
	{
		animator.SetTrigger("openMouth");
	}

	/// <summary>
	/// The notification data must be the eaten food's GameObject name, and the cast throws if it is
	/// not a string. Restaurants 2 and 4 also disable MovingObject3 on every object tagged
	/// Ingrediant while eating; restaurant 3 does not.
	/// </summary>
	public void charactorEat_Eat(Notification noti)
	{
		if(GameData2.RestaurantIndex == 2)
		{
			foodName =(string)noti.data;

			// GameObject.Find returns the first active object with that name, so when two foods
			// share a name one is left behind. A name with no match is skipped.
			GameObject eatenFood  =  GameObject.Find(foodName);
			
			if(eatenFood!=null)
			{
				Destroy(eatenFood);
			}

			GameObject[] ingrediants=GameObject.FindGameObjectsWithTag("Ingrediant");

			foreach(GameObject ingrediant in ingrediants)
			{
				// Every object tagged Ingrediant must carry MovingObject3, or this line throws on
				// the null component.
				ingrediant.GetComponent<MovingObject3>().enabled =false;
			}

			animator.SetTrigger("eat");
			
			SoundManager.instance.PlaySingle(clipEat);

            // Only restaurant 2 also asks for the ice-cream decoration to be hidden.
            NotificationCenter.DefaultCenter().PostNotification(this, "IceCreamReadyToEatSprite_HideDecoration");
		}
		else if(GameData2.RestaurantIndex == 3)
		{
			foodName =(string)noti.data;

			GameObject eatenFood  =  GameObject.Find(foodName);
			
			if(eatenFood!=null)
			{
				Destroy(eatenFood);
			}

			animator.SetTrigger("eat");
			
			SoundManager.instance.PlaySingle(clipEat);


		}
		else if(GameData2.RestaurantIndex == 4)
		{
			foodName =(string)noti.data;

			GameObject eatenFood  =  GameObject.Find(foodName);
			
			if(eatenFood!=null)
			{
				Destroy(eatenFood);
			}
			GameObject[] ingrediants=GameObject.FindGameObjectsWithTag("Ingrediant");

			foreach(GameObject ingrediant in ingrediants)
			{
				ingrediant.GetComponent<MovingObject3 >().enabled =false;
			}

			animator.SetTrigger("eat");
			
			SoundManager.instance.PlaySingle(clipEat);
		}
	}

	/// <summary>
	/// Does the same removal and bite as restaurant 3's branch, with no restaurant check and no
	/// disabling of ingredients.
	/// </summary>
	public void charactorEat_Eat2(Notification noti)
	{
		
			foodName =(string)noti.data;

			GameObject eatenFood  =  GameObject.Find(foodName);
			
			if(eatenFood!=null)
			{
				Destroy(eatenFood);
			}

			animator.SetTrigger("eat");
			
			SoundManager.instance.PlaySingle(clipEat);
			

	}

	public void charactorEat_Normal()
	{
		animator.SetTrigger("normalFace");
	}

	public void afterEat()
	{
		if(GameData2.AppName == "IceCream")
		{
			// Restaurant 2: the first two bites re-enable MovingObject3 on all ingredients and
			// reset the face so another piece can be served. On the third bite (foodEaten 3) the
			// player's GameData2.Score decides, and 10 or more counts as good.
			if(GameData2.RestaurantIndex == 2)
			{
				foodEaten++;
                Debug.Log("foodEaten"+foodEaten);
				// 基本原料
				if(foodEaten <3)
				{
                    GameObject[] ingrediants=GameObject.FindGameObjectsWithTag("Ingrediant");

				foreach(GameObject ingrediant in ingrediants)
				{
					ingrediant.GetComponent<MovingObject3 >().enabled =true;
				}
					animator.SetTrigger("normalFace");

				}
				else
				{
                    // 吃够3个，则可以评价了
                    if (GameData2.Score > 9)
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
			}
			else if(GameData2.RestaurantIndex == 3)
			{
				// Restaurant 3 ignores the player's score and draws one. Integer
				// Random.Range(8,15) yields 8 to 14, and only 8 is below 9, so the reaction is
				// good six times in seven. The drawn value overwrites GameData2.Score.
				int randomScore = Random.Range(8,15);
				GameData2.Score = randomScore;
                if (GameData2.Score >= 9)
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
			else if(GameData2.RestaurantIndex == 4)
			{
				// Restaurant 4 counts bites like restaurant 2 but judges the third bite with a
				// random score, as restaurant 3 does.
				foodEaten++;
                Debug.Log("foodEaten"+foodEaten);
				// 基本原料
				if(foodEaten <3)
				{
                    GameObject[] ingrediants=GameObject.FindGameObjectsWithTag("Ingrediant");

				foreach(GameObject ingrediant in ingrediants)
				{
					ingrediant.GetComponent<MovingObject3 >().enabled =true;
				}
					animator.SetTrigger("normalFace");

				}
				else
				{
					int randomScore = Random.Range(8,15);
					GameData2.Score = randomScore;

                    if (GameData2.Score >= 9)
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

			}		
		}
	}

    /// <summary>
    /// Posts the reward request for every restaurant, unlike charactorDrink, which posts it only
    /// for restaurant 1.
    /// </summary>
    void afterExpression()
    {
        Debug.Log("执行afterExpression");
        NotificationCenter.DefaultCenter().PostNotification(this, "JuiceRestaurantManager_Reward");


    }

    IEnumerator tasteGood()
    {
        Debug.Log("触发了charactorEat的tasteGood");
        yield return new WaitForSeconds(0.5f);
  
        if(goGood!=null)
        {
            Instantiate(goGood);

        }
		
		// Both clip arrays must be non-empty for the random index to be valid.
		SoundManager.instance.PlayLongEffect(ClipsTasteGood[Random.Range(0,ClipsTasteGood.Length)]);

        animator.SetTrigger("tasteGood");

    }

    IEnumerator tasteBad()
    {
        
        // The face changes first after 0.1 s, then the sound and the goBad effect follow a second
        // later.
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
