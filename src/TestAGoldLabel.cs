/*
 * Shows the coin count from GameData2.GetCoins in TextGold.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestAGoldLabel : MonoBehaviour
{

    public Text TextGold;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Can be called again after Start to refresh the label.
    /// </summary>
    public void Init()
    {
        TextGold.text = GameData2.GetCoins().ToString();
    }

    void Update()
    {
		
	}
}
