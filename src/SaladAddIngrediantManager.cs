/*
 * Advances the ingredient-adding stage one step per SaladAddIngrediantManager_Next call, the first
 * made from Start. Stage 1 spawns the ingredient set for GameData2.SaladType, stage 2 spawns the
 * oil, and any later call celebrates and loads RestaurantSalad after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaladAddIngrediantManager : MonoBehaviour
{
	public GameObject[] FruitSaladIngrediants;
	public GameObject[] BeefSaladIngrediants;
	public GameObject[] SeafoodSaladIngrediants;

	public GameObject Oil;
	public GameObject CelebrateParticle;

	public AudioClip ClipCelebrate;

	int Stage=1;

	void Start()
	{
		SaladAddIngrediantManager_Next();
	}

	void Awake()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "SaladAddIngrediantManager_Next");
	}

	public void SaladAddIngrediantManager_Next()
	{
		if (Stage == 1)
		{

			GameObject[] SaladIngrediants;

			// Type 0 is seafood, 1 beef, 2 fruit; any other value falls back to seafood.
			if (GameData2.SaladType==0)
			{
				SaladIngrediants = SeafoodSaladIngrediants;
			}
			else if (GameData2.SaladType == 1)
			{
				SaladIngrediants = BeefSaladIngrediants;
			}
			else if (GameData2.SaladType == 2)
			{
				SaladIngrediants = FruitSaladIngrediants;
			}
			else
			{
				SaladIngrediants = SeafoodSaladIngrediants;
			}

			foreach (GameObject SaladObject in SaladIngrediants)
			{
				Instantiate(SaladObject);
			}


		}
		else if (Stage == 2)
		{
			Instantiate(Oil);
		}
		else if (Stage >= 3)
		{
			StartCoroutine(GoToNext());
		}
		else
		{
			StartCoroutine(GoToNext());
		}
		// Incremented on every call, so each call past stage 3 starts GoToNext again.
		Stage++;




	}

    public IEnumerator GoToNext()
    {
      


       Instantiate(CelebrateParticle);

		SoundManager.instance.PlaySingle(ClipCelebrate);

        yield return new WaitForSeconds(1.5f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("RestaurantSalad");
    }


	// Update is called once per frame
	void Update()
	{

	}



}
