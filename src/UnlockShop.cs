/*
 * Shows a shop as locked or open and unlocks it automatically when enough coins are saved. Start
 * must run CheckAndUnlock before InitShop, because the unlock may change IsLock. GameData2 stores
 * the lock state as the string y or n.
 */
using UnityEngine;

public class UnlockShop : MonoBehaviour {

    public Color LockColor;

    public GameObject CoinsLabel;


    public int CoinsToUnlock = 10;

    public GameObject ChildOutline;

    private string IsLock = "y";
	// Use this for initialization
	void Start () {
		  CheckAndUnlock();
        InitShop();

    }

    private void CheckAndUnlock()
    {
        // The saved flag overrides the field's y default, and any value other than y is treated as
        // unlocked.
        IsLock = GameData2.GetIceCreamIsLock();

        if(IsLock == "y")
        {
            
                    int Coins = GameData2.GetCoins();
                    // Unlocking spends the coins: with 25 saved and CoinsToUnlock 10, the flag
                    // becomes n, 15 is saved and the coin display is told to refresh. It happens
                    // once, since later runs read n and skip this.
                    if(Coins >= CoinsToUnlock)
                    {
                        IsLock = "n";
                        GameData2.SetIceCreamIsLock("n");
                        GameData2.SetCoins(Coins - CoinsToUnlock);
                        NotificationCenter.DefaultCenter().PostNotification(this,"UI_Coins_Refresh");
                    }
                

            }

        }
    


    private void InitShop()
    {
        // Locked: tint with LockColor, show the coin label and hide the blinking outline.
        // Unlocked: white tint, no label, outline on. CoinsLabel and ChildOutline must be
        // assigned, and ChildOutline needs Blink and SpriteRenderer.
        if(IsLock == "y")
        {
            gameObject.GetComponent<SpriteRenderer>().color = LockColor; 
            CoinsLabel.GetComponent<SpriteRenderer>().enabled = true;
              // 关闭描边Blink脚本和图层
            ChildOutline.GetComponent<Blink>().enabled = false;
            ChildOutline.GetComponent<SpriteRenderer>().enabled = false;
                

            }

            else
            {
                  gameObject.GetComponent<SpriteRenderer>().color = Color.white; 
                    CoinsLabel.GetComponent<SpriteRenderer>().enabled = false;  

                         // 打开描边Blink脚本和图层
                    ChildOutline.GetComponent<Blink>().enabled = true;
                    ChildOutline.GetComponent<SpriteRenderer>().enabled = true;
            }


           

        
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
