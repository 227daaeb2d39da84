/*
 * The game's shared state. Get/Set pairs are saved in PlayerPrefs under the member name without
 * Get/Set; flags are "y"/"n". The plain fields hold the current run and are not saved.
 */
using System.Collections.Generic;
using UnityEngine;
using BaseData;

public static class GameData2
{
    #region Saved values

    // The coin wallet.
    public static int GetCoins()
    {
        return PlayerPrefs.GetInt("Coins", 0);
    }

    public static void SetCoins(int value)
    {
        PlayerPrefs.SetInt("Coins", value);
    }

    // 1-based first IQ level not yet cleared; only that level is playable.
    public static int GetIQIndex()
    {
        return PlayerPrefs.GetInt("IQIndex", 1);
    }

    public static void SetIQIndex(int value)
    {
        PlayerPrefs.SetInt("IQIndex", value);
    }

    // Show-answer items left.
    public static int GetAnswerNumber()
    {
        return PlayerPrefs.GetInt("AnswerNumber", 3);
    }

    public static void SetAnswerNumber(int value)
    {
        PlayerPrefs.SetInt("AnswerNumber", value);
    }

    // Add-time items left.
    public static int GetPotionNumber()
    {
        return PlayerPrefs.GetInt("PotionNumber", 3);
    }

    public static void SetPotionNumber(int value)
    {
        PlayerPrefs.SetInt("PotionNumber", value);
    }

    public static string GetSaladIsLock()
    {
        return PlayerPrefs.GetString("SaladIsLock", "y");
    }

    public static void SetSaladIsLock(string value)
    {
        PlayerPrefs.SetString("SaladIsLock", value);
    }

    public static string GetDeepfryIsLock()
    {
        return PlayerPrefs.GetString("DeepfryIsLock", "y");
    }

    public static void SetDeepfryIsLock(string value)
    {
        PlayerPrefs.SetString("DeepfryIsLock", value);
    }

    public static string GetIceCreamIsLock()
    {
        return PlayerPrefs.GetString("IceCreamIsLock", "y");
    }

    public static void SetIceCreamIsLock(string value)
    {
        PlayerPrefs.SetString("IceCreamIsLock", value);
    }

    // A berry juice (order 7 or 8) has been served.
    public static string GetJuiceFlavor1Played()
    {
        return PlayerPrefs.GetString("JuiceFlavor1Played", "n");
    }

    public static void SetJuiceFlavor1Played(string value)
    {
        PlayerPrefs.SetString("JuiceFlavor1Played", value);
    }

    // Any other juice has been served.
    public static string GetJuiceFlavor2Played()
    {
        return PlayerPrefs.GetString("JuiceFlavor2Played", "n");
    }

    public static void SetJuiceFlavor2Played(string value)
    {
        PlayerPrefs.SetString("JuiceFlavor2Played", value);
    }

    public static string GetPlayedIQ()
    {
        return PlayerPrefs.GetString("PlayedIQ", "n");
    }

    public static void SetPlayedIQ(string value)
    {
        PlayerPrefs.SetString("PlayedIQ", value);
    }

    // "y" until the radar chart is closed. The setter keeps its name and writes the same key.
    public static string GetFirstTimeEnter()
    {
        return PlayerPrefs.GetString("FirstTimeEnter", "y");
    }

    public static void SetGetFirstTimeEnter(string value)
    {
        PlayerPrefs.SetString("FirstTimeEnter", value);
    }

    public static void SetPlaySalad(string value)
    {
        PlayerPrefs.SetString("PlaySalad", value);
    }

    #endregion

    #region Run values

    public static string AppName = "IceCream";

    // 1 juice, 2 ice cream, 3 salad, 4 deep fry.
    public static int RestaurantIndex = 0;

    // 0 and 1 are meat salads, 2 is fruit salad.
    public static int SaladType = 0;

    public static int CurrentOrderID = 1;
    public static int CurrentStageIndex = 1;
    public static int CurrentCharactorIndex = 0;
    public static CookingInfo CurrentCookingInfo = null;

    // Kitchen stage scores, each 0..5.
    public static int Stage1Score = 0;
    public static int Stage2Score = 0;
    public static int Stage3Score = 0;

    // Top score of one stage; a float so the hearts divide in floating point.
    public static float TotalScore = 5f;

    // Taste score; above 9 is good.
    public static int Score = 0;

    // Reward coins of this visit (1..5), not the wallet.
    public static int Coins = 0;

    public static int IceCreamFlavor1 = 0;
    public static int IceCreamFlavor2 = 0;
    public static int IceCreamFlavor3 = 0;
    public static int IceCreamSliceStep = 1;
    public static int IceCreamFruitFlavorStep = 1;
    public static int IceCreamDecoration1Number = 0;
    public static int IceCreamDecoration2Number = 0;
    public static int IceCreamDecoration3Number = 0;

    public static int JuiceDecoration1Number = 0;
    public static int JuiceDecoration2Number = 0;

    public static int SaladFlavor1 = 0;
    public static int SaladFlavor2 = 1;
    public static int SaladFlavor3 = 2;
    public static int SaladSliceStep = 1;

    public static int Step1Choice = 0;
    public static int Step2Choice = 0;
    public static int Step3Choice = 0;
    public static int Step4Choice = 0;

    public static int PieceNumber = 0;

    public static bool IsTips = false;
    public static bool ReedQuestion = false;

    // IQ levels in play order; filled by HelperXML2.LoadXMLData.
    public static List<IQInfo> ListIQ = null;

    #endregion

    public static void InitCurrentJuice(int orderId)
    {
        CurrentCookingInfo = new CookingInfo { OrderID = orderId, OrderName = "Order" + orderId };
        Stage1Score = 0;
        Stage2Score = 0;
        Stage3Score = 0;
        JuiceDecoration1Number = 0;
        JuiceDecoration2Number = 0;
    }

    // The three flavours were picked in the same pick-up, so they are kept.
    public static void InitCurrentIceCream(int orderId)
    {
        CurrentCookingInfo = new CookingInfo { OrderID = orderId, OrderName = "Order" + orderId };
        Stage1Score = 0;
        Stage2Score = 0;
        Stage3Score = 0;
        IceCreamSliceStep = 1;
        IceCreamFruitFlavorStep = 1;
        IceCreamDecoration1Number = 0;
        IceCreamDecoration2Number = 0;
        IceCreamDecoration3Number = 0;
    }

    // Coins must come out 1..5, or no coin drops and the customer never leaves.
    public static void CalculateCoinsByScore()
    {
        Score = Stage1Score + Stage2Score + Stage3Score;
        Coins = (int)Mathf.Clamp(Score / 3, 1, 5);
    }
}
