/*
 * Drives the game's title, home, shop and kitchen UI scripts and checks what they change: the
 * loaded scene, Time.timeScale, canvas and button state, the clips on the SoundManager effect
 * channels, saved coins and lock flags, and Android calls. Tests create their objects inside
 * Host.Build, wire each component's fields by hand, then advance frames with Host.Step or time
 * with Host.Run before asserting. Builder helpers keep the objects they create in instance fields
 * so the tests can inspect them later. SoundManager.instance and GameData2 are static state that
 * the helpers and the components under test both read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using StandIn;
using Xunit;

/// <summary>
/// The shared helpers it calls (Host, Clip, Add, Panel, Ui, Go, Btn, Post, Scene) come from
/// GameTest, and every builder here relies on them.
/// </summary>
public class ShellTests : GameTest
{
    /// <summary>
    /// Grey and Gold are handed to the components as lock and unlock colours, so colour assertions
    /// can tell which state a component chose.
    /// </summary>
    static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1), Gold = new Color(1, 0.8f, 0.2f, 1);
    /// <summary>
    /// Reuses the live SoundManager or creates one. The explicit != null goes through Unity's
    /// overloaded equality, which treats a destroyed instance as missing; ?? would skip that check.
    /// </summary>
    static SoundManager Snd => SoundManager.instance != null ? SoundManager.instance : Sound();
    /// <summary>
    /// The clip on the main effect channel is the last sound sent to it, and it stays there after
    /// playback, so asserting on it shows which sound a call played.
    /// </summary>
    static AudioClip Efx => SoundManager.instance.efxSource.clip;
    static AudioClip Ch2 => SoundManager.instance.efxSourceChannel2.clip;
    /// <summary>
    /// Arguments of the most recent Android call with this method name; Enumerable.Last throws if
    /// no such call was made, which fails the test.
    /// </summary>
    static object[] Last(string m) => Host.AndroidCalls.Last(c => c.Method == m).Args;
    /// <summary>
    /// GetComponentInChildren also checks the object itself, so this reads a canvas on the panel or
    /// on any child.
    /// </summary>
    static bool On(Component c) => c.GetComponentInChildren<Canvas>().enabled;
    static bool On(GameObject g) => g.GetComponentInChildren<Canvas>().enabled;
    static bool Enabled(GameObject b) => b.GetComponent<Button>().enabled;
    static Image Img(GameObject g) => g.GetComponent<Image>();

    [Fact]
    public void StartTheGame()
    {
        // The clip is created outside the build lambda so the test keeps a reference to compare
        // against.
        var click = Clip("click");
        UI_Play play = null;
        Host.Build(() => { Sound(); play = Add<UI_Play>("Play"); play.clipClick = click; });
        Host.Step();
        // One Step runs UI_Play's start-up, which is expected to count this launch in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("GamePlayTimes"));
        play.Play();
        Host.Step();
        Assert.Same(click, Efx);
        Assert.Contains("click", Host.AudioPlays);
        Assert.Equal("Home", Scene);
    }

    // ---- Home: info, settings, more ----
    GameObject bInfo, bSet, bMore;

    /// <summary>
    /// Builds the home screen with the info, setting and more buttons shared between UI_Home and
    /// the panels. Every panel can then enable or disable the same three buttons.
    /// </summary>
    UI_Home Home(AudioClip clip = null)
    {
        UI_Home home = null;
        Host.Build(() =>
        {
            // Touching Snd inside the build makes sure a SoundManager exists before the components
            // start.
            _ = Snd;
            bInfo = Btn("btnInfo").gameObject; bSet = Btn("btnSetting").gameObject; bMore = Btn("btnMore").gameObject;
            var info = Panel("InfoPanel").gameObject.AddComponent<UI_Info>();
            info.btnInfo = bInfo; info.btnSetting = bSet; info.btnMore = bMore; info.clip = clip;
            var cfg = Panel("SettingPanel").gameObject.AddComponent<UI_Config>();
            cfg.btnInfo = bInfo; cfg.btnSetting = bSet; cfg.btnMore = bMore; cfg.clip = clip;
            cfg.toggleMusic = Ui<Toggle>("Music"); cfg.toggleEffect = Ui<Toggle>("Effect");
            // Both toggles start on, so turning them off before Save is a real change.
            cfg.toggleMusic.isOn = cfg.toggleEffect.isOn = true;
            var more = Panel("MorePanel").gameObject.AddComponent<UI_More>();
            home = Add<UI_Home>("Home");
            home.ui_Info = info.gameObject; home.ui_Setting = cfg.gameObject; home.ui_More = more.gameObject;
            home.btn_Info = bInfo; home.btnSetting = bSet; home.btnMore = bMore; home.clip = clip;
        });
        Host.Step();
        return home;
    }

    [Fact]
    public void InfoPanelMailAndRate()
    {
        var home = Home(Clip("click"));
        var info = home.ui_Info.GetComponent<UI_Info>();
        home.showInfo();
        Assert.Equal(0, Time.timeScale);
        Assert.True(On(info));
        // Opening info disables Info and Setting but leaves More usable, unlike the settings and
        // more panels, which disable all three.
        Assert.False(Enabled(bInfo) || Enabled(bSet));
        Assert.True(Enabled(bMore));
        info.SendEmail();
        info.RateUs();
        Assert.Equal(new object[] { "support@mail.example" }, Last("SendEmail"));
        Assert.Equal(new object[] { "", "com.example.app" }, Last("RateUs"));
        // Clearing the clip means the click asserted after Back can only have come from Back
        // itself.
        SoundManager.instance.efxSource.clip = null;
        info.Back();
        Assert.Equal("click", Efx.name);
        Assert.Equal(1, Time.timeScale);
        Assert.False(On(info));
        Assert.True(Enabled(bInfo) && Enabled(bSet));
        // showLikeUs reuses the info panel but also disables More, and Back re-enables it.
        home.showLikeUs();
        Assert.False(Enabled(bMore));
        info.Back();
        Assert.True(Enabled(bMore));
    }

    [Fact]
    public void SoundSettingsSwitchOff()
    {
        var click = Clip("click");
        var home = Home(click);
        var s = SoundManager.instance;
        // A 60-second music clip keeps musicSource playing, so the later isPlaying check proves
        // Save stopped it.
        s.musicSource.clip = Clip("bgm", 60);
        s.musicSource.Play();
        var cfg = home.ui_Setting.GetComponent<UI_Config>();
        home.showConfig();
        Assert.Equal(0, Time.timeScale);
        Assert.True(On(cfg));
        Assert.False(Enabled(bInfo) || Enabled(bSet) || Enabled(bMore));
        cfg.toggleMusic.isOn = cfg.toggleEffect.isOn = false;
        // Cleared for the same reason as in the info test: the Efx check below then shows that
        // Save played its click.
        s.efxSource.clip = null;
        cfg.Save();
        Assert.Equal(1, Time.timeScale);
        Assert.False(On(cfg));
        Assert.True(Enabled(bInfo) && Enabled(bSet) && Enabled(bMore));
        Assert.False(s.musicSource.isPlaying);
        Assert.False(s.EffectEnable);
        Assert.Same(click, Efx); // the Save click sounds before the switch
        // With effects switched off, PlaySingle leaves the previous clip on the channel.
        s.PlaySingle(Clip("later"));
        Assert.Same(click, Efx);
    }

    [Fact]
    public void MorePanelOpensStore()
    {
        var home = Home();
        var more = home.ui_More.GetComponent<UI_More>();
        home.showMore();
        Assert.Equal(0, Time.timeScale);
        Assert.True(On(more));
        Assert.False(Enabled(bInfo) || Enabled(bSet) || Enabled(bMore));
        more.GoToApp("com.example.other");
        // GoToApp goes through the same RateUs Android call, with an empty first argument and the
        // given package, and resumes time.
        Assert.Equal(new object[] { "", "com.example.other" }, Last("RateUs"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BackOnlyResumes()
    {
        var home = Home();
        home.showMore();
        home.ui_More.GetComponent<UI_More>().Back();
        Assert.Equal(1, Time.timeScale);
        // Back only restores time and buttons; it makes no platform call.
        Assert.Empty(Host.AndroidCalls);
    }

    [Fact]
    public void ExitPanel()
    {
        UI_Exit exit = null;
        Host.Build(() => { var p = Panel("ExitPanel"); exit = p.gameObject.AddComponent<UI_Exit>(); exit.ui_Exit = p.gameObject; });
        Host.Step();
        Assert.False(On(exit));
        Assert.Equal(1, Time.timeScale);
        // Escape is pressed and released around a single frame, and that press opens the exit
        // panel and pauses.
        Host.KeyDown(KeyCode.Escape); Host.Step(); Host.KeyUp(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(On(exit));
        exit.Back();
        Assert.Equal(1, Time.timeScale);
        Assert.False(On(exit));
        Assert.Equal(0, Host.QuitCount); // Back quits nothing
        // The extra Step puts the second Escape press in a later frame than the first.
        Host.Step();
        Host.KeyDown(KeyCode.Escape); Host.Step(); Host.KeyUp(KeyCode.Escape);
        exit.ExitGame();
        Assert.Equal(1, Host.QuitCount);
        // ExitGame quits once and leaves timeScale at 1.
        Assert.Equal(1, Time.timeScale);
    }

    // ---- coins ----
    static Text Coins()
    {
        // Static so it can be called from build lambdas and other builders; returns the Text that
        // UI_Coins writes the balance into.
        var t = Ui<Text>("CoinText");
        Add<UI_Coins>("Coins").UI_Text = t.gameObject;
        return t;
    }

    [Fact]
    public void CoinBalance()
    {
        // Coins are set before the build so the first frame shows 7.
        GameData2.SetCoins(7);
        Text t = null;
        Host.Build(() => t = Coins());
        Host.Step();
        Assert.Equal("7", t.text);
        GameData2.SetCoins(12);
        // The refresh message makes UI_Coins reread the balance.
        Post("UI_Coins_Refresh");
        Assert.Equal("12", t.text);
    }

    SpriteRenderer shop, label, outline;
    Text coinText;

    /// <summary>
    /// Builds an UnlockShop whose label and outline start opposite to the expected outcome, so the
    /// assertions prove UnlockShop set them. With 25 coins, locked is false: the label starts on
    /// and the outline off, and unlocking turns the label off, the outline and Blink on, and
    /// charges 10. With 5 coins it is the reverse, and the shop stays grey.
    /// </summary>
    void IceShop(int coins)
    {
        GameData2.SetCoins(coins);
        bool locked = coins < 10;
        Host.Build(() =>
        {
            coinText = Coins();
            label = Add<SpriteRenderer>("CoinsLabel"); label.enabled = !locked;
            outline = Add<SpriteRenderer>("ChildOutline"); outline.enabled = locked;
            outline.gameObject.AddComponent<Blink>().enabled = locked;
            shop = Add<SpriteRenderer>("Shop"); shop.color = Gold;
            var u = shop.gameObject.AddComponent<UnlockShop>();
            u.LockColor = Grey; u.CoinsLabel = label.gameObject; u.ChildOutline = outline.gameObject; u.CoinsToUnlock = 10;
        });
        Host.Step();
    }

    [Fact]
    public void IceCreamShopUnlocks()
    {
        IceShop(25);
        Assert.Equal("n", GameData2.GetIceCreamIsLock());
        // 25 - 10 = 15, and the coin text shows the new balance in the same frame.
        Assert.Equal(15, GameData2.GetCoins());
        Assert.Equal(Color.white, shop.color);
        Assert.False(label.enabled);
        Assert.True(outline.enabled && outline.GetComponent<Blink>().enabled);
        Assert.Equal("15", coinText.text);
    }

    [Fact]
    public void TooFewCoinsStaysLocked()
    {
        IceShop(5);
        Assert.Equal("y", GameData2.GetIceCreamIsLock());
        // 5 is below CoinsToUnlock, so nothing is charged.
        Assert.Equal(5, GameData2.GetCoins());
        Assert.Equal(Grey, shop.color);
        Assert.True(label.enabled);
        Assert.False(outline.enabled || outline.GetComponent<Blink>().enabled);
    }

    [Fact]
    public void UnlockTipsAboveEightCoins()
    {
        GameData2.SetCoins(10);
        var sp = new[] { IqKit.Spr(), IqKit.Spr() };
        Text t1 = null; Image[] coins = null;
        Host.Build(() =>
        {
            var tips = Panel("Tips").gameObject.AddComponent<UI_UnlockTips>();
            tips.UI_Menu = Panel("Menu", true).gameObject;
            t1 = Ui<Text>("T1"); tips.Text1 = t1.gameObject; tips.Text2 = Ui<Text>("T2").gameObject;
            tips.Flavor1 = Ui<Image>("F1").gameObject; tips.Flavor2 = Ui<Image>("F2").gameObject;
            coins = new[] { Ui<Image>("C1"), Ui<Image>("C2") };
            tips.Coins = coins.Select(c => c.gameObject).ToArray();
            // All three sprite arrays share one array, so sp[1] is the sprite expected on every
            // coin image.
            tips.SpriteCoins = tips.SpriteFlavor1 = tips.SpriteFlavor2 = sp;
        });
        Host.Step();
        Post("UI_UnlockTips_Init");
        // One second after the init message, the first text reads "0" and every coin image shows
        // the second sprite.
        Host.Run(1f);
        Assert.Equal("0", t1.text);
        Assert.All(coins, c => Assert.Same(sp[1], c.sprite));
    }

    // ---- shop menu ----
    Canvas menuCvs;

    /// <summary>
    /// Builds the shop menu with its canvas hidden and the two lock images disabled, so the checks
    /// after UI_Menu_Init show that Init enabled them. ImageSalad is placed at (-2, 1, 0) so the
    /// unlock particle's position can be traced.
    /// </summary>
    UI_Menu Menu()
    {
        UI_Menu m = null;
        Host.Build(() =>
        {
            _ = Snd;
            coinText = Coins();
            m = Add<UI_Menu>("Menu");
            menuCvs = Ui<Canvas>("MenuCanvas", m.transform);
            menuCvs.enabled = false;
            // Makes a child Image under the menu canvas, optionally disabled, and returns its
            // GameObject, which is what UI_Menu's fields take.
            GameObject I(string n, bool on = true) { var i = Ui<Image>(n, menuCvs.transform); i.enabled = on; return i.gameObject; }
            m.ButtonSalad = I("ButtonSalad"); m.ImageSalad = I("ImageSalad"); m.ImageSaladLock = I("ImageSaladLock", false);
            m.ButtonDeepfry = I("ButtonDeepfry"); m.ImageDeepfry = I("ImageDeepfry"); m.ImageDeepfryLock = I("ImageDeepfryLock", false);
            m.ImageSalad.transform.position = new Vector3(-2, 1, 0);
            m.LockColor = Grey; m.UnlockColor = Gold;
            m.ClipError = Clip("error"); m.ClipClip = Clip("clip"); m.ClipThisShopIsUnlock = Clip("locked");
            m.ClipUnlockNewShop = Clip("newShop"); m.ClipUnlock = Clip("unlock");
            m.UnlockParticle = Host.MakePrefab(Go("Sparkle"));
            m.CvsSalad = Panel("CvsSalad"); m.CvsDeepfry = Panel("CvsDeepfry");
        });
        Host.Step();
        return m;
    }

    /// <summary>
    /// Instantiated copies of the Sparkle prefab get Unity's "(Clone)" suffix, so this counts
    /// unlock particles.
    /// </summary>
    static GameObject[] Sparks => Host.SceneObjects.Where(o => o.name == "Sparkle(Clone)").ToArray();

    [Fact]
    public void MenuBuysSaladAndDeepfry()
    {
        GameData2.SetCoins(12);
        var m = Menu();
        Post("UI_Menu_Init");
        Assert.True(menuCvs.enabled);
        Assert.Equal(Grey, Img(m.ImageSalad).color);
        Assert.Equal(Grey, Img(m.ImageDeepfry).color);
        Assert.True(Img(m.ImageSaladLock).enabled && Img(m.ImageDeepfryLock).enabled);
        // At 12 coins, the salad unlocks within 0.52 s: 12 - 5 = 7, the image turns Gold, its lock
        // hides and a sparkle appears.
        Host.Run(0.52f);
        Assert.Equal("n", GameData2.GetSaladIsLock());
        Assert.Equal("y", GameData2.GetDeepfryIsLock());
        Assert.Equal(7, GameData2.GetCoins());
        Assert.Equal(Gold, Img(m.ImageSalad).color);
        Assert.False(Img(m.ImageSaladLock).enabled);
        Assert.Single(Sparks);
        // The sparkle sits 0.3 in front of the image, at (-2, 1, 0 - 0.3). Vector3 == compares
        // approximately, so float rounding in the offset does not fail the check.
        Assert.True(Sparks[0].transform.position == new Vector3(-2, 1, -0.3f));
        Assert.Same(m.ClipUnlock, Efx);
        // The unlock plays two clips at once, one on each effect channel.
        Assert.Same(m.ClipUnlockNewShop, Ch2);
        Assert.Equal("7", coinText.text);
        // Half a second later the deepfry unlocks: 7 - 5 = 2, and a second sparkle appears.
        Host.Run(0.5f);
        Assert.Equal("n", GameData2.GetDeepfryIsLock());
        Assert.Equal(2, GameData2.GetCoins());
        Assert.Equal(Gold, Img(m.ImageDeepfry).color);
        Assert.Equal("2", coinText.text);
        Assert.Equal(2, Sparks.Length);
    }

    [Fact]
    public void TooFewCoinsForDeepfry()
    {
        GameData2.SetCoins(7);
        var m = Menu();
        Post("UI_Menu_Init");
        // At 7 coins the salad takes 5, leaving 2. That is too few for the deepfry, so it stays
        // grey and locked, and only one sparkle exists.
        Host.Run(1.02f);
        Assert.Equal("n", GameData2.GetSaladIsLock());
        Assert.Equal(2, GameData2.GetCoins());
        Assert.Equal("y", GameData2.GetDeepfryIsLock());
        Assert.Equal(Grey, Img(m.ImageDeepfry).color);
        Assert.True(Img(m.ImageDeepfryLock).enabled);
        Assert.Single(Sparks);
    }

    [Fact]
    public void ChooseAShop()
    {
        // The salad is pre-unlocked; the deepfry is left at its default, which the next test shows
        // to be locked.
        GameData2.SetSaladIsLock("n");
        var m = Menu();
        menuCvs.enabled = true;
        // Index 3 opens the salad picker canvas in place of the menu without loading a scene,
        // while index 1 loads the juice loading scene on the next frame.
        m.ChooseRestaurant(3);
        Assert.Equal(3, GameData2.RestaurantIndex);
        Assert.True(m.CvsSalad.enabled);
        Assert.False(menuCvs.enabled);
        Assert.Same(m.ClipClip, Efx);
        m.ChooseRestaurant(1);
        Host.Step();
        Assert.Equal(1, GameData2.RestaurantIndex);
        Assert.Equal("LoadingToJuicePickUp", Scene);
    }

    [Fact]
    public void LockedDeepfryRefuses()
    {
        var m = Menu();
        menuCvs.enabled = true;
        m.ChooseRestaurant(4);
        Host.Step();
        // The index is stored even though the choice is refused, and the empty Scene shows no
        // scene was loaded.
        Assert.Equal(4, GameData2.RestaurantIndex);
        Assert.Same(m.ClipError, Efx);
        Assert.Same(m.ClipThisShopIsUnlock, Ch2);
        Assert.False(m.CvsDeepfry.enabled);
        Assert.True(menuCvs.enabled);
        Assert.Equal("", Scene);
    }

    // ---- pickers ----
    static UI_SaladMenu Salad()
    {
        UI_SaladMenu p = null;
        Host.Build(() =>
        {
            _ = Snd;
            p = Panel("SaladPicker", true).gameObject.AddComponent<UI_SaladMenu>();
            p.CvsMenu = Panel("MenuCanvas"); p.ClipClick = Clip("click"); p.ClipCancle = Clip("cancel");
        });
        Host.Step();
        return p;
    }

    [Fact]
    public void PickASalad()
    {
        // A leftover slice step of 4 shows that GoToNext resets it to 1.
        GameData2.SaladSliceStep = 4;
        var p = Salad();
        p.GoToNext(2);
        Assert.Equal(2, GameData2.SaladType);
        Assert.Equal(1, GameData2.SaladSliceStep);
        Assert.Same(p.ClipClick, Efx);
        // The scene change is delayed: nothing by 0.25 s, loaded by 0.35 s. Type 2 leads to the
        // fruit salad loading scene, and type 0 to the meat one.
        Host.Run(0.25f);
        Assert.Equal("", Scene);
        Host.Run(0.1f);
        Assert.Equal("LoadingToFruitSalad", Scene);
        Hud();
        // With an empty canvasToHide, showMenu hides only the HUD's own canvas and leaves Other
        // visible.
        hud.canvasToHide = new GameObject[0];
        p = Salad();
        hud.showMenu(); // nothing to hide: only the HUD's own canvas goes
        Assert.False(On(hud));
        Assert.True(other.enabled);
        p.GoToNext(0);
        Host.Run(0.35f);
        Assert.Equal("LoadingToMeatSalad", Scene);
    }

    [Fact]
    public void CancelSaladBackToMenu()
    {
        var p = Salad();
        // Cancel hides the picker and shows the menu canvas again within half a second, with no
        // scene change.
        p.Cancle();
        Host.Run(0.5f);
        Assert.False(On(p));
        Assert.True(p.CvsMenu.enabled);
        Assert.Same(p.ClipCancle, Efx);
        Assert.Equal("", Scene);
    }

    static UI_DeepfryMenu Deepfry()
    {
        UI_DeepfryMenu p = null;
        Host.Build(() =>
        {
            _ = Snd;
            p = Panel("DeepfryPicker", true).gameObject.AddComponent<UI_DeepfryMenu>();
            p.CvsMenu = Panel("MenuCanvas"); p.ClipClick = Clip("click"); p.ClipCancle = Clip("cancel");
        });
        Host.Step();
        return p;
    }

    [Fact]
    public void PickADeepfryMeat()
    {
        // The registered builder runs when that scene loads, so the loading screen in it then
        // moves on to SteakHit.
        Host.RegisterScene("LoadingToFruitDeepfry", () => Add<UI_Loading2>("Loading").NextScene = "SteakHit");
        var p = Deepfry();
        p.GoToNext(2);
        Assert.Equal(2, GameData2.CurrentOrderID);
        Assert.Same(p.ClipClick, Efx);
        Host.Run(0.35f);
        Assert.Equal("LoadingToFruitDeepfry", Scene);
        // About 2.3 s on the loading screen reaches SteakHit, and UI_Loading2 keeps the chosen
        // order ID.
        Host.Run(2.3f);
        Assert.Equal("SteakHit", Scene);
        Assert.Equal(2, GameData2.CurrentOrderID);
    }

    [Fact]
    public void CancelDeepfryBackToMenu()
    {
        var p = Deepfry();
        p.Cancle();
        Host.Run(0.5f);
        Assert.False(On(p));
        Assert.True(p.CvsMenu.enabled);
        Assert.Same(p.ClipCancle, Efx);
        Assert.Equal("", Scene);
    }

    [Fact]
    public void PassALoadingScreen()
    {
        GameData2.CurrentOrderID = 5;
        GameData2.CurrentStageIndex = 3;
        // UI_Loading paired with UI_ShowAd waits past 2.0 s and loads by 2.4 s. It also resets the
        // order ID (5) and stage index (3) to 1, whereas UI_Loading2 leaves the order ID at 2.
        Host.Build(() => { Add<UI_ShowAd>("Ads"); Add<UI_Loading>("Loading").nextScene = "JuicePickUp"; });
        Host.Run(2.0f);
        Assert.Equal("", Scene);
        Host.Run(0.4f);
        Assert.Equal("JuicePickUp", Scene);
        Assert.Equal(1, GameData2.CurrentOrderID);
        Assert.Equal(1, GameData2.CurrentStageIndex);
        GameData2.CurrentOrderID = 2;
        Host.Build(() => Add<UI_Loading2>("Loading").NextScene = "X");
        Host.Run(2.4f);
        Assert.Equal("X", Scene);
        Assert.Equal(2, GameData2.CurrentOrderID);
    }

    [Fact]
    public void NoRequestNoLoad()
    {
        // With an empty SendLoadMethodName, nothing triggers the load, so no scene is loaded even
        // after 5 s.
        Host.Build(() => { Add<UI_ShowAd>("Ads"); var l = Add<UI_Loading>("Loading"); l.nextScene = "JuicePickUp"; l.SendLoadMethodName = ""; });
        Host.Run(5f);
        Assert.Equal("", Scene);
    }

    // ---- kitchen HUD ----
    UI_Common hud;
    /// <summary>
    /// Fields filled by HudObjects so tests and the Kitchen scene builder share the same
    /// references.
    /// </summary>
    UI_Pause pause;
    Canvas other;

    /// <summary>
    /// Plain has no Canvas, so showPause has to skip it. The pause screen shares the HUD's click
    /// clip and reloads Kitchen on Replay.
    /// </summary>
    void HudObjects()
    {
        _ = Snd;
        other = Panel("Other", true);
        var plain = Go("Plain");
        hud = Panel("HUD", true).gameObject.AddComponent<UI_Common>();
        pause = Panel("Pause").gameObject.AddComponent<UI_Pause>();
        hud.ui_Pause = pause.gameObject; hud.canvasToHide = new[] { other.gameObject, plain }; hud.clip = Clip("hudClick");
        pause.ui_common = hud.gameObject; pause.canvasToShow = new[] { other.gameObject }; pause.clip = hud.clip; pause.reloadScene = "Kitchen";
    }

    void Hud()
    {
        Host.Build(HudObjects);
        Host.Step();
    }

    [Fact]
    public void PauseResumeReplayToTitle()
    {
        // Registering HudObjects as Kitchen means Replay reloads into a scene with the same HUD
        // and pause objects.
        Host.RegisterScene("Kitchen", HudObjects);
        Hud();
        hud.showPause(); // "Plain" has no Canvas and is skipped
        Assert.False(other.enabled);
        Assert.Equal(0, Time.timeScale);
        Assert.True(On(pause));
        Assert.False(On(hud));
        pause.Back();
        Assert.True(other.enabled && On(hud));
        Assert.False(On(pause));
        Assert.Equal(1, Time.timeScale);
        hud.showPause();
        // Replay and ToMain both restore timeScale to 1 before their scene change; ToMain goes to
        // Entry.
        pause.Replay();
        Host.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Kitchen", Scene);
        hud.showPause();
        pause.ToMain();
        Host.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Entry", Scene);
    }

    [Fact]
    public void HudToIQTest()
    {
        Hud();
        hud.ToIQTest();
        Host.Step();
        // The IQ test button records that the IQ game was played before loading its level select.
        Assert.Equal("y", GameData2.GetPlayedIQ());
        Assert.Equal("hudClick", Efx.name);
        Assert.Equal("IQTest Level Select", Scene);
    }

    [Fact]
    public void HudOpensShopMenu()
    {
        GameData2.SetCoins(12);
        Hud();
        // The menu is built after the HUD, and showMenu then hides the HUD and Other and shows the
        // menu canvas.
        Menu();
        hud.showMenu();
        Assert.True(menuCvs.enabled);
        Assert.False(On(hud) || other.enabled);
        // Time keeps running here, unlike the pause screen, so the menu's timed salad unlock still
        // takes 5 of the 12 coins.
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.52f);
        Assert.Equal("n", GameData2.GetSaladIsLock());
        Assert.Equal(7, GameData2.GetCoins());
    }
}
