/*
 * Exercises the home-screen UI components by building each small scene in code inside Host.Build,
 * advancing frames and time with Host.Step and Host.Run, and asserting on recorded side effects:
 * sound names in Host.AudioPlays, native calls in Host.AndroidCalls, Host.OpenedUrls, PlayerPrefs
 * values, active flags and positions. Each group of tests shares a builder (Spread, Fan, Promo,
 * Rec, Rate, About) that assigns the component's private fields through Set before the first Step,
 * and the tests expect start-up effects to be visible after that Step. Builders hand objects back
 * either through instance fields or through returned tuples. Timed transitions are checked by
 * running just past them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DragonBones;
using StandIn;
using Xunit;

public class HomePanelTests : GameTest
{
    /// <summary>
    /// xUnit builds a fresh instance for every test, so each test starts with MessageCenter
    /// listeners cleared; a listener added in MoreGamesPanel or by a MoreOfUsCanvas from an earlier
    /// test could otherwise still receive OpenApp messages. Effects is given the three names that
    /// Played is later compared against.
    /// </summary>
    public HomePanelTests() { MessageCenter.ClearMsgListener(); Effects("Level1Button", "Level2Button", "按钮"); }

    static List<string> Played => Host.AudioPlays;
    /// <summary>
    /// Args of the most recent Android call named m; Enumerable.Last with a predicate throws when
    /// no call matches, so a missing native call fails the test instead of returning null.
    /// </summary>
    static object[] Last(string m) => Host.AndroidCalls.Last(c => c.Method == m).Args;
    static bool NoErrors => !Host.Log.Any(l => l.StartsWith("Error"));
    static float Y(GameObject g) => g.transform.localPosition.y;
    static void Press(Button b) => StandIn.Ui.Click(b);
    /// <summary>
    /// Invokes the listener directly with a null event, so the click path under test must not read
    /// pointer data.
    /// </summary>
    static void Click(Transform t) => t.GetComponent<EventTriggerListener>().OnPointerClick(null);
    /// <summary>
    /// Reads the same config file the panel code loads, so expected names, counts and sizes follow
    /// whatever the config holds instead of fixed numbers.
    /// </summary>
    static List<SpreadUINode> Entries(string path) => ConfigManagerByJson.AnalysisJson<SpreadUIData>(path).SpreadUIList;
    static string[] Names(Transform t) => Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name).ToArray();

    static GameObject Off(GameObject g) { g.SetActive(false); return g; }
    static GameObject UiAt(string n, float x, float y) { var g = Ui<Image>(n).gameObject; g.transform.localPosition = new Vector3(x, y, 0); return g; }

    // ---- sound toggles and slide panel ----
    SpreadUI spread;
    GameObject mask;

    /// <summary>
    /// Builds SpreadUI with all three toggles starting at the given isOn value and the mask
    /// inactive.
    /// </summary>
    void Spread(bool on = true)
    {
        Host.Build(() =>
        {
            spread = Add<SpreadUI>("Spread");
            // Each toggle's listener calls the matching SpreadUI handler, so any isOn change made
            // while SpreadUI starts up also runs that handler.
            Toggle Tog(System.Action a) { var t = Ui<Toggle>("Tog"); t.isOn = on; t.onValueChanged.AddListener(_ => a()); return t; }
            spread.togBGM = Tog(spread.OnClickBGM); spread.togEffect = Tog(spread.OnClickEffect); spread.togVoice = Tog(spread.OnClickVoice);
            Set(spread, "_goMask", mask = Off(Go("Mask")));
        });
        Host.Step();
    }

    [Fact]
    public void SoundTogglesAndSlidePanel()
    {
        // BGM is muted before SpreadUI exists; start-up must then switch the BGM toggle off to
        // match, while effect and voice stay on and unmuted.
        var am = Singleton<AudioManager>.Instance;
        am.OnClickBGM();
        Spread();
        Assert.False(spread.togBGM.isOn);
        Assert.True(am.IsMuteBGM());
        Assert.True(spread.togEffect.isOn && spread.togVoice.isOn);
        Assert.False(am.IsMuteEffect() || am.IsMuteVoice());
        // Start-up is expected to play exactly one effect, Level2Button, and nothing else.
        Assert.Equal(new[] { "Level2Button" }, Played);
        // The panel starts inactive at y 1300: Show activates it and the mask, plays Level1Button
        // and slides it to y 0 within 0.6 s; Close plays Level2Button, slides it back to 1300 and
        // then deactivates both.
        var panel = Off(UiAt("Panel", 0, 1300));
        spread.Show(panel);
        Assert.True(panel.activeSelf && mask.activeSelf);
        Assert.Equal("Level1Button", Played.Last());
        Host.Run(0.6f);
        Assert.Equal(0f, Y(panel), 3);
        spread.Close(panel);
        Assert.Equal("Level2Button", Played.Last());
        Host.Run(0.6f);
        Assert.Equal(1300f, Y(panel), 3);
        Assert.False(panel.activeSelf || mask.activeSelf);
    }

    [Fact]
    public void TogglesOffFollowSoundOn()
    {
        var am = Singleton<AudioManager>.Instance;
        // Toggles are built off while no channel is muted: start-up turns all three on, and the
        // handlers their listeners run leave every channel unmuted.
        Spread(false);
        Assert.True(spread.togBGM.isOn && spread.togEffect.isOn && spread.togVoice.isOn);
        Assert.False(am.IsMuteBGM() || am.IsMuteEffect() || am.IsMuteVoice());
    }

    // ---- fan-out menu ----
    [Fact]
    public void FanOutMenu()
    {
        // Items start at zero scale; the first press moves item i to slot i (right and up) at full
        // scale and shifts MG from x 100 to -460, the second press collapses them to the origin at
        // zero scale and returns MG to 100.
        var (fan, items, mg) = Fan(true);
        Assert.All(items, i => Assert.True(i.localScale == Vector3.zero));
        Press(fan);
        Host.Run(0.6f);
        Assert.Equal("Level1Button", Played.Last());
        Assert.True(items[0].localPosition == Vector3.right && items[1].localPosition == Vector3.up);
        Assert.All(items, i => Assert.True(i.localScale == Vector3.one));
        Assert.Equal(-460f, mg.anchoredPosition.x, 3);
        Press(fan);
        Host.Run(0.6f);
        Assert.All(items, i => Assert.True(i.localPosition == Vector3.zero && i.localScale == Vector3.zero));
        Assert.Equal(100f, mg.anchoredPosition.x, 3);
    }

    [Fact]
    public void NoMiniGamePanel()
    {
        // Without _goMiniGame assigned the menu still expands normally and nothing is logged as an
        // error.
        var (fan, items, _) = Fan(false);
        Press(fan);
        Host.Run(0.6f);
        Assert.True(items[0].localPosition == Vector3.right && items[1].localScale == Vector3.one);
        Assert.True(NoErrors);
    }

    static (Button, Transform[], RectTransform) Fan(bool withPanel)
    {
        Button fan = null; Transform[] items = null; RectTransform mg = null;
        Host.Build(() =>
        {
            var root = Go("Home").transform;
            fan = Btn("Fan", root);
            // Slots only supply target positions: item 0 goes to Vector3.right and item 1 to
            // Vector3.up, while the items themselves start at the origin.
            var slots = new[] { Go("T1", root).transform, Go("T2", root).transform };
            slots[0].localPosition = Vector3.right; slots[1].localPosition = Vector3.up;
            items = new[] { Go("I1", root).transform, Go("I2", root).transform };
            mg = (RectTransform)Ui<Image>("MG", root).transform;
            mg.anchoredPosition = new Vector2(100, 0);
            var m = fan.gameObject.AddComponent<UIMoreMgr>();
            Set(m, "_trans", slots); Set(m, "_Items", items);
            // MG is created either way but handed to UIMoreMgr only when withPanel is true.
            if (withPanel) Set(m, "_goMiniGame", mg.gameObject);
        });
        Host.Step();
        return (fan, items, mg);
    }

    // ---- more games panel ----
    [Fact]
    public void MoreGamesPanel()
    {
        var got = new List<string>();
        // Collects the package name carried as the first value of every OpenApp message the panel
        // sends.
        MessageCenter.AddMsgListener("MoreOfUsCanvas_OpenApp", e => got.Add((string)e.Value[0]));
        // Needs more than two entries so the width formula below grows past its base.
        var list = Entries("Config/Vivo/SpreadUIConfig");
        Transform group = null; RectTransform box = null; Button back = null; GameObject panel = null;
        Host.Build(() =>
        {
            var pre = Ui<Image>("Item");
            Ui<Text>("Name", pre.transform); Ui<Image>("Icon", pre.transform);
            Host.MakePrefab(pre.gameObject);
            group = Go("Group").transform;
            box = (RectTransform)Ui<Image>("Container").transform;
            box.sizeDelta = new Vector2(1000, 300);
            back = Btn("Back");
            var m = Ui<UIMoreGamePanelMgr>("Panel");
            panel = m.gameObject;
            Set(m, "_preItem", pre.gameObject); Set(m, "_groupContainer", group.gameObject);
            Set(m, "_container", box.gameObject); Set(m, "_btnBack", back);
        });
        Host.Step();
        Assert.True(list.Count > 2);
        // One child per entry, in config order, named after the entry and with its Name text set
        // to the same value.
        Assert.Equal(list.Select(e => e.Name), Names(group));
        Assert.All(Enumerable.Range(0, list.Count), i => Assert.Equal(list[i].Name, group.GetChild(i).Find("Name").GetComponent<Text>().text));
        // Width is 1000 for up to two entries plus 700 per extra one, e.g. five entries give 1000
        // + 700 * 3 = 3100.
        Assert.Equal(1000f + 700 * (list.Count - 2), box.sizeDelta.x);
        Click(group.GetChild(0));
        Assert.Equal(new[] { list[0].Packname }, got);
        group.GetChild(1).name = "Stranger";
        Click(group.GetChild(1)); // named in no entry: nothing sent
        Assert.Single(got);
        // Back hides the panel and plays the 按钮 effect.
        Press(back);
        Assert.False(panel.activeSelf);
        Assert.Equal("按钮", Played.Last());
    }

    // ---- promoted apps panel ----
    RectTransform cont;
    GameObject target;
    UnityArmatureComponent bone;
    Button show, close;

    /// <summary>
    /// Builds MoreUIMgr with the target parked at y 1200, the mask off, an icon prefab, the
    /// container, the bone and the show and close buttons.
    /// </summary>
    void Promo()
    {
        Host.Build(() =>
        {
            target = UiAt("Target", 0, 1200);
            mask = Off(Go("Mask"));
            cont = (RectTransform)Ui<Image>("Container").transform;
            bone = Add<UnityArmatureComponent>("Bone");
            show = Btn("Show"); close = Btn("Close");
            var m = Add<MoreUIMgr>("Promo");
            Set(m, "_goPre", Host.MakePrefab(Ui<Image>("Icon").gameObject)); Set(m, "_uiMore", Add<UI_More>("UIMore"));
            Set(m, "_container", cont.gameObject); Set(m, "_goTarget", target); Set(m, "_goMask", mask);
            Set(m, "_bgBone", bone); Set(m, "_btnNewShow", show); Set(m, "_btnClose", close);
        });
        Host.Step();
    }

    [Fact]
    public void PromotedAppsPanel()
    {
        // A stored play count of 3 makes the panel open by itself on start;
        // NoAutoShowBeforeThirdPlay uses 2 for the opposite case.
        PlayerPrefs.SetInt("GamePlayTimes", 3);
        var list = Entries("Config/SpreadUIConfig");
        Promo();
        Host.Run(0.6f);
        // Within 0.6 s the target slides from 1200 to 20, the mask shows and the container holds
        // one icon per config entry.
        Assert.Equal(20f, Y(target), 3);
        Assert.True(mask.activeSelf);
        Assert.Equal(list.Select(e => e.Name), Names(cont));
        // Height is rows of four at 250 each, rounded up: five entries give (5 + 3) / 4 = 2 rows,
        // so 500.
        Assert.Equal((list.Count + 3) / 4 * 250f, cont.sizeDelta.y);
        // The bone plays Start on opening, records the panel as shown in PlayerPrefs, and moves on
        // to Idle2 within another second.
        Assert.Equal("Start", bone.animation.lastAnimationName);
        Assert.Equal(1, PlayerPrefs.GetInt("IsShowMoreGameUI"));
        Host.Run(1f);
        Assert.Equal("Idle2", bone.animation.lastAnimationName);
        Click(cont.GetChild(0));
        // Clicking an icon sends RateUs with an empty first argument and that entry's package
        // name.
        Assert.Equal(new object[] { "", list[0].Packname }, Last("RateUs"));
        Press(close);
        Host.Run(0.6f);
        Assert.Equal(1200f, Y(target), 3);
        Assert.False(mask.activeSelf);
    }

    [Fact]
    public void NoAutoShowBeforeThirdPlay()
    {
        PlayerPrefs.SetInt("GamePlayTimes", 2);
        int n = Entries("Config/SpreadUIConfig").Count;
        Promo();
        Host.Run(0.6f);
        // With two plays nothing opens and the container stays empty until Show is pressed.
        Assert.Equal(1200f, Y(target), 3);
        Assert.Equal(0, cont.childCount);
        Press(show);
        Host.Run(0.6f);
        Assert.Equal(n, cont.childCount);
        Press(close);
        Host.Run(0.6f);
        // Opening a second time after Close still reaches y 20 but must not add icons again, so
        // the child count stays at n.
        Press(show);
        Host.Run(0.6f);
        Assert.Equal(20f, Y(target), 3);
        Assert.Equal(n, cont.childCount);
    }

    // ---- first-open tip ----
    GameObject tip;
    AudioClip tipSound;

    void Rec()
    {
        // The clip is made before Build so the instance on the sound channel can be compared with
        // Assert.Same.
        tipSound = Clip("tip");
        Host.Build(() =>
        {
            Sound();
            tip = Off(Go("Tip"));
            Set(tip.AddComponent<DownTipsForOnce>(), "soundName", tipSound);
            Set(Add<MoreOfUsCanvas>("Rec"), "_goShowOnce", tip);
        });
        Host.Step();
    }

    /// <summary>
    /// Sends the same message the more-games panel sends, with the package name as the first value.
    /// </summary>
    static void Open(string pkg) => MessageCenter.DispatchMessage("MoreOfUsCanvas_OpenApp", new MessageEntity(null, pkg));

    [Fact]
    public void OpenPromotedAppWithTip()
    {
        Rec();
        Open("com.example.a");
        // The first open flips FirstOpenMore from its default YES to NO and shows the tip.
        Assert.Equal("NO", PlayerPrefs.GetString("FirstOpenMore", "YES"));
        Assert.True(tip.activeSelf);
        Host.Step();
        // The tip sound is expected on channel 2 one frame later, and no native call is made while
        // the tip is up.
        Assert.Same(tipSound, SoundManager.instance.efxSourceChannel2.clip);
        Assert.Empty(Host.AndroidCalls);
        // The tip closes on its own by about 4.1 s and only then is RateUs sent; a second open
        // skips the tip and sends at once.
        Host.Run(4.1f);
        Assert.False(tip.activeSelf);
        Assert.Equal(new object[] { "", "com.example.a" }, Last("RateUs"));
        Open("com.example.b");
        Assert.False(tip.activeSelf);
        Assert.Equal(new object[] { "", "com.example.b" }, Last("RateUs"));
    }

    [Fact]
    public void PressEndsTipAtOnce()
    {
        Rec();
        Open("com.example.a");
        // A press one second into the tip closes it on release and sends RateUs then, without
        // waiting for the timeout.
        Host.Run(1f);
        Host.PointerDown(Vector3.zero);
        Host.Step();
        Host.PointerUp();
        Assert.False(tip.activeSelf);
        Assert.Equal(new object[] { "", "com.example.a" }, Last("RateUs"));
    }

    // ---- timed pop-ups ----
    const string RecP = "自动弹出游戏推荐Canvas", RateP = "自动弹出评分Canvas", MiniP = "自动弹出小游戏点击提示Canvas";
    /// <summary>
    /// Counts instances of prefab p by Unity's "(Clone)" suffix on instantiated copies.
    /// </summary>
    static int Clones(string p) => Host.SceneObjects.Count(o => o.name == p + "(Clone)");

    [Fact]
    public void TimedPopUps()
    {
        GameObject note = null;
        // Each pop-up prefab is registered under Prefabs/ with its own name; LoadMoreOfUs gets rec
        // 1 s, mini 1.5 s and rate 2 s and treats Home as the main scene.
        Host.Build(() => { foreach (var p in new[] { RecP, RateP, MiniP }) Host.MakePrefab(Go(p), "Prefabs/" + p); });
        Host.RegisterScene("Home", () =>
        {
            var l = Add<LoadMoreOfUs>("LMU");
            l.recTimer = 1; l.rateTimer = 2; l.miniTimer = 1.5f; l.mainSceneName = "Home";
            note = Off(Go("Note"));
            note.AddComponent<UINotifier>();
        });
        SceneManager.LoadScene("Home");
        Host.Step();
        // At 1.2 s, past recTimer, no recommendation exists while Note is inactive; it appears the
        // frame after Note is activated.
        Host.Run(1.2f);
        Assert.Equal(0, Clones(RecP));
        note.SetActive(true);
        Host.Step();
        Assert.Equal(1, Clones(RecP));
        Assert.Equal(0, Clones(MiniP));
        // Around 1.6 s, past the 1.5 s miniTimer, the mini hint exists; around 2.1 s, past the 2 s
        // rateTimer, the rate pop-up does; 0.9 s more shows each is created only once.
        Host.Run(0.4f);
        Assert.Equal(1, Clones(MiniP));
        Assert.Equal(0, Clones(RateP));
        Host.Run(0.5f);
        Assert.Equal(1, Clones(RateP));
        Host.Run(0.9f);
        Assert.True(Clones(RecP) == 1 && Clones(RateP) == 1 && Clones(MiniP) == 1);
    }

    [Fact]
    public void SecondCopyGoesFirstStays()
    {
        // Added outside Host.Build; after one frame the second copy is destroyed, which Unity's
        // overloaded == reports as null, and the first survives loading Other.
        var lmu = Add<LoadMoreOfUs>("LMU");
        var two = Add<LoadMoreOfUs>("LMU2");
        Host.Step();
        Assert.True(two == null);
        SceneManager.LoadScene("Other");
        Host.Step();
        Assert.Equal("Other", Scene);
        Assert.False(lmu == null);
    }

    // ---- rate us ----
    GameObject rateMask, ratePanel;

    RateUsCanvas Rate()
    {
        RateUsCanvas r = null;
        Host.Build(() =>
        {
            Sound();
            var c = Ui<Canvas>("Rate");
            c.gameObject.AddComponent<CanvasScaler>();
            r = c.gameObject.AddComponent<RateUsCanvas>();
            Set(r, "_goMask", rateMask = Off(Go("Mask"))); Set(r, "_goRateUsPannel", ratePanel = Off(Go("Panel")));
            Set(r, "soundName", Clip("rate"));
        });
        Host.Step();
        return r;
    }

    [Fact]
    public void RateUsPopUp()
    {
        // Landscape gives a 1920 x 1080 reference resolution, portrait in DontLikeJustCloses gives
        // 1080 x 1920.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        var r = Rate();
        Assert.Equal(new Vector2(1920, 1080), r.GetComponent<CanvasScaler>().referenceResolution);
        // Start shows the mask and panel and plays the rate clip on channel 2.
        Assert.True(rateMask.activeSelf && ratePanel.activeSelf);
        Assert.Equal("rate", SoundManager.instance.efxSourceChannel2.clip.name);
        // Like makes one RateMe call and the canvas is destroyed by the next frame; DontLike
        // destroys it without any native call.
        r.Like();
        Host.Step();
        Assert.Equal("RateMe", Host.AndroidCalls.Single().Method);
        Assert.True(r == null);
    }

    [Fact]
    public void DontLikeJustCloses()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        var r = Rate();
        Assert.Equal(new Vector2(1080, 1920), r.GetComponent<CanvasScaler>().referenceResolution);
        r.DontLike();
        Host.Step();
        Assert.True(r == null);
        Assert.Empty(Host.AndroidCalls);
    }

    // ---- about us and privacy ----
    static (Button about, Button xieyi, Button close, GameObject scroll) About(bool showXieYi)
    {
        Button a = null, x = null, c = null; GameObject s = null;
        Host.Build(() =>
        {
            // Only close and scroll are assigned to UIAboutUsMgr; the other two buttons reach it
            // through these object names alone.
            a = Btn("关于我们"); x = Btn("隐私协议"); c = Btn("Close");
            s = Off(Go("Scroll"));
            var m = Add<UIAboutUsMgr>("About");
            m.IsShowXieYi = showXieYi;
            Set(m, "_btnClose", c); Set(m, "_goScroll", s);
        });
        Host.Step();
        return (a, x, c, s);
    }

    [Fact]
    public void AboutUsAndPrivacy()
    {
        var (about, xieyi, close, scroll) = About(true);
        // The privacy button opens the scroll and close hides it without opening any URL; the
        // about button opens one URL, and each of the three presses plays 按钮.
        Press(xieyi);
        Assert.True(scroll.activeSelf);
        Press(close);
        Assert.False(scroll.activeSelf);
        Assert.Empty(Host.OpenedUrls);
        Press(about);
        Assert.Equal(new[] { "http://studio.example/" }, Host.OpenedUrls);
        Assert.Equal(3, Played.Count(p => p == "按钮"));
    }

    [Fact]
    public void PrivacyHiddenWhenOff()
    {
        var (_, xieyi, _, scroll) = About(false);
        // With IsShowXieYi false the privacy button leaves the scroll hidden.
        Press(xieyi);
        Assert.False(scroll.activeSelf);
    }

    [Fact]
    public void LaunchAMiniGame()
    {
        Button second = null;
        Host.Build(() =>
        {
            var m = Add<UIMiniGameMgr>("MiniGames");
            Set(m, "_btnGame1", Btn("Shot")); Set(m, "_btnGame2", second = Btn("Harvest")); Set(m, "_btnGame3", Btn("Dodge"));
        });
        Host.Step();
        // The second of the three buttons loads the HarvestingFruit scene a frame later and plays
        // only the 按钮 effect.
        Press(second);
        Host.Step();
        Assert.Equal("HarvestingFruit", Scene);
        Assert.Equal(new[] { "按钮" }, Played);
    }

    [Fact]
    public void ClickMeHint()
    {
        MiniGameCilckMe hint = null;
        RectTransform finger = null;
        Host.Build(() =>
        {
            Sound();
            hint = Add<MiniGameCilckMe>("Hint");
            Set(hint, "soundName", Clip("hint"));
            hint.imageFinger = finger = (RectTransform)Ui<Image>("Finger", hint.transform).transform;
        });
        Host.Step();
        // The hint plays its clip on start, the finger moves right within 0.4 s, and the object
        // removes itself between 3.9 and 4.1 s after start.
        Assert.Equal("hint", SoundManager.instance.efxSourceChannel2.clip.name);
        Host.Run(0.4f);
        Assert.True(finger.localPosition.x > 0);
        Host.Run(3.5f);
        Assert.False(hint == null);
        Host.Run(0.2f);
        Assert.True(hint == null);
    }
}
