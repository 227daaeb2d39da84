/*
 * Tests for the IQ-test mode drive scenes through the StandIn Host: each test builds objects
 * inside Host.Build or a registered scene, advances simulated time with Host.Run or Host.Step,
 * then asserts on UI state, on saved progress in GameData2 and PlayerPrefs, and on the active
 * scene name. IqKit builds a level HUD wired to a UICommon, with a clear panel, sliders, item
 * counters and a pause panel. It also reads star colours, finds spawned clones and checks win
 * state. Game data is seeded before Hud runs, because Hud sets the level index and loads XML
 * before it edits a level's time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using StandIn;
using Xunit;

// The IQ level HUD and small helpers, shared by IqTests and IqLevelTests.
internal static class IqKit
{
    /// <summary>
    /// Each call creates a new sprite, so GoldSprite and SilverSprite are distinct objects and the
    /// reference comparison in Stars can tell them apart.
    /// </summary>
    public static Sprite Spr() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
    static Text Txt(string n, Transform p) => GameTest.Ui<Text>(n, p);
    /// <summary>
    /// Starts inactive so a test can later see whether the HUD switched it on.
    /// </summary>
    static GameObject Off(string n, Transform p) { var g = GameTest.Ui<Image>(n, p).gameObject; g.SetActive(false); return g; }

    // The level HUD of a level scene; level n = GetIQIndex(), its Time overridden when time > 0.
    public static UICommon Hud(int level, float time = 0)
    {
        GameData2.SetIQIndex(level);
        HelperXML2.LoadXMLData();
        // The override indexes ListIQ, so it must come after LoadXMLData has filled the list;
        // ListIQ is 0-based, so level 1 edits ListIQ[0].
        if (time > 0) GameData2.ListIQ[level - 1].Time = time;
        var h = GameTest.Ui<Canvas>("HUD").gameObject.AddComponent<UICommon>();
        var t = h.transform;
        var pc = GameTest.Ui<Panel_Clear>("PanelClear", t);
        pc.TextScore = Txt("Score", pc.transform); pc.TextTime = Txt("Time", pc.transform); pc.TextCoins = Txt("Coins", pc.transform);
        pc.Stars = Enumerable.Range(1, 3).Select(i => GameTest.Ui<Image>("Star" + i, pc.transform)).ToArray();
        pc.GoldSprite = Spr(); pc.SilverSprite = Spr();
        // The clear panel starts hidden, so Won and NotWon can use its activeSelf as the win
        // signal.
        pc.gameObject.SetActive(false);
        h.PanelClear = pc;
        h.TimeSlider = GameTest.Ui<Slider>("TimeSlider", t);
        h.AddTimeSlider = GameTest.Ui<Image>("AddTimeSlider", t);
        h.AnswerSlider = GameTest.Ui<Image>("AnswerSlider", t);
        // Gives the answer slider its own position, so ShowAnswerItem can match a FullFill clone
        // to it by position.
        h.AnswerSlider.transform.position = new Vector3(3, 0, 0);
        h.UI_TimeIsUp = Off("TimeIsUp", t); h.UI_KeepTrying = Off("KeepTrying", t);
        var pause = GameTest.Ui<UI_Pause>("PanelPause", t);
        GameTest.Ui<Canvas>("PauseCanvas", pause.transform);
        // The "pause" clip name is what PauseBackAndToMain later looks for in Host.AudioPlays.
        pause.ui_common = h.gameObject; pause.canvasToShow = new GameObject[0]; pause.clip = GameTest.Clip("pause"); pause.reloadScene = "Test_A_1_1";
        pause.gameObject.SetActive(false);
        h.UI_PanelPause = pause.gameObject;
        h.TimeText = Txt("TimeText", t); h.CoinText = Txt("CoinText", t);
        h.ItemAddTimeText = Txt("AddTimeText", t); h.ItemAnswerText = Txt("AnswerText", t);
        return h;
    }

    /// <summary>
    /// A win shows the clear panel and advances the stored index by one; for example, winning level
    /// 1 leaves GetIQIndex() at 2.
    /// </summary>
    public static void Won(UICommon h, int level)
    {
        Assert.True(h.PanelClear.gameObject.activeSelf);
        Assert.Equal(level + 1, GameData2.GetIQIndex());
    }

    public static void NotWon(UICommon h, int level)
    {
        Assert.False(h.PanelClear.gameObject.activeSelf);
        Assert.Equal(level, GameData2.GetIQIndex());
    }

    /// <summary>
    /// Encodes the three stars as a string; for example, one gold then two silver gives "GSS".
    /// </summary>
    public static string Stars(Panel_Clear p) => string.Concat(p.Stars.Select(s => s.sprite == p.GoldSprite ? "G" : "S"));

    // A particle controller whose full-fill prefab is named "FullFill".
    public static void Particles()
    {
        // The prefab's spawned copies are named "FullFill(Clone)", which Clones searches for.
        GameTest.Add<UIPT_PRO_ParticleController>("Particles").m_PrefabFullFIll = Host.MakePrefab(GameTest.Go("FullFill"));
    }

    /// <summary>
    /// Matches Unity's "(Clone)" suffix on instantiated copies, so only spawned instances are
    /// returned and the prefab source is not.
    /// </summary>
    public static GameObject[] Clones(string name) => Host.SceneObjects.Where(g => g.name == name + "(Clone)").ToArray();
}

public class IqTests : GameTest
{
    [Fact]
    public void EnterTheIqTest()
    {
        // The entry scene holds both the play counter and the IQ redirect. The first load only
        // counts a play, the second switches to level select and marks IQ as played with "y", and
        // the third stays on Entry, so from then on only EntryToIQTest redirects.
        Host.RegisterScene("Entry", () => { Add<UI_Play>("Play"); Add<UI_EntryToIQTest>("IQ"); });
        SceneManager.LoadScene("Entry");
        Host.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("GamePlayTimes"));
        Assert.Equal("Entry", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("Entry");
        Host.Run(0.1f);
        Assert.Equal(2, PlayerPrefs.GetInt("GamePlayTimes"));
        Assert.Equal("IQTest Level Select", SceneManager.GetActiveScene().name);
        Assert.Equal("y", GameData2.GetPlayedIQ());
        SceneManager.LoadScene("Entry");
        Host.Run(0.1f);
        Assert.Equal("Entry", SceneManager.GetActiveScene().name);
        Object.FindObjectOfType<UI_EntryToIQTest>().EntryToIQTest();
        Host.Step();
        Assert.Equal("IQTest Level Select", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelSelectShowsProgressAndPlaysCurrent()
    {
        // Level 1 is saved with 3 stars and level 2 with 1, and the current index is 3; ListIQ is
        // nulled so the level select runs without a preloaded list.
        HelperXML2.LoadXMLData(); HelperXML2.VCUpdate(1, 3); HelperXML2.VCUpdate(2, 1);
        GameData2.ListIQ = null;
        GameData2.SetIQIndex(3);
        var lv = new UIP_Level[4]; var stars = new Image[4][]; var play = new Button[4];
        LevelSelectStar sel = null;
        Host.Build(() =>
        {
            var canvas = Ui<Canvas>("Canvas").transform;
            for (int i = 0; i < 4; i++)
            {
                var l = lv[i] = Ui<UIP_Level>("Level" + (i + 1), canvas);
                l.MyIndex = i + 1;
                play[i] = Btn("Play", l.transform);
                play[i].onClick.AddListener(l.GoToNext);
                l.GoUnlocked = play[i].gameObject; l.GoLocked = Go("Locked", l.transform); l.Cleared = Go("Cleared", l.transform);
                stars[i] = Enumerable.Range(1, 3).Select(k => Ui<Image>("Star_0" + k, l.transform)).ToArray();
            }
            sel = Add<LevelSelectStar>("Stars");
            sel.LevelList = lv.Select(l => l.gameObject).ToArray(); sel.GoldSprite = IqKit.Spr(); sel.SilverSprite = IqKit.Spr();
        });
        Host.Step();
        string State(UIP_Level l) => (l.Cleared.activeSelf ? "C" : "") + (l.GoUnlocked.activeSelf ? "U" : "") + (l.GoLocked.activeSelf ? "L" : "");
        // Levels before the index show only Cleared, level 3 is unlocked and level 4 is locked;
        // uncleared levels show all silver stars.
        Assert.Equal(new[] { "C", "C", "U", "L" }, lv.Select(State));
        Assert.Equal(new[] { "GGG", "GSS", "SSS", "SSS" }, stars.Select(s => string.Concat(s.Select(x => x.sprite == sel.GoldSprite ? "G" : "S"))));
        // Clicking the locked level's button loads no scene, even after 2 seconds.
        StandIn.Ui.Click(play[3]);
        Host.Run(2);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        GameData2.ListIQ = null;
        // The current level loads Test_A_1_3 after a delay of between 1.45 and 1.55 seconds.
        StandIn.Ui.Click(play[2]);
        Host.Run(1.45f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Host.Run(0.1f);
        Assert.Equal("Test_A_1_3", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TimeUpReturnsToLevelSelect()
    {
        GameData2.SetCoins(5);
        UICommon h = null;
        Host.Build(() => h = IqKit.Hud(1, 2));
        Host.Step(0);
        // The timer shows mm:ss, so 2 seconds reads "00:02"; the coin count is 5 and both item
        // counters start at 3.
        Assert.Equal(("00:02", "5", "3", "3"), (h.TimeText.text, h.CoinText.text, h.ItemAddTimeText.text, h.ItemAnswerText.text));
        // Timeline: TimeIsUp appears by 2.1s, KeepTrying replaces it 2.5s later, both hide after
        // another 2.5s, and level select loads within 1.1s after that.
        Host.Run(2.1f);
        Assert.True(h.UI_TimeIsUp.activeSelf);
        Host.Run(2.5f);
        Assert.False(h.UI_TimeIsUp.activeSelf);
        Assert.True(h.UI_KeepTrying.activeSelf);
        Host.Run(2.5f);
        Assert.False(h.UI_TimeIsUp.activeSelf || h.UI_KeepTrying.activeSelf);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Host.Run(1.1f);
        Assert.Equal("IQTest Level Select", SceneManager.GetActiveScene().name);
        // Losing leaves the index at 1, no star and the coins untouched.
        Assert.Equal((1, 0, 5), (GameData2.GetIQIndex(), GameData2.ListIQ[0].Star, GameData2.GetCoins()));
    }

    [Fact]
    public void AddTimePotion()
    {
        UICommon h = null;
        Host.Build(() => { h = IqKit.Hud(1, 30); IqKit.Particles(); });
        // The add-time slider fills between 2.9 and 3.1 seconds and spawns exactly one FullFill at
        // its position.
        Host.Run(2.9f);
        Assert.Empty(IqKit.Clones("FullFill"));
        Host.Run(0.2f);
        Assert.Equal(h.AddTimeSlider.transform.position, IqKit.Clones("FullFill").Single().transform.position);
        Assert.Equal(1f, h.AddTimeSlider.fillAmount);
        // Using the potion plays Click and drops the count from 3 to 2. With about 26.9s left of
        // 30, a timer reading of 01:26 or 01:27 means roughly 60 seconds were added.
        h.UICommon_AddTimeSliderClick();
        Host.Step(0);
        Assert.Equal(new[] { "Click" }, Host.UiKitSounds);
        Assert.Equal((2, "2"), (GameData2.GetPotionNumber(), h.ItemAddTimeText.text));
        Assert.Contains(h.TimeText.text, new[] { "01:26", "01:27" });
        // A second use before the slider refills plays Disable and keeps the count at 2.
        h.UICommon_AddTimeSliderClick();
        Assert.Equal("Disable", Host.UiKitSounds.Last());
        Assert.Equal(2, GameData2.GetPotionNumber());
        Post("WinTheGame");
        // Winning after one potion use at about 3 seconds scores 70 with two gold stars.
        Assert.Equal(("70", "GGS"), (h.PanelClear.TextScore.text, IqKit.Stars(h.PanelClear)));
    }

    [Fact]
    public void ShowAnswerItem()
    {
        UICommon h = null; TestA53GameManager m = null;
        Host.Build(() =>
        {
            // Level 14 has 100 seconds; the manager holds the play pad, the pieces and a hidden
            // answer object.
            h = IqKit.Hud(14, 100); IqKit.Particles();
            m = Add<TestA53GameManager>("Manager");
            m.GoPlayPad = Go("PlayPad"); m.GoPieces = Go("Pieces"); m.GoAnswer = Go("Answer"); m.GoAnswer.SetActive(false);
        });
        Host.Run(1);
        // At one second the answer slider is not yet full, so the click plays Disable, keeps the
        // count at 3 and does not win.
        h.UICommon_AnswerSliderClick();
        Assert.Equal(new[] { "Disable" }, Host.UiKitSounds);
        Assert.Equal(3, GameData2.GetAnswerNumber());
        IqKit.NotWon(h, 14);
        // By 16.1 seconds a FullFill clone sits at the answer slider's position.
        Host.Run(15.1f);
        Assert.Contains(IqKit.Clones("FullFill"), c => c.transform.position == h.AnswerSlider.transform.position);
        // Using the answer shows GoAnswer, hides the play objects and counts as a win: score 60,
        // one gold star and 1 coin, stored in ListIQ[13] for level 14.
        h.UICommon_AnswerSliderClick();
        Assert.Equal((2, "2"), (GameData2.GetAnswerNumber(), h.ItemAnswerText.text));
        Assert.True(m.GoAnswer.activeSelf);
        Assert.False(m.GoPlayPad.activeSelf || m.GoPieces.activeSelf);
        IqKit.Won(h, 14);
        Assert.Equal(("60", "GSS", "1"), (h.PanelClear.TextScore.text, IqKit.Stars(h.PanelClear), h.PanelClear.TextCoins.text));
        Assert.Equal(1, GameData2.ListIQ[13].Star);
    }

    [Fact]
    public void PauseBackAndToMain()
    {
        UICommon h = null;
        Host.Build(() => { Sound(); h = IqKit.Hud(1, 60); });
        var pause = h.UI_PanelPause.GetComponent<UI_Pause>();
        Host.Run(1);
        // Pausing sets timeScale to 0, so two seconds of Host.Run leave the timer text frozen.
        h.UICommon_Pause();
        var frozen = h.TimeText.text;
        Host.Run(2);
        Assert.Equal((0f, true, frozen), (Time.timeScale, h.UI_PanelPause.activeSelf, h.TimeText.text));
        // Hiding the HUD canvas first lets the test see Back turn it on again, while Back disables
        // the pause canvas and restores timeScale 1.
        h.GetComponent<Canvas>().enabled = false;
        pause.Back();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.GetComponentInChildren<Canvas>().enabled);
        Assert.True(h.GetComponent<Canvas>().enabled);
        Host.Step();
        // The pause clip has played by the next frame.
        Assert.Contains("pause", Host.AudioPlays);
        h.UICommon_Pause();
        Assert.True(pause.GetComponentInChildren<Canvas>().enabled);
        // ToMain loads Entry and restores timeScale 1 even though the game was paused.
        pause.ToMain();
        Host.Step();
        Assert.Equal(("Entry", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
    }

    [Fact]
    public void WinShowsClearPanelAndNextLevel()
    {
        GameData2.SetCoins(5);
        UICommon h = null;
        Host.Build(() => h = IqKit.Hud(1, 100));
        // Winning 10s into a 100s level scores 92 or 93 with 01:29 or 01:30 left, adds one coin to
        // 5 and gives three gold stars.
        Host.Run(10);
        Post("WinTheGame");
        var p = h.PanelClear;
        Assert.Contains(p.TextScore.text, new[] { "92", "93" });
        Assert.Contains(p.TextTime.text, new[] { "01:29", "01:30" });
        Assert.Equal(("6", "GGG"), (p.TextCoins.text, IqKit.Stars(p)));
        IqKit.Won(h, 1);
        // Clearing and reloading ListIQ checks that the 3 stars were saved and not only held in
        // memory.
        GameData2.ListIQ = null;
        HelperXML2.LoadXMLData();
        Assert.Equal(3, GameData2.ListIQ[0].Star);
        // After a win the timer no longer expires: 100 more seconds show no TimeIsUp and no scene
        // change.
        Host.Run(100);
        Assert.Equal((false, ""), (h.UI_TimeIsUp.activeSelf, SceneManager.GetActiveScene().name));
        // Next loads Test_A_1_2 after a delay of between 1.45 and 1.55 seconds.
        p.Next();
        Host.Run(1.45f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Host.Run(0.1f);
        Assert.Equal("Test_A_1_2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LateWinOneStar_KeepsBestStar_LastLevelNextGoesToLevelSelect()
    {
        // Level 16 already has 3 stars saved.
        HelperXML2.VCUpdate(16, 3);
        UICommon h = null;
        Host.Build(() => h = IqKit.Hud(16, 100));
        // A win at 79.95s of 100 scores 44 with one gold star, yet the stored count stays 3 in
        // memory and after a reload.
        Host.Run(79.95f);
        Post("WinTheGame");
        Assert.Equal(("44", "GSS"), (h.PanelClear.TextScore.text, IqKit.Stars(h.PanelClear)));
        IqKit.Won(h, 16);
        Assert.Equal(3, GameData2.ListIQ[15].Star);
        GameData2.ListIQ = null;
        HelperXML2.LoadXMLData();
        Assert.Equal(3, GameData2.ListIQ[15].Star);
        // From level 16, Next leads to level select within 1.6 seconds.
        h.PanelClear.Next();
        Host.Run(1.6f);
        Assert.Equal("IQTest Level Select", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RadarChartThenShowOneByOne()
    {
        UI_RadarChart chart = null; Canvas cv = null; SpriteRenderer[] sp = null;
        // A local function, so the same scene can be rebuilt after Host.Reset.
        void Build() => Host.Build(() =>
        {
            // The camera position is the point where the Finish clone is expected to spawn.
            Cam().transform.position = new Vector3(1, 2, -10);
            chart = Add<UI_RadarChart>("Chart");
            cv = Ui<Canvas>("ChartCanvas", chart.transform); cv.enabled = false;
            var show = Add<A11ShowOneByOne>("Show");
            sp = Enumerable.Range(1, 3).Select(i => Add<SpriteRenderer>("Pic" + i)).ToArray();
            show.Objects = sp.Select(s => s.gameObject).ToArray(); show.ShowInterval = 0.3f;
            show.ParticleFinish = Host.MakePrefab(Go("Finish"));
        });
        Build();
        // On first entry the chart canvas is enabled; closing it hides the canvas and stores "n"
        // as FirstTimeEnter.
        Host.Step();
        Assert.True(cv.enabled);
        chart.CloseChart();
        Assert.Equal((false, "n"), (cv.enabled, GameData2.GetFirstTimeEnter()));
        int On() => sp.Count(s => s.enabled);
        // The first picture appears between 1.05 and 1.2 seconds after the close, then one more
        // every 0.3 seconds (ShowInterval); Finish spawns only with the third.
        Host.Run(1.05f); Assert.Equal(0, On());
        Host.Run(0.15f); Assert.Equal(1, On());
        Host.Run(0.3f); Assert.Equal(2, On());
        Assert.Empty(IqKit.Clones("Finish"));
        Host.Run(0.3f); Assert.Equal(3, On());
        Assert.Equal(new Vector3(1, 2, -10), IqKit.Clones("Finish").Single().transform.position);
        // After the reset the stored "n" makes the rebuilt chart stay hidden, and all three
        // pictures show within 2 seconds.
        Host.Reset();
        Build();
        Host.Run(2);
        Assert.Equal((false, 3), (cv.enabled, On()));
    }

    [Fact]
    public void CoinLabel()
    {
        GameData2.SetCoins(7);
        var label = Add<TestAGoldLabel>("Gold");
        label.TextGold = Ui<Text>("Text");
        // The label shows the stored coin count, 7, after one frame.
        Host.Step();
        Assert.Equal("7", label.TextGold.text);
    }
}
