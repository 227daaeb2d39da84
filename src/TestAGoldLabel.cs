using UnityEngine;
using UnityEngine.UI;

public class TestAGoldLabel : MonoBehaviour
{

    public Text TextGold;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        int goldamount = GameData2.GetCoins();
        TextGold.text = goldamount.ToString();
    }

    void Update()
    {
		
	}
}
