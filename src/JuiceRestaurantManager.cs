/*
 * Drives the reward end of the juice restaurant: on start it converts the score into coins through
 * GameData2 and plays an intro voice clip, then it reacts to three notifications. The reward
 * notification runs a timed particle-and-sound sequence that ends by spawning one coin prefab per
 * coin, from one to five. The other two notifications add or remove a single coin, and the add
 * path asks the coin display to redraw. Removing the last coin swaps the scene's tagged character
 * for a fresh walking one.
 */
using UnityEngine;
using System.Collections;

public class JuiceRestaurantManager : MonoBehaviour
{
    public GameObject ParticleSpark;
    public GameObject ParticleFlame;
    public GameObject TopRight;
    public GameObject ParticleBlastGreenYellow;
    public GameObject PlateServed;
    public GameObject[] CharactorsWalking;

    public AudioClip CoinsDrop;
    public AudioClip clipCelerate;
    public AudioClip ClipBlast;
    public AudioClip ClipLetsHaveATry;

    public string Coin1 = "RewardCoin1";
    public string Coin2 = "RewardCoin2";
    public string Coin3 = "RewardCoin3";
    public string Coin4 = "RewardCoin4";
    public string Coin5 = "RewardCoin5";

    // Use this for initialization

    void Awake()
    {
        // Registered in Awake so the handlers are listening before any Start posts these names;
        // each name matches a handler method below.
        NotificationCenter.DefaultCenter().AddObserver(this, "JuiceRestaurantManager_Reward");
        NotificationCenter.DefaultCenter().AddObserver(this, "JuiceRestaurantManager_CalculateCoins");
        NotificationCenter.DefaultCenter().AddObserver(this, "JuiceRestaurantManager_MinusCoins");
    }


    void Update()
    {

    }

    // Use this for initialization
    void Start()
    {
        GameData2.CalculateCoinsByScore();
        SoundManager.instance.PlayLongEffect(ClipLetsHaveATry);

        
    }

    void JuiceRestaurantManager_Reward()
    {
        StartCoroutine(this.StartReward());
    }

    void JuiceRestaurantManager_CalculateCoins()
    {
        Debug.Log("执行了JuiceRestaurantManager_CalculateCoins");
        // Goes through the getter and setter, then posts UI_Coins_Refresh so UI_Coins rereads the
        // total and updates its text.
        GameData2.SetCoins(GameData2.GetCoins() + 1);
        NotificationCenter.DefaultCenter().PostNotification(this, "UI_Coins_Refresh");
    }
	
    void JuiceRestaurantManager_MinusCoins()
    {
        Debug.Log("执行了JuiceRestaurantManager_MinusCoins");
        GameData2.Coins--;
        // Only an exact zero swaps the character, so if Coins was already zero or below, the
        // decrement goes past it. The new walker is chosen by CurrentCharactorIndex, which must
        // therefore lie within CharactorsWalking.
        if (GameData2.Coins == 0)
        {
            GameObject goCharactorCrossScene = GameObject.FindWithTag("Charactor");
            Destroy(goCharactorCrossScene);
            Instantiate(this.CharactorsWalking[GameData2.CurrentCharactorIndex]);
        }
    }

    IEnumerator StartReward()
    {
        Debug.Log("执行了StartReward()");
        Instantiate(this.ParticleFlame);

        SoundManager.instance.PlaySingle(clipCelerate);
        // This three-second pause, plus five blasts 0.5 s apart and a final 0.3 s, puts the coins
        // about 5.8 s after the reward starts.
        yield return new WaitForSeconds(3f);

		if (this.ParticleSpark != null) {
			Instantiate<GameObject> (ParticleSpark, TopRight.transform.position, Quaternion.identity);
		}
        Destroy(PlateServed);
		for (int i = 0; i < 5; i++)
        {
			// Random.Range on floats includes both ends, so each blast lands in x -9..9 and y
			// -5..5, at z -3.
			Instantiate(this.ParticleBlastGreenYellow, new Vector3(Random.Range(-9.0f,9.0f),Random.Range(-5.0f,5.0f),-3), Quaternion.identity);
            SoundManager.instance.PlaySingle(ClipBlast);
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(0.3f);
		if (this.CoinsDrop != null) {
			SoundManager.instance.PlaySingle (CoinsDrop);
		}
        // A count N from one to five spawns Coin1 through CoinN; with the default names, 3 loads
        // RewardCoin1, RewardCoin2 and RewardCoin3 from Resources. Zero or more than five spawns
        // none.
        if (GameData2.Coins == 1)
        {
            Instantiate((GameObject)Resources.Load(Coin1));
        }
        else if (GameData2.Coins == 2)
        {
            Instantiate((GameObject)Resources.Load(Coin1));
            Instantiate((GameObject)Resources.Load(Coin2));
        }
        else if (GameData2.Coins == 3)
        {
            Instantiate((GameObject)Resources.Load(Coin1));
            Instantiate((GameObject)Resources.Load(Coin2));
            Instantiate((GameObject)Resources.Load(Coin3));
        }
        else if (GameData2.Coins == 4)
        {
            Instantiate((GameObject)Resources.Load(Coin1));
            Instantiate((GameObject)Resources.Load(Coin2));
            Instantiate((GameObject)Resources.Load(Coin3));
            Instantiate((GameObject)Resources.Load(Coin4));
        }
        else if (GameData2.Coins == 5)
        {
            Instantiate((GameObject)Resources.Load(Coin1));
            Instantiate((GameObject)Resources.Load(Coin2));
            Instantiate((GameObject)Resources.Load(Coin3));
            Instantiate((GameObject)Resources.Load(Coin4));
            Instantiate((GameObject)Resources.Load(Coin5));
        }

    }
}
