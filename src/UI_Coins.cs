/*
 * Shows the coin total from GameData2: Awake subscribes to UI_Coins_Refresh so it is listening
 * before other scripts' Start runs, Start writes the initial value, and each refresh rereads it.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_Coins : MonoBehaviour
{
    public GameObject UI_Text;
    // Use this for initialization

    void Start ()
    {
        this.UI_Text.GetComponent<Text>().text = GameData2.GetCoins().ToString();
    }

	void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "UI_Coins_Refresh");
    }

    void UI_Coins_Refresh()
    {
        this.UI_Text.GetComponent<Text>().text = GameData2.GetCoins().ToString();
            
    }
    
    // Update is called once per frame
    void Update ()
    {
			
    }
}
