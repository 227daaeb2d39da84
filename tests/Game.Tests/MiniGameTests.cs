/*
 * Drives five mini-games: fruit-name matching, fruit sorting, dodging, archery and basketball.
 * Each scene is built in code inside Host.Build, then played by pointer helpers, clicks and
 * Host.Step/Run, and checked through scene objects, played effect names, PlayerPrefs, saved JSON
 * and Time.timeScale. Instance fields hold the objects a builder creates so assertions can reach
 * them; every test gets a new instance, so they never carry over. The Dodge and Archery builders
 * register themselves under a scene name, so a scene reload or restart runs the same builder again
 * and refills those fields.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using StandIn;
using Xunit;

public class MiniGameTests : GameTest
{
    static Sprite[] Sprites(int n) => Enumerable.Range(0, n).Select(_ => Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero)).ToArray();
    static AudioClip[] Clips(string n, int k) => Enumerable.Range(0, k).Select(i => Clip(n + i, 0.3f)).ToArray();
    /// <summary>
    /// The invariant culture makes number text such as the timer's "0.0" use a dot on every
    /// machine. The listed effect names are the ones the games are expected to play, and they are
    /// recorded in Fx.
    /// </summary>
    public MiniGameTests() { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; Effects("win", "razar", "error", "explode", "箭", "失败", "拉弓", "点击屏幕", "历史新纪录", "篮网", "时间到"); }
    static System.Collections.Generic.List<string> Fx => Host.AudioPlays;
    /// <summary>
    /// Tests check this counter stays at 0 on a video continue and reaches 1 after a win or a loss.
    /// </summary>
    static int Ads => Singleton<UI_ShowAd>.Instance.ShowIntervalCount;
    static void Click(Button b) => StandIn.Ui.Click(b);
    static bool On(Component c) => c.gameObject.activeInHierarchy;
    static ParticleSystem Ps(string n) => Prefab(n, g => g.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>();
    /// <summary>
    /// Armatures can start inactive; the Dodge VS and tips animations are built that way.
    /// </summary>
    static GameObject Arm(string n, Transform p = null, bool on = true) { var a = Add<UnityArmatureComponent>(n, p).gameObject; a.SetActive(on); return a; }
    /// <summary>
    /// Three filler children come first, so the button is child 3. The panel starts hidden.
    /// </summary>
    static GameObject Panel3(string n, out Button b) { var g = Go(n); for (int i = 0; i < 3; i++) Go("c" + i, g.transform); b = Btn(n + "Btn", g.transform); g.SetActive(false); return g; }
    /// <summary>
    /// A trigger at (0, -3), exactly where the Dodge player stands. Its tag decides whether the hit
    /// counts: "Untagged" is ignored and "Enemy1" kills.
    /// </summary>
    static GameObject Killer(string tag) { var k = Box<Transform>("Killer", new Vector3(0, -3)).gameObject; k.tag = tag; k.GetComponent<BoxCollider2D>().isTrigger = true; return k; }
    /// <summary>
    /// The content is filled in before Host.MakePrefab, and instances later appear as name +
    /// "(Clone)", which is what tests search for.
    /// </summary>
    static GameObject Prefab(string name, System.Action<GameObject> fill = null) { var g = Go(name); fill?.Invoke(g); return Host.MakePrefab(g); }

    [Fact]
    public void OpenFruitNameOrCategory()
    {
        // Each call changes the active scene after one Step.
        var ui = Add<UI_ToFruitName>("Menu");
        ui.GoToFruitName(); Host.Step();
        Assert.Equal("FruitName", Scene);
        ui = Add<UI_ToFruitName>("Menu");
        ui.GoToFruitCategory(); Host.Step();
        Assert.Equal("FruitCategory", Scene);
    }

    // ---- Fruit names ----
    SoundManager snd;
    FourFrames board;

    /// <summary>
    /// Builds a manager whose nine create-slots all point at one four-card board prefab. The test
    /// expects the board instance to exist after two frames.
    /// </summary>
    void FruitNameScene()
    {
        Host.Build(() =>
        {
            Cam(); snd = Sound();
            var p = Prefab("FourFrames", g =>
            {
                var f = g.AddComponent<FourFrames>();
                f.SparkParticle = Prefab("Spark");
                f.ClipsFruit = Clips("fruit", 9); f.ClipCheer = Clips("cheer", 1); f.ClipError = Clips("error", 1);
                f.CardList = Enumerable.Range(0, 4).Select(i =>
                {
                    // Cards sit at x = -3, -1, 1, 3 (from -3 + 2i) with 1.5-unit boxes, so tapping
                    // a card's position hits only that card.
                    var c = Box<FruitFrame>("Card" + i, new Vector3(-3 + 2 * i, 0), 1.5f);
                    c.tag = "Ingrediant"; c.transform.SetParent(g.transform);
                    c.ContentSprite = Add<SpriteRenderer>("Content", c.transform).gameObject;
                    c.BackSprite = Add<SpriteRenderer>("Back", c.transform).gameObject;
                    // Nine sprites, literals and sizes per card, because FruitNumber indexes these
                    // arrays.
                    c.FruitSprite = Sprites(9); c.LiteralSprite = Sprites(9); c.FruitSize = Enumerable.Repeat(1f, 9).ToArray();
                    return c.gameObject;
                }).ToArray();
            });
            Add<FriteNameManager>("FriteNameManager").FramesINeedToCreate = Enumerable.Repeat(p, 9).ToArray();
        });
        Host.Step(); Host.Step();
        board = Find("FourFrames(Clone)").GetComponent<FourFrames>();
    }

    FruitFrame Card(int i) => board.CardList[i].GetComponent<FruitFrame>();
    /// <summary>
    /// Indices of every card whose FruitNumber equals card first's, first included. If cards 0 and
    /// 2 match, PairOf(0) is [0, 2].
    /// </summary>
    int[] PairOf(int first) => Enumerable.Range(0, 4).Where(i => Card(i).FruitNumber == Card(first).FruitNumber).ToArray();

    /// <summary>
    /// The deck must be exactly two pairs. Matching one pair removes both cards within 1.4 s,
    /// spawns a spark and plays that fruit's clip. Matching the second pair replaces the whole
    /// board and plays the cheer.
    /// </summary>
    [Fact]
    public void MatchFruitNameCards()
    {
        FruitNameScene();
        var a = PairOf(0); var b = Enumerable.Range(0, 4).Except(a).ToArray();
        Assert.Equal(2, a.Length); Assert.Equal(2, b.Length);
        Assert.Equal(Card(b[0]).FruitNumber, Card(b[1]).FruitNumber);
        Assert.Same(Card(0).FruitSprite[Card(0).FruitNumber], Card(0).ContentSprite.GetComponent<SpriteRenderer>().sprite);
        int n = Card(a[0]).FruitNumber;
        var first = board.CardList[a[0]];
        Tap(first.transform.position); Tap(board.CardList[a[1]].transform.position);
        Host.Run(1.4f);
        Assert.True(first == null && board.CardList[a[1]] == null);
        Assert.NotNull(Find("Spark(Clone)"));
        Assert.Same(board.ClipsFruit[n], snd.efxSource.clip);
        var old = board;
        Tap(board.CardList[b[0]].transform.position); Tap(board.CardList[b[1]].transform.position);
        Host.Run(1.7f);
        // Unity's == reports a destroyed object as null, but its managed fields, such as
        // ClipCheer, can still be read afterwards.
        Assert.True(old == null);
        Assert.NotNull(Find("FourFrames(Clone)"));
        Assert.Same(old.ClipCheer[0], snd.efxSourceLong.clip);
    }

    [Fact]
    public void DifferentFruitsTurnBack()
    {
        FruitNameScene();
        // Picks a card that does not match card 0: if card 1 is card 0's partner, card 2 must
        // belong to the other pair.
        var x = board.CardList[0]; var y = board.CardList[PairOf(0).Contains(1) ? 2 : 1];
        Tap(x.transform.position); Tap(y.transform.position);
        // Timeline: the error clip plays by 0.8 s, both cards are turned back by 1.45 s with
        // colliders still off, and by 1.65 s every collider is on again.
        Host.Run(0.8f);
        Assert.Same(board.ClipError[0], snd.efxSourceLong.clip);
        Host.Run(0.65f);
        Assert.True(Mathf.Abs(x.transform.rotation.y) < 0.01f && Mathf.Abs(y.transform.rotation.y) < 0.01f);
        Assert.False(x.GetComponent<BoxCollider2D>().enabled);
        Host.Run(0.2f);
        Assert.True(board.CardList.All(c => c.GetComponent<BoxCollider2D>().enabled));
        Assert.Null(Find("Spark(Clone)"));
        Assert.True(board != null);
    }

    // ---- Fruit categories ----
    GameObject Basket(string name, float x, string type)
    {
        // The basket trigger is 3 by 2 at y = -3. The marker named type + "DropPos" at y = -2.5 is
        // where a correctly sorted item is expected to snap.
        var b = Box<BasketCategory>(name, new Vector3(x, -3)); b.BasketType = type;
        var c = b.GetComponent<BoxCollider2D>(); c.size = new Vector2(3, 2); c.isTrigger = true;
        Go(type + "DropPos").transform.position = new Vector3(x, -2.5f);
        return b.gameObject;
    }

    /// <summary>
    /// Emits one kind of item, starting at y = 4 with no gravity. After 1.85 s exactly one copy
    /// exists and has moved down.
    /// </summary>
    GameObject CategoryScene()
    {
        Host.Build(() =>
        {
            Cam(); snd = Sound();
            Basket("FruitBasket", -4, "Fruit"); Basket("VegetableBasket", 4, "Vegetable");
            var e = Add<CategoryObjectEmiter>("Emitter");
            e.CategoryObjects = new[] { Prefab("Apple", g =>
            {
                g.transform.position = new Vector3(0, 4); g.tag = "Ingrediant";
                g.AddComponent<Rigidbody2D>().gravityScale = 0; g.AddComponent<PolygonCollider2D>().isTrigger = true;
                var d = g.AddComponent<FruitDropping>(); d.Type = "Fruit"; d.ClipsCorrect = Clips("ok", 1); d.StarsParticle = Prefab("Stars");
            }) };
            // Five rounds in total: the first emits one item and the rest emit two each, one
            // second apart.
            e.Intervals = new[] { 1f, 1, 1, 1, 1 }; e.Counts = new[] { 1, 2, 2, 2, 2 };
            e.ParticleCelebrate = Prefab("Celebrate"); e.ClipsLetsLearnMore = Clips("learn", 1); e.CountDown = Prefab("CountDown");
        });
        Host.Run(1.85f);
        var apple = Host.SceneObjects.Single(o => o.name.StartsWith("Apple(Clone)"));
        Assert.True(apple.transform.position.y < 4);
        return apple;
    }

    static void DragTo(GameObject o, Vector3 to)
    {
        // z is cleared so the press lands in the collider plane.
        var from = o.transform.position; from.z = 0;
        Host.PointerDown(from); Host.Step();
        for (int i = 1; i <= 6; i++) { Host.PointerMove(Vector3.Lerp(from, to, i / 6f)); Host.Step(); }
        // The pointer is held on the target for three more frames before release.
        Host.Step(); Host.Step(); Host.Step();
        Host.PointerUp(); Host.Step();
    }

    /// <summary>
    /// Expected on a correct drop: the item is parented to the basket, snapped to (-4, -2.5), its
    /// dragging script disabled, stars spawned and its "correct" clip played. One second later the
    /// celebration appears. After another 1.05 s no "Ingrediant" objects remain and two countdown
    /// copies exist.
    /// </summary>
    [Fact]
    public void SortFruitIntoItsBasket()
    {
        var apple = CategoryScene();
        DragTo(apple, new Vector3(-4, -3));
        Assert.Same(Find("FruitBasket").transform, apple.transform.parent);
        Assert.Equal(new Vector2(-4, -2.5f), (Vector2)apple.transform.position);
        Assert.False(apple.GetComponent<FruitDropping>().enabled);
        Assert.NotNull(Find("Stars(Clone)"));
        Assert.Equal("ok0", snd.efxSource.clip.name);
        Host.Run(1f);
        Assert.NotNull(Find("Celebrate(Clone)"));
        Host.Run(1.05f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ingrediant"));
        Assert.Equal(2, Host.SceneObjects.Count(o => o.name == "CountDown(Clone)"));
    }

    /// <summary>
    /// A wrong basket sends the item straight down at 4 units per second with its collider off, and
    /// it is gone within 2.05 s.
    /// </summary>
    [Fact]
    public void WrongBasketDropsTheItem()
    {
        var apple = CategoryScene();
        DragTo(apple, new Vector3(4, -3));
        var rb = apple.GetComponent<Rigidbody2D>();
        Assert.Equal(new Vector2(0, -4), rb.velocity);
        Assert.False(apple.GetComponent<PolygonCollider2D>().enabled);
        Host.Run(2.05f);
        Assert.True(apple == null);
        Assert.Null(Find("Stars(Clone)")); Assert.Null(Find("Celebrate(Clone)"));
    }

    // ---- Dodge ----
    Button[] lv, pb, cb; Button again, next, ret; GameObject grid, againUI, nextUI, cu; Text timeUI, vtime; WatchVideoContinue wv;
    /// <summary>
    /// The pause panel is the Restart button's parent; the Pause button itself stays outside it.
    /// </summary>
    GameObject PausePanel => pb[1].transform.parent.gameObject;

    /// <summary>
    /// Mode 1 gives one plane enemy with a shadow under the "Enemys" container. Any other mode
    /// gives a spider prefab and six spawn points: P0 at (0, 2) and P1–P5 at (3, -1) to (3, 3).
    /// </summary>
    static GameObject DodgeLevel(int mode) => Prefab("L" + mode, g =>
    {
        Set(g.AddComponent<DodgeGameLevel>(), "_texiao", Prefab("Boom", p => p.AddComponent<ParticleSystem>()));
        var pl = Add<DodgeGamePlayer>("Player", g.transform); pl.transform.position = new Vector3(0, -3);
        Set(pl, "_levelindex", mode, "_selftexiao", Ps("Self"), "_texiao", Ps("Shot"), "_lineRederer", Prefab("Line", l => l.AddComponent<LineRenderer>()).GetComponent<LineRenderer>());
        pl.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f; pl.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Arm("Body", pl.transform); Go("Shield", pl.transform).SetActive(false);
        var en = Go("Enemys", g.transform);
        if (mode == 1)
        {
            var plane = Add<DodgeGameEnemy1>("Plane", en.transform); plane.transform.position = new Vector3(2, 3);
            Arm("Arm", plane.transform); Set(plane, "_shadow", Go("Shadow", en.transform));
            return;
        }
        // Layer 2 is Unity's built-in Ignore Raycast layer; the mode-1 player returns early and
        // keeps the default layer.
        pl.gameObject.layer = 2;
        var spider = Prefab("Spider", s =>
        {
            s.tag = "Enemy1"; s.AddComponent<BoxCollider2D>(); Set(s.AddComponent<DodgeGameEnemy3>(), "_time", 2f);
            var a = Arm("Arm", s.transform); foreach (var n in new[] { "阴影", "右眼", "左眼", "警告" }) Add<MeshRenderer>(n, a.transform);
        });
        Set(g.AddComponent<DodgeGameLevel3>(), "_enemy3", spider, "_points", Enumerable.Range(0, 6).Select(i => { var p = Go("P" + i, g.transform); p.transform.position = i == 0 ? new Vector3(0, 2) : new Vector3(3, i - 2); return p; }).ToArray());
    });

    /// <summary>
    /// Nine level buttons: only the first three are interactable, and the rest show a Lock child at
    /// index 0. The video variant adds a continue-by-video flow that replaces the retry panel after
    /// a hit.
    /// </summary>
    void DodgeScene(bool video = false)
    {
        Host.Build(() =>
        {
            Cam();
            var ui = Add<DodgeGameUI>("Canvas"); ui._watchVideoContinue = video;
            grid = Go("Grid"); grid.AddComponent<DddgeGameScrollRect>();
            lv = Enumerable.Range(0, 9).Select(i => { var b = Btn("L" + i, grid.transform); b.interactable = i < 3; Go("Lock", b.transform).SetActive(i > 2); return b; }).ToArray();
            var pp = Go("PausePanel"); Go("Cover", pp.transform).SetActive(false);
            pb = new[] { Btn("Pause"), Btn("Restart", pp.transform), Btn("Leave", pp.transform) };
            var pui = Go("PauseUI", pp.transform); pp.SetActive(false);
            var tp = Go("TimePanel"); timeUI = Ui<Text>("Time", tp.transform); tp.SetActive(false);
            againUI = Panel3("Again", out again); nextUI = Panel3("Next", out next); ret = Btn("Return");
            Set(ui, "_levelbtns", lv, "_returnBtn", ret, "_pauseBtn", pb, "_pauseUI", pui, "_timeUI", timeUI, "_vsDB", Arm("VS", null, false).GetComponent<UnityArmatureComponent>(),
                "_tipsDB", Arm("Tips", null, false).GetComponent<UnityArmatureComponent>(), "_againUI", againUI, "_againbtn", again, "_nextUI", nextUI, "_nextbtn", next, "_texiao", new[] { Ps("Fx0"), Ps("Fx1") });
            var l1 = DodgeLevel(1);
            // Level buttons 0, 1 and 3 open the plane level and button 2 opens the spider level.
            Set(Add<DodgeManager>("DodgeManager"), "_levels", new[] { l1, l1, DodgeLevel(3), l1 }, "_door", new[] { Go("DoorL"), Go("DoorR") });
            if (!video) return;
            wv = Add<WatchVideoContinue>("Video"); wv.DodgeGame = true;
            cu = Go("ContinueUI"); Ui<Image>("Dialog", cu.transform);
            cb = new[] { Btn("Watch", cu.transform), Btn("No", cu.transform), Btn("Hint", cu.transform) }; cu.SetActive(false);
            vtime = Ui<Text>("Count"); vtime.gameObject.SetActive(false);
            var lf = Go("LoadFail"); lf.SetActive(false);
            Set(wv, "_continueUI", cu, "_continuebtn", cb, "_time", vtime, "_showloadfailUI", lf, "_showloadfailbtn", Btn("LfBtn"));
        });
        // Reloading "DodgeGame" reruns this builder with the same video flag, which refills lv and
        // the other fields with the new scene's objects.
        Host.RegisterScene("DodgeGame", () => DodgeScene(video));
        Host.Step();
    }

    void StartDodge(int i, float t = 2.2f) { Click(lv[i]); Host.Run(t); }

    [Fact]
    public void OutlastTheClock()
    {
        DodgeScene();
        // After 2.1 s exactly one level instance exists and the timer panel is shown. Ten more
        // seconds run the clock to "0.0" and save progress 1. The Next panel, the win sound and an
        // ad count follow within 2.1 s.
        StartDodge(0, 2.1f);
        Assert.Single(Host.SceneObjects, o => o.name == "L1(Clone)");
        Assert.True(timeUI.transform.parent.gameObject.activeSelf);
        Host.Run(10f);
        Assert.Equal("0.0", timeUI.text);
        Assert.Equal(1, PlayerPrefs.GetInt("DodgeGameindex"));
        Host.Run(2.1f);
        Assert.True(nextUI.activeSelf); Assert.Contains("win", Fx); Assert.True(Ads > 0);
        // Next returns to the level grid and unlocks button 3, whose Lock child is hidden.
        Click(next); Host.Run(0.55f);
        Assert.Null(Find("Player")); Assert.True(grid.activeSelf);
        Assert.True(lv[3].interactable); Assert.False(lv[3].transform.GetChild(0).gameObject.activeSelf);
        Assert.Contains("razar", Fx);
    }

    [Fact]
    public void LoneEnemyStillWins()
    {
        DodgeScene();
        StartDodge(0, 2.1f);
        // Moving the shadow out of the enemy container leaves a single enemy there; the test
        // expects the level can still be won.
        Find("Shadow").transform.SetParent(null);
        Host.Run(12.1f);
        Assert.True(nextUI.activeSelf); Assert.Contains("win", Fx);
    }

    [Fact]
    public void LockedLevelStaysShut()
    {
        DodgeScene();
        // Button 3 is not interactable, so clicking it leaves the grid showing. Suo is called
        // directly to check its error sound.
        StartDodge(3);
        Assert.Null(Find("Player")); Assert.True(grid.activeSelf);
        grid.GetComponent<DddgeGameScrollRect>().Suo();
        Assert.Contains("error", Fx);
        PlayerPrefs.SetInt("DodgeGameindex", 1);
        // With saved progress 1, the rebuilt scene unlocks button 3; lv now points at the rebuilt
        // buttons.
        SceneManager.LoadScene("DodgeGame"); Host.Step(); Host.Step();
        Assert.True(lv[3].interactable); Assert.False(lv[3].transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void ShootTheSpiders()
    {
        DodgeScene();
        // Button 2 opens the spider level, and after 3.2 s four spiders exist. The spider at (0,
        // 2) is the one expected to be hit.
        StartDodge(2, 3.2f);
        var sp = Host.SceneObjects.Where(o => o.name == "Spider(Clone)").ToArray();
        Assert.Equal(4, sp.Length);
        var top = sp.Single(o => o.transform.position == new Vector3(0, 2));
        // The tap at y = -4 is below the player at y = -3. It is expected to fire a line shot,
        // blow up the top spider and remove its collider. Two seconds after that spider is gone
        // the retry panel shows, and 0.55 s later the game is paused.
        Tap(new Vector3(0, -4));
        Assert.Contains("razar", Fx); Assert.Contains("explode", Fx);
        Assert.NotNull(Find("Line(Clone)"));
        Assert.Null(top.GetComponent<BoxCollider2D>());
        Host.Run(1.05f);
        Assert.True(top == null);
        Assert.False(againUI.activeSelf);
        Host.Run(2f);
        Assert.True(againUI.activeSelf); Assert.Equal(1, Ads);
        Host.Run(0.55f);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PressAboveThePlayerOnlyBeeps()
    {
        DodgeScene();
        StartDodge(2, 3.2f);
        // A press above the player only plays the shot sound: no explosion or line, and all four
        // spiders keep their colliders.
        Tap(new Vector3(0, 0));
        Assert.Contains("razar", Fx); Assert.DoesNotContain("explode", Fx);
        Assert.Null(Find("Line(Clone)"));
        Assert.Equal(4, Host.SceneObjects.Count(o => o.name == "Spider(Clone)" && o.GetComponent<BoxCollider2D>() != null));
    }

    [Fact]
    public void HitThenTryAgain()
    {
        DodgeScene();
        StartDodge(0);
        var player = Find("Player");
        // The untagged trigger is ignored. The "Enemy1" trigger explodes the player and turns its
        // collider off, and 1 s later the retry panel shows. The timer then stays frozen and
        // progress stays 0.
        Killer("Untagged"); Host.Run(0.1f);
        Assert.DoesNotContain("explode", Fx); Assert.True(player.GetComponent<CircleCollider2D>().enabled);
        Killer("Enemy1"); Host.Run(0.1f);
        Assert.Contains("explode", Fx); Assert.False(player.GetComponent<CircleCollider2D>().enabled);
        Host.Run(1f);
        Assert.True(againUI.activeSelf); Assert.Equal(1, Ads);
        var t = timeUI.text; Host.Run(0.5f);
        Assert.Equal(t, timeUI.text); Assert.Equal(0, PlayerPrefs.GetInt("DodgeGameindex"));
        Click(again); Host.Run(0.55f);
        Assert.Null(Find("Player")); Assert.True(grid.activeSelf); Assert.False(againUI.activeSelf);
    }

    [Fact]
    public void DodgePauseRestartLeave()
    {
        DodgeScene();
        StartDodge(0, 3f);
        Click(pb[0]); Host.Run(0.2f);
        Assert.Equal(0, Time.timeScale); Assert.True(PausePanel.activeSelf);
        var t = timeUI.text; Host.Run(0.5f); Assert.Equal(t, timeUI.text);
        Click(pb[0]); Host.Step();
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.3f); Assert.False(PausePanel.activeSelf);
        // Two presses one frame apart are expected to leave the game paused.
        Click(pb[0]); Host.Step(); Click(pb[0]); Host.Run(0.3f);
        Assert.Equal(0, Time.timeScale); Assert.True(PausePanel.activeSelf);
        // Restart reloads this scene and restores normal time.
        Click(pb[1]); Host.Step();
        Assert.Equal("DodgeGame", Scene); Assert.Equal(1, Time.timeScale);
        Host.Step(); Click(ret); Host.Step();
        Assert.Equal("Home", Scene);
    }

    [Fact]
    public void WatchVideoToContinueDodge()
    {
        // Building the video variant is expected to initialise video ads through the Android
        // bridge.
        DodgeScene(true);
        Assert.Contains(Host.AndroidCalls, c => c.Method == "InitVideoAds");
        StartDodge(0);
        // After a hit, the continue dialog shows instead of the retry panel, and no ad is counted.
        var k = Killer("Enemy1"); Host.Run(1.2f);
        Assert.True(cu.activeSelf); Assert.Equal(0, Ads);
        Click(cb[0]);
        Assert.Contains(Host.AndroidCalls, c => c.Method == "ShowVideoAD");
        // The killer is destroyed before the continue starts, so it cannot hit the player again.
        Object.Destroy(k); Host.Step();
        wv.AfterVideoBasketBall();
        // The continue counts down from "3" and is hidden by 3.3 s. The player's child 1, the
        // shield, is then active and the timer runs again.
        Assert.Equal("3", vtime.text);
        Host.Run(3.3f);
        Assert.False(On(vtime));
        var shield = Find("Player").transform.GetChild(1).gameObject;
        Assert.True(shield.activeSelf);
        var t = timeUI.text; Host.Step(); Assert.NotEqual(t, timeUI.text);
        // The next hit uses up the shield, and the player keeps its collider.
        Killer("Enemy1"); Host.Run(0.1f);
        Assert.False(shield.activeSelf); Assert.True(Find("Player").GetComponent<CircleCollider2D>().enabled);
    }

    [Fact]
    public void DeclineShowsTheAgainPanel()
    {
        DodgeScene(true);
        StartDodge(0);
        Killer("Enemy1"); Host.Run(1.2f);
        // Declining goes straight to the retry panel without counting an ad.
        Click(cb[1]); Host.Step();
        Assert.True(againUI.activeSelf); Assert.False(cu.activeSelf); Assert.Equal(0, Ads);
    }

    // ---- Archery ----
    HarvestingFruitUI hui; Text lvUI, arrowUI, starUI; Button[] nextB, pauseB; Button againB; GameObject hGrid, quiver; Transform[] levels;
    GameObject Panel(Component c) => c.transform.parent.gameObject;

    /// <summary>
    /// The bow stands at (0, -3) inside its level, with its fire point 0.5 above it at (0, -2.5).
    /// </summary>
    static GameObject Bow(Transform level, GameObject arrow)
    {
        var b = Add<HarvestingFruitBow>("弓", level); b.transform.position = new Vector3(0, -3);
        var pt = Go("Point", b.transform); pt.AddComponent<Rigidbody2D>(); pt.AddComponent<DistanceJoint2D>(); pt.AddComponent<DistanceJoint2D>();
        var fp = Go("FirePoint", b.transform); fp.transform.localPosition = new Vector3(0, 0.5f);
        Set(b, "_point", pt, "_prompt", Go("Prompt", b.transform), "_firePoint", fp.transform, "_arrow", arrow, "_camera", Camera.main);
        return b.gameObject;
    }

    /// <summary>
    /// Fifteen level buttons, each with a label, three hidden stars and a lock child, sit in the
    /// level grid. Level 0 is set to 3 arrows, 1 fruit and 1 star. It holds a fruit at (0, 3) on a
    /// "Regatta"-tagged rope trigger, above a "basket"-tagged trigger at (0, -4).
    /// </summary>
    void ArcheryScene()
    {
        Host.Build(() =>
        {
            Cam(); Add<EventSystem>("EventSystem"); quiver = Go("箭袋");
            hui = Add<HarvestingFruitUI>("Canvas"); hui.gameObject.AddComponent<HarvestingFruitJsonConfig>();
            var ap = Go("ArrowPanel", hui.transform); Go("Icon", ap.transform); arrowUI = Ui<Text>("Arrows", ap.transform);
            for (int i = 0; i < 3; i++) Go("Star", ap.transform);
            ap.SetActive(false);
            var np = Go("NextPanel"); nextB = new[] { Btn("Next", np.transform), Btn("Menu", np.transform) }; np.SetActive(false);
            var fp = Go("FailPanel"); againB = Btn("Again", fp.transform); fp.SetActive(false);
            var pp = Go("PausePanel"); pauseB = new[] { Btn("Pause"), Btn("Restart", pp.transform), Btn("Leave", pp.transform) }; pp.SetActive(false);
            Set(hui, "_LevelUI", lvUI = Ui<Text>("Level"), "_starmaxUI", starUI = Ui<Text>("StarMax"), "_ArrowUI", arrowUI, "_NextUI", nextB, "_Next", Go("NextBox"),
                "_NextStars", new[] { Ui<Image>("S1"), Ui<Image>("S2"), Ui<Image>("S3") }, "_Nexttexiao", Ps("Fireworks"), "_AgainUI", againB,
                "_Agains", new[] { Btn("A1"), Btn("A2") }, "_AgainUi", Go("AgainBox"), "_PauseBtn", pauseB, "_PauseUI", Go("PauseBox"));
            hGrid = Go("关卡UI", hui.transform);
            for (int i = 0; i < 15; i++)
            {
                var b = Btn("B" + i, hGrid.transform); b.interactable = false; Ui<Text>("Label", b.transform);
                for (int j = 0; j < 3; j++) Go("Star", b.transform).SetActive(false);
                Go("锁", b.transform);
            }
            var m = Add<HarvestingFruitManager>("Manager");
            var basket = Box<Transform>("Basket", new Vector3(0, -4)).gameObject; basket.tag = "basket";
            var bc = basket.GetComponent<BoxCollider2D>(); bc.size = new Vector2(2, 1); bc.isTrigger = true;
            Set(m, "basket", basket, "_cloud", Go("Cloud"));
            var arrow = Prefab("Arrow", g =>
            {
                Set(g.AddComponent<HarvestingFruitArrow>(), "_texiao", Prefab("Hit", p => p.AddComponent<ParticleSystem>()), "_texiao1", Ps("Pop"));
                g.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic; g.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.6f);
                Add<SpriteRenderer>("Sprite", g.transform);
            });
            levels = Enumerable.Range(0, 15).Select(i => Go("Level" + i, m.transform).transform).ToArray();
            Set(levels[0].gameObject.AddComponent<HarvestingFruitLevel>(), "_arrow", 3, "_fruit", 1, "_star", 1);
            levels[1].gameObject.AddComponent<HarvestingFruitLevel>();
            Bow(levels[0], arrow); Bow(levels[1], arrow);
            var fr = Add<HarvestingFruitfruit>("Fruit", levels[0]); fr.transform.position = new Vector3(0, 3); fr.tag = "Fruit";
            var sr = fr.gameObject.AddComponent<SpriteRenderer>(); Add<SpriteRenderer>("Face", fr.transform);
            fr.gameObject.AddComponent<Rigidbody2D>(); var cc = fr.gameObject.AddComponent<CircleCollider2D>(); cc.radius = 0.5f; cc.isTrigger = true;
            fr.gameObject.AddComponent<DistanceJoint2D>();
            var rope = Box<Transform>("Rope", new Vector3(0, 0.5f)).gameObject; rope.tag = "Regatta"; rope.GetComponent<BoxCollider2D>().isTrigger = true; rope.transform.SetParent(fr.transform);
            var bar = Add<HarvestingFruitNormalProgress>("Bar", levels[0]); var img = bar.gameObject.AddComponent<SpriteRenderer>();
            img.sprite = Sprite.Create(new Texture2D(100, 10), new Rect(0, 0, 100, 10), Vector2.zero);
            Set(bar, "_fruit", sr, "_img", img); Set(fr, "_np", bar, "_texture", Sprites(8));
            // Every level starts hidden; choosing one from the grid shows it.
            foreach (var l in levels) l.gameObject.SetActive(false);
        });
        // Registered so the Again button's scene reload rebuilds the same objects.
        Host.RegisterScene("HarvestingFruit", ArcheryScene);
        Host.Step();
    }

    /// <summary>
    /// Pulls from (0, 1.5) to the target in four moves and then releases. A pull to (0, -4.5)
    /// covers 6 units and fires; a pull to (0, -0.5) covers 2 units and is expected not to.
    /// </summary>
    static void Shoot(Vector3 to) { Host.PointerDown(new Vector3(0, 1.5f)); Host.Step(); for (int i = 1; i <= 4; i++) { Host.PointerMove(Vector3.Lerp(new Vector3(0, 1.5f), to, i / 4f)); Host.Step(); } Host.PointerUp(); Host.Step(); }
    static FruitJson Saved() => JsonUtility.FromJson<FruitJson>(System.IO.File.ReadAllText(Application.persistentDataPath + "/HarvestingFruitJson.Json"));
    /// <summary>
    /// A level button's lock is shown while that level is still closed.
    /// </summary>
    bool Locked(int i) => hGrid.transform.GetChild(i).Find("锁").gameObject.activeSelf;

    [Fact]
    public void ShootTheFruitIntoTheBasket()
    {
        ArcheryScene();
        // The save starts with 15 zero-star entries, and the star total reads "0/45", that is 15
        // levels × 3 stars.
        Assert.Equal(15, Saved().HarvestingFruitjson.Count(d => d.Star == 0));
        Assert.Equal("0/45", starUI.text);
        Assert.False(Locked(0)); Assert.True(Locked(1));
        // LevelBtn counts from 1: LevelBtn(1) shows levels[0] and hides the grid.
        hui.LevelBtn(1); Host.Step();
        Assert.True(levels[0].gameObject.activeSelf); Assert.Equal("3", arrowUI.text); Assert.False(hGrid.activeSelf);
        var joint = levels[0].Find("Fruit").GetComponent<DistanceJoint2D>();
        Shoot(new Vector3(0, -4.5f));
        // One fired arrow is parented under the quiver and the count drops from 3 to 2. Within 2.5
        // s the fruit's joint is off, the fruit is gone and the Next panel shows.
        Assert.Equal(1, quiver.transform.childCount); Assert.Equal("2", arrowUI.text); Assert.Contains("箭", Fx);
        Host.Run(2.5f);
        Assert.False(joint.enabled); Assert.Null(levels[0].Find("Fruit"));
        Assert.True(Panel(nextB[0]).activeSelf);
        Assert.Equal(5, Saved().HarvestingFruitjson[0].Star);
        Assert.Equal(1, PlayerPrefs.GetInt("FruitLeveslindex"));
        Assert.NotNull(Find("Fireworks(Clone)")); Assert.Equal(1, Ads);
        // Next moves on to levels[1]. Exit returns to the grid with level 2 unlocked and 3 stars
        // counted.
        Click(nextB[0]); Host.Step();
        Assert.True(levels[1].gameObject.activeSelf); Assert.False(levels[0].gameObject.activeSelf);
        hui.Exit(); Host.Step(); Host.Step();
        Assert.True(hGrid.activeSelf); Assert.False(Locked(1)); Assert.True(Locked(2)); Assert.Equal("3/45", starUI.text);
    }

    [Fact]
    public void BombPushesBodiesAway()
    {
        // Runs without Host.Build: the bomb sits on a "Respawn"-tagged ground with a crate 1.2
        // units to its right. Within 0.1 s the bomb is gone and the crate moves in +x.
        Cam(); Box<Transform>("Ground", new Vector3(2, 1.5f)).tag = "Respawn";
        var crate = Box<Rigidbody2D>("Crate", new Vector3(3.2f, 2));
        var bomb = Box<HarvestingFruitBomb>("Bomb", new Vector3(2, 2)); bomb.gameObject.AddComponent<Rigidbody2D>(); Set(bomb, "_texiao", Ps("Boom"));
        Host.Run(0.1f);
        Assert.True(bomb == null); Assert.True(crate.velocity.x > 0);
    }

    [Fact]
    public void ShortPullFiresNothing()
    {
        ArcheryScene();
        hui.LevelBtn(1); Host.Step();
        Shoot(new Vector3(0, -0.5f));
        Assert.Equal("3", arrowUI.text); Assert.Equal(0, quiver.transform.childCount);
    }

    [Fact]
    public void OutOfArrowsThenRetry()
    {
        ArcheryScene();
        hui.LevelBtn(1); Host.Step();
        // The bar's sprite is still null on the first frame after the level opens and is set on
        // the next.
        var bar = levels[0].Find("Bar").GetComponent<SpriteRenderer>(); var sp = bar.sprite;
        Host.Step(); Assert.True(sp == null && bar.sprite != null);
        // Three wide shots use up all arrows. In the arrow panel, child 0 is the icon and child 1
        // the count, and stars are children 2–4, so only the first star should remain.
        for (int i = 0; i < 3; i++) { Shoot(new Vector3(4, -3.5f)); Host.Run(0.6f); }
        var ap = Panel(arrowUI).transform;
        Assert.Equal("0", arrowUI.text);
        Assert.False(ap.GetChild(4).gameObject.activeSelf); Assert.False(ap.GetChild(3).gameObject.activeSelf); Assert.True(ap.GetChild(2).gameObject.activeSelf);
        Assert.False(levels[0].Find("弓/FirePoint").gameObject.activeSelf);
        Host.Run(2.5f);
        Assert.True(Panel(againB).activeSelf); Assert.Contains("失败", Fx);
        // After the fail panel the game pauses, and further pulls no longer play the pull sound.
        Host.Run(0.3f);
        Assert.Equal(0, Time.timeScale);
        int pulls = Fx.Count(f => f == "拉弓");
        Shoot(new Vector3(0, -4.5f));
        Assert.Equal(pulls, Fx.Count(f => f == "拉弓"));
        // Again reloads the scene and reopens level 1 directly, with the saved retry index back at
        // 0.
        Click(againB); Host.Step(); Host.Step();
        Assert.Equal("HarvestingFruit", Scene);
        Assert.True(levels[0].gameObject.activeSelf); Assert.False(hGrid.activeSelf);
        Assert.Equal("1", lvUI.text); Assert.Equal(0, PlayerPrefs.GetInt("AgainLevelindex"));
    }

    [Fact]
    public void ArcheryPauseRestartLeave()
    {
        ArcheryScene();
        // LevelBtn(2) opens levels[1]. Restart takes two Steps and lands back on the same level at
        // normal speed.
        hui.LevelBtn(2); Host.Step();
        Click(pauseB[0]); Host.Run(0.3f);
        Assert.True(Panel(pauseB[1]).activeSelf); Assert.Equal(0, Time.timeScale);
        Click(pauseB[0]); Host.Step();
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.3f); Assert.False(Panel(pauseB[1]).activeSelf);
        Click(pauseB[0]); Host.Run(0.3f);
        Click(pauseB[1]); Host.Step(); Host.Step();
        Assert.True(levels[1].gameObject.activeSelf); Assert.Equal("2", lvUI.text); Assert.Equal(1, Time.timeScale);
        Click(pauseB[0]); Host.Run(0.3f);
        Click(pauseB[2]); Host.Step();
        Assert.Equal("Home", Scene); Assert.Equal(1, Time.timeScale);
    }

    // ---- Basketball ----
    ShotGameBasketball ball; Rigidbody2D rb; Button[] sus; Button againS; Text mark, streak, score; Text[] rec; GameObject mask;
    GameObject[] Hoops => Host.SceneObjects.Where(o => o.name == "Hoop(Clone)").ToArray();
    /// <summary>
    /// The rim is the child path inside each hoop instance; a successful shot is expected to switch
    /// its collider off.
    /// </summary>
    BoxCollider2D Rim(GameObject h) => h.transform.Find("篮板 2/篮筐").GetComponent<BoxCollider2D>();

    void ShotScene()
    {
        // The stored record is set to 1, so a score of 2 counts as a new record. _isSentryball is
        // not among the statics GameTest restores, so it is reset here.
        PlayerPrefs.SetInt("HighestRecord", 1); ShotGameBasketball._isSentryball = false;
        Host.Build(() =>
        {
            Cam(); Add<EventSystem>("EventSystem");
            ball = Add<ShotGameBasketball>("篮球", new Vector3(0, -4)); Set(ball, "_ballXForce", 50f, "_ballYForce", 400f);
            rb = ball.gameObject.AddComponent<Rigidbody2D>(); ball.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
            Add<ParticleSystem>("火", ball.transform);
            var hoop = Prefab("Hoop", g =>
            {
                // The board is offset 1 unit left of the hoop root, and the rim sits at the
                // board's origin.
                var board = Go("篮板 2", g.transform); board.transform.localPosition = new Vector3(-1, 0);
                var rim = Box<Transform>("篮筐", Vector3.zero).gameObject; rim.transform.SetParent(board.transform, false); rim.tag = "Basket";
                var c = rim.GetComponent<BoxCollider2D>(); c.size = new Vector2(1, 0.3f); c.isTrigger = true;
            });
            var pp = Go("PausePanel"); var sui = Go("PauseUI", pp.transform);
            sus = new[] { Btn("Pause"), Btn("Resume", pp.transform), Btn("Home", pp.transform) }; pp.SetActive(false);
            var fp = Go("FailPanel"); againS = Btn("Again", fp.transform);
            (score = Ui<Text>("Score", fp.transform)).gameObject.AddComponent<JumpingNumberTextComponent>(); fp.SetActive(false);
            var sp = Go("Streak"); streak = Ui<Text>("Count", sp.transform); sp.SetActive(false);
            Set(Add<ShotGameManager>("Manager"), "_basket", hoop, "_suspendbtn", sus, "_suspendUI", sui, "_againbtn", againS, "_continuebtn", Btn("Continue"),
                "_ballUI", new[] { Go("Clean"), Go("Board"), Go("Sentry") }, "_marktext", mark = Ui<Text>("Mark"), "_TexiaoMarkUI", streak,
                "_record", rec = new[] { Ui<Text>("R0"), Ui<Text>("R1") }, "_returnbtn", Btn("Return"), "_failUI", Go("FailBox"), "_texiao", Add<ParticleSystem>("Record"), "_car", Go("Car"));
            var np = Add<NormalProgress>("Progress"); np.MaxProgress = 10; np.Speed = 5;
            var img = Ui<Image>("Bar"); img.sprite = Sprite.Create(new Texture2D(100, 400), new Rect(0, 0, 100, 400), Vector2.zero);
            mask = Ui<Image>("Mask").gameObject; mask.SetActive(false);
            Set(np, "_img", img, "_mask", mask.GetComponent<Image>());
        });
        Host.Step();
    }

    void Drop(GameObject hoop, float vy)
    {
        var p = Rim(hoop).transform.position;
        // Places the ball 0.4 above the rim with only vertical speed; a negative vy means it falls
        // through the rim.
        ball.transform.position = new Vector3(p.x, p.y + 0.4f); rb.velocity = new Vector2(0, vy);
        Host.Run(0.1f);
    }

    GameObject CleanShot()
    {
        // After 1.5 s a single hoop stands at x = 5. A falling drop there scores 2 and shows a
        // streak of 2.
        Host.Run(1.5f);
        var h = Hoops.Single(); Assert.Equal(5, h.transform.position.x, 3);
        Drop(h, -2);
        Assert.Equal("2", mark.text); Assert.Equal("2", streak.text); Assert.True(On(streak));
        return h;
    }

    [Fact]
    public void ShootThroughTheHoops()
    {
        ShotScene();
        // A tap launches the ball upward and plays the tap sound.
        Tap(Vector3.zero);
        Assert.True(rb.velocity.y > 0); Assert.Contains("点击屏幕", Fx);
        var first = CleanShot();
        // A score of 2 beats the stored 1, so the record sound plays once and 2 is saved. The net
        // sound plays, the scored rim is disabled and a second hoop appears left of x = -5.
        Assert.Single(Fx, f => f == "历史新纪录"); Assert.Equal(2, PlayerPrefs.GetInt("HighestRecord"));
        Assert.Contains("篮网", Fx); Assert.False(Rim(first).enabled);
        var second = Hoops.Single(h => h != first);
        Assert.True(second.transform.position.x < -5);
        Host.Run(1f);
        Assert.True(first == null);
        Host.Run(0.5f);
        // The ball is put on an untagged post before the second shot. That shot then adds 1 point
        // (2 to 3) and the streak label is hidden.
        Box<Transform>("Post", new Vector3(0, -1)); ball.transform.position = new Vector3(0, -1); rb.velocity = Vector2.zero; Host.Run(0.05f);
        Drop(second, -2);
        Assert.Equal("3", mark.text); Assert.False(On(streak));
    }

    [Fact]
    public void CleanShotAfterABackboardShot()
    {
        ShotScene(); Host.Run(1.5f);
        // Touching a "Backboard"-tagged box before scoring moves the "Board" marker left while
        // "Clean" stays at x = 0. A later clean shot moves "Clean".
        Box<Transform>("Backboard", new Vector3(0, -1)).tag = "Backboard"; ball.transform.position = new Vector3(0, -1); rb.velocity = Vector2.zero; Host.Run(0.05f);
        Drop(Hoops.Single(), -2);
        Assert.True(Find("Board").transform.position.x < 0); Assert.Equal(0, Find("Clean").transform.position.x);
        Host.Run(1.5f);
        Drop(Hoops.Single(), -2);
        Assert.True(Find("Clean").transform.position.x < 0);
    }

    [Fact]
    public void RisingBallScoresNothing()
    {
        ShotScene();
        Host.Run(1.5f);
        var h = Hoops.Single();
        // A ball moving up through the rim scores nothing, keeps the rim enabled and spawns no new
        // hoop.
        Drop(h, 2);
        Assert.Equal("", mark.text); Assert.True(Rim(h).enabled); Assert.Single(Hoops);
    }

    [Fact]
    public void ClockRunsOutThenPlayAgain()
    {
        ShotScene(); CleanShot();
        Host.Run(0.5f);
        var bar = Find("Bar").GetComponent<Image>(); var sp = bar.sprite;
        // As in archery, the bar sprite is null for a frame and then set.
        Host.Step(); Assert.True(sp == null && bar.sprite != null);
        // Holds the ball still for up to 400 frames until the clock runs out, which is seen as
        // timeScale 0.4 and a single time-up sound.
        for (int i = 0; i < 400 && Time.timeScale != 0.4f; i++) { ball.transform.position = Vector3.zero; rb.velocity = Vector2.zero; Host.Step(); }
        Assert.Equal(0.4f, Time.timeScale); Assert.Single(Fx, f => f == "时间到");
        int taps = Fx.Count(f => f == "点击屏幕");
        // During the slowdown, taps are ignored.
        Tap(Vector3.zero);
        Assert.Equal(taps, Fx.Count(f => f == "点击屏幕"));
        // Dropping the ball below y = -5 ends the round: normal speed, fail panel, record text "2"
        // and the pause button disabled. The score counts up to "2" within 1.6 s.
        ball.transform.position = new Vector3(0, -5); Host.Step();
        Assert.Equal(1, Time.timeScale); Assert.True(Panel(againS).activeSelf);
        Assert.Equal("2", rec[1].text); Assert.False(sus[0].interactable);
        Host.Run(1.6f);
        Assert.Equal("2", score.text);
        // Again reloads "ShotGame" and clears the sentry flag.
        Click(againS); Host.Step();
        Assert.Equal("ShotGame", Scene); Assert.False(ShotGameBasketball._isSentryball); Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BasketballPauseResumeLeave()
    {
        ShotScene();
        // Pausing also shows the mask, and Resume hides both the panel and the mask.
        Click(sus[0]); Host.Run(0.3f);
        Assert.Equal(0, Time.timeScale); Assert.True(Panel(sus[1]).activeSelf); Assert.True(mask.activeSelf);
        Click(sus[1]); Host.Step();
        Assert.Equal(1, Time.timeScale); Assert.False(Panel(sus[1]).activeSelf); Assert.False(mask.activeSelf);
        Host.Run(0.3f);
        Click(sus[0]); Host.Step(); Click(sus[0]); Host.Run(0.3f);
        Assert.Equal(0, Time.timeScale); Assert.True(Panel(sus[1]).activeSelf);
        // Home leaves to the "Home" scene with time restored to 1.
        Click(sus[2]); Host.Step();
        Assert.Equal("Home", Scene); Assert.Equal(1, Time.timeScale);
    }
}
