using System.IO;
using UnityEngine;
using StandIn;
using Xunit;

public class Listener : MonoBehaviour
{
    public string Got;
    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "Plain");
        NotificationCenter.DefaultCenter().AddObserver(this, "WithData");
        NotificationCenter.DefaultCenter().AddObserver(this, "WithData");
    }
    void Plain() { Got += "plain;"; }
    void WithData(Notification noti) { Got += noti.data + ";"; }
}

public class RulesTests : GameTest
{
    [Fact]
    public void Notification_ReachesPrivateHandlers_NotInactiveOrDestroyed()
    {
        var a = Add<Listener>("A");
        var off = Add<Listener>("Off");
        var gone = Add<Listener>("Gone");
        off.gameObject.SetActive(false);
        Object.Destroy(gone.gameObject);
        Host.Step();
        Post("Plain");
        Post("WithData", 7);
        Assert.Equal("plain;7;", a.Got);
        Assert.Equal("", off.Got);
        a.enabled = false;
        Post("Plain");
        Assert.Equal("plain;7;plain;", a.Got);
    }

    [Fact]
    public void GameData2_SavedValueSurvivesRestart()
    {
        Assert.Equal(1, GameData2.GetIQIndex());
        GameData2.SetCoins(42);
        GameData2.SetSaladIsLock("n");
        Host.Reset();
        Assert.Equal(42, GameData2.GetCoins());
        Assert.Equal("n", GameData2.GetSaladIsLock());
        Assert.Equal("y", GameData2.GetDeepfryIsLock());
    }

    [Fact]
    public void HelperXML2_KeepsBestStarAndSavesIt()
    {
        HelperXML2.LoadXMLData();
        Assert.Equal(16, GameData2.ListIQ.Count);
        Assert.Equal("Test_A_6_3", GameData2.ListIQ[15].SceneName);
        HelperXML2.VCUpdate(2, 3);
        HelperXML2.VCUpdate(2, 1);
        Assert.Equal(3, GameData2.ListIQ[1].Star);
        Assert.True(File.Exists(Application.persistentDataPath + "/IQTestStars.xml"));
        GameData2.ListIQ = null;
        HelperXML2.LoadXMLData();
        Assert.Equal(3, GameData2.ListIQ[1].Star);
        Assert.Equal(0, GameData2.ListIQ[0].Star);
    }
}
