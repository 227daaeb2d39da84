/*
 * Drives the salad mini-game scenes through a simulated host and checks what they produce. Each
 * test builds a scene from game objects and components, then feeds pointer input, frame steps or
 * messages. It then checks spawned or destroyed objects by name, played audio clips, GameData2
 * scores and the loaded scene name. The scene builders (SliceScene, CutScene, CabbageScene,
 * BowlScene) wire component fields and register prefabs, while small helpers make sprites,
 * colliders, tagged objects and pointer gestures. Several tests set GameData2 static fields before
 * building, because the components read them when the scene starts.
 */
using System.Linq;
using UnityEngine;
using DragonBones;
using StandIn;
using Xunit;

public partial class SaladSteakTests : GameTest
{
    /// <summary>
    /// The optional res argument goes to Host.MakePrefab alongside the object; the builders pass a
    /// name such as "CountDownLitter" or "SliceManagerSalad" for objects the game loads by that
    /// name.
    /// </summary>
    static GameObject Pre(GameObject go, string res = null) => Host.MakePrefab(go, res);
    static GameObject Pre(string name) => Host.MakePrefab(Go(name));
    /// <summary>
    /// Each call makes a fresh 4x4 sprite with its pivot at the origin, so separate sprites can be
    /// told apart with Assert.Same.
    /// </summary>
    static Sprite Spr() => Sprite.Create(new Texture2D(4, 4), new UnityEngine.Rect(0, 0, 4, 4), Vector2.zero);
    static Sprite[] Sprs(int n) => Enumerable.Range(0, n).Select(_ => Spr()).ToArray();
    static bool Trig(string t) => Host.Triggers.Any(x => x.Trigger == t);
    static GameObject Tagged(string name, Vector3 pos, Transform parent = null)
    {
        // Tagged objects get the "Ingrediant" tag and a world position; the countdown, fruits,
        // berries, tomato, knife, shrimp and peel are all built through this helper.
        var g = Go(name, parent); g.tag = "Ingrediant"; g.transform.position = pos; return g;
    }
    static SpriteRenderer Sr(string name, Transform parent = null, bool on = true)
    {
        // CabbageScene passes on = false for the bowl sprites, so each sprite turning on marks a
        // leaf that landed.
        var s = Go(name, parent).AddComponent<SpriteRenderer>(); s.enabled = on; return s;
    }
    static BoxCollider2D Col(GameObject g, float w = 1, float h = 1, bool trigger = false)
    {
        // The default 1x1 box is the area a pointer press must hit; trigger = true is used only
        // for the shrimp zone.
        var c = g.AddComponent<BoxCollider2D>(); c.size = new Vector2(w, h); c.isTrigger = trigger; return c;
    }
    /// <summary>
    /// Returns null when no object has that name; an object with that name but no TextMesh would
    /// throw here.
    /// </summary>
    static string Popup(string n) => Host.SceneObjects.FirstOrDefault(o => o.name == n)?.GetComponent<TextMesh>().text;
    // Press at from, move to to, hold some frames there, release.
    static void Hold(Vector3 from, Vector3 to, int frames = 2, bool release = true)
    {
        Host.PointerDown(from); Host.Step();
        Host.PointerMove(to); Host.Step();
        // These extra frames keep the pointer held at the target point, giving drag handlers time
        // to act before the release.
        for (int i = 0; i < frames; i++) Host.Step();
        if (release) { Host.PointerUp(); Host.Step(); }
    }

    // Fruit-salad slicing scene: Resources prefabs "CountDownLitter", "SliceManagerSalad", "StraberryPick2".
    static void SliceScene(bool stillFood)
    {
        Host.Build(() =>
        {
            Cam(); Sound();
            var cd = Tagged("CountDownLitter", Vector3.zero);
            // The countdown's MethodName is set to "SliceManager_CreateFood"; StartRound sends
            // "SelfDestroy" to the countdown clone directly instead of waiting on its Animator.
            cd.AddComponent<Animator>(); cd.AddComponent<CountDownLitter>().MethodName = "SliceManager_CreateFood";
            Pre(cd, "CountDownLitter");
            var m = Tagged("SliceManagerSalad", new Vector3(6, 4, 0));
            var s = m.AddComponent<SliceManagerSalad>();
            // Foods and FoodPiece are matched by index, so slicing F0 spawns P0 pieces.
            s.Foods = new GameObject[3]; s.FoodPiece = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                var f = Tagged("F" + i, Vector3.zero);
                var rb = f.AddComponent<Rigidbody2D>(); Col(f);
                var fs = f.AddComponent<FoodSliced>();
                // With stillFood, F0 gets zero speed and no gravity, so it stays at its spawn
                // point where the slice test swipes; F1 and F2 keep their defaults.
                if (stillFood && i == 0) { fs.speed = 0; rb.gravityScale = 0; }
                s.Foods[i] = Pre(f);
                var p = Go("P" + i); p.AddComponent<Rigidbody2D>(); s.FoodPiece[i] = Pre(p);
            }
            // The count popup needs a TextMesh, because the slice test reads texts such as "+ 10"
            // from it.
            var sc = Go("SliceCount"); sc.AddComponent<Rigidbody2D>(); sc.AddComponent<TextMesh>(); s.SliceCount = Pre(sc);
            var sh = Go("Shadow"); sh.AddComponent<ParticleSystem>(); s.SliceShadow = Pre(sh);
            s.Dirts = new[] { Pre("D0"), Pre("D1") };
            s.AddScore2 = ScorePopup();
            s.ParticleFinish = Pre("Finish");
            s.ClipsSplash = new[] { Clip("splash") }; s.ClipFinish = Clip("finish"); s.ClipAddDope = Clip("dope");
            // A 0.2-radius trigger on a kinematic Rigidbody2D can report trigger contacts with the
            // fruit colliders without being pushed by physics.
            var cc = m.AddComponent<CircleCollider2D>(); cc.isTrigger = true; cc.radius = 0.2f;
            m.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            m.AddComponent<TrailRenderer>();
            Pre(m, "SliceManagerSalad");
            var b = Tagged("StraberryPick2", Vector3.zero);
            var bm = b.AddComponent<BerryManager2>();
            // BerryCount 1 matches the single Strawberry1 child built below.
            bm.BerryCount = 1; bm.ParticleFinish = Pre("BerryDone"); bm.StrawberryStick = Go("Stick", b.transform);
            bm.AddScore2 = ScorePopup(); bm.ClipPick = Clip("pick");
            var berry = Tagged("Strawberry1", Vector3.zero, b.transform);
            Col(berry); berry.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            // TimeNeedToDrag 1 is the hold the pick tests straddle: 1.1 s picks the berry, 0.5 s
            // does not.
            berry.AddComponent<BerryHit>().TimeNeedToDrag = 1;
            Pre(b, "StraberryPick2");
            Go("FruitSaladStep2Manager").AddComponent<FruitSaladStep2Manager>();
        });
    }
    static GameObject ScorePopup()
    {
        var a = Go("AddScore"); a.AddComponent<Rigidbody2D>();
        // text1 is the popup's own TextMesh, which Popup("AddScore(Clone)") reads back as "+1",
        // "+2" or "+5".
        a.AddComponent<AddScore3>().text1 = a.AddComponent<TextMesh>();
        return Pre(a);
    }
    static void StartRound()
    {
        // Two frames let the scene start, so the countdown clone exists before Find looks for it.
        Host.Step(); Host.Step();
        Host.SendMessage(Find("CountDownLitter(Clone)"), "SelfDestroy");
    }

    [Fact]
    public void SliceTheThreeFruits()
    {
        // The step starts at 1 and the test expects 2 after StartRound, so opening a round
        // advances it.
        GameData2.SaladSliceStep = 1; GameData2.Stage2Score = 0;
        SliceScene(true);
        StartRound();
        // t0 marks the round start; the run below ends 8.05 s after it, however long the swiping
        // took.
        float t0 = Time.time;
        Assert.NotNull(Find("F0"));
        Assert.Equal(2, GameData2.SaladSliceStep);
        var oldManager = Find("SliceManagerSalad(Clone)");
        // The pointer goes down at x = 2 and then alternates between x = 0 and x = 2 every 25 ms
        // step across F0 at the origin. This stops at the first "+ 10" popup or after 80 steps,
        // which is 2 s.
        Host.PointerDown(new Vector3(2, 0, 0)); Host.Step(0.025f);
        for (int k = 0; k < 80 && !Host.SceneObjects.Any(o => o.name == "SliceCount(Clone)" && o.GetComponent<TextMesh>().text == "+ 10"); k++)
        {
            Host.PointerMove(new Vector3(k % 2 == 0 ? 0 : 2, 0, 0)); Host.Step(0.025f);
        }
        Assert.Contains(Host.SceneObjects, o => o.name == "SliceCount(Clone)" && o.GetComponent<TextMesh>().text == "+ 10");
        // No "+ 11" popup means the slice count stops at ten.
        Assert.DoesNotContain(Host.SceneObjects, o => o.name == "SliceCount(Clone)" && o.GetComponent<TextMesh>().text == "+ 11");
        Assert.Contains("splash", Host.AudioPlays);
        Host.PointerUp(); Host.Step();
        Host.Run(t0 + 8.05f - Time.time);
        Assert.Null(Find("F0"));
        // A sliced fruit leaves four P0 pieces and a "+2" popup; the uncut test expects two pieces
        // and "+1".
        Assert.Equal(4, Count("P0"));
        Assert.Equal("+2", Popup("AddScore(Clone)"));
        Assert.Contains("finish", Host.AudioPlays);
        Host.Run(2.05f);
        Assert.Equal(2, GameData2.Stage2Score);
        // Unity overloads == so a destroyed object compares equal to null, which Assert.Null's
        // plain reference check would not see.
        Assert.True(oldManager == null);
        // After the score is added, the old manager is gone and exactly one new manager and
        // countdown exist, so the round restarts.
        Assert.Equal(1, Count("SliceManagerSalad(Clone)"));
        Assert.Equal(1, Count("CountDownLitter(Clone)"));
    }

    [Fact]
    public void UncutFruitFallsAwayForOnePoint()
    {
        SliceScene(false);
        StartRound();
        // No input for 5 s, so F0 falls out uncut.
        Host.Run(5f);
        Assert.Null(Find("F0"));
        Assert.Equal(2, Count("P0"));
        Assert.Equal("+1", Popup("AddScore(Clone)"));
    }

    static void ToBerries()
    {
        // Stage2Score starts at 9 so the later check that it becomes 2 shows the berry step
        // overwrote it.
        GameData2.Stage1Score = 0; GameData2.Stage2Score = 9;
        SliceScene(true);
        Host.Step();
        // Three create posts, one frame apiece, bring the stage to the strawberry pick, which
        // PickTheStrawberries checks by finding "StraberryPick2(Clone)".
        for (int i = 0; i < 3; i++) { Post("FruitSaladStep2Manager_Create"); Host.Step(); }
        Host.Step();
    }

    [Fact]
    public void PickTheStrawberries()
    {
        ToBerries();
        Assert.NotNull(Find("StraberryPick2(Clone)"));
        Assert.Contains("pick", Host.AudioPlays);
        // The press lands on Strawberry1's 1x1 collider at the origin and is held 1.1 s, past
        // TimeNeedToDrag.
        Host.PointerDown(Vector3.zero);
        Host.Run(1.1f);
        Host.PointerUp();
        Host.Run(1f);
        Assert.Null(Find("Stick"));
        Assert.Equal("+5", Popup("AddScore(Clone)"));
        Assert.Equal(5, GameData2.Stage1Score);
        // After 3.1 s more, Stage2Score reads 2 and the game has moved to the "SaladCabbage"
        // scene.
        Host.Run(3.1f);
        Assert.Equal(2, GameData2.Stage2Score);
        Assert.Equal("SaladCabbage", Scene);
    }

    [Fact]
    public void ShortPressPicksNothing()
    {
        ToBerries();
        // Holding for 0.5 s stays under TimeNeedToDrag, so the berry, its stick and any score
        // popup stay as they were.
        Host.PointerDown(Vector3.zero);
        Host.Run(0.5f);
        Host.PointerUp();
        Host.Run(2f);
        Assert.NotNull(Find("Strawberry1"));
        Assert.NotNull(Find("Stick"));
        Assert.Equal(0, Count("AddScore(Clone)"));
    }

    static void CutScene(out Sprite[] cuts, out Sprite s1, out Sprite s2)
    {
        // With SaladType 0 the test expects the tomato with its knife first, then the shrimp.
        GameData2.SaladType = 0;
        // The sprites are made outside the lambda and handed out at the end, because a lambda
        // cannot use the method's out parameters.
        Sprite[] c = Sprs(2); Sprite a = Spr(), b = Spr();
        Host.Build(() =>
        {
            Cam(); Sound();
            var t = Tagged("Tomato", new Vector3(5, 0, 0)); t.AddComponent<SpriteRenderer>();
            // The tomato starts at x = 5 and moves to DestPos at the origin; after 2.5 s the test
            // finds the knife at the first cut pose showing Sprite2.
            var tc = t.AddComponent<TomatoCut>(); tc.DestPos = Vector3.zero; tc.AfterMoveIntoMethod = "Knife_FirstTimeMove"; tc.TomatoCuts = c;
            var k = Tagged("Knife", new Vector3(0, 5, 0)); k.AddComponent<SpriteRenderer>().sprite = a; Col(k);
            var pk = k.AddComponent<PizzaKnife>();
            // Two cut poses mean two cuts. DistanceMin 4 means a drag from y = 1 to y = -1
            // (distance 2) cuts nothing, while one to y = -4 (distance 5) cuts.
            pk.CutPoses = new[] { new Vector3(0, 1, 0), new Vector3(1, 1, 0) };
            // The first cut spawns F0; the second spawns F1 and F2, and each cut swaps the tomato
            // to the next TomatoCuts sprite.
            pk.FoodSlice = new[] { Pre("F0"), Pre("F1"), Pre("F2") };
            pk.Sprite1 = a; pk.Sprite2 = b; pk.DistanceMin = 4; pk.ClipCut = Clip("cut");
            var sh = Tagged("Shrimp", Vector3.zero);
            var pm = sh.AddComponent<PeelManager>(); pm.PeelCount = 1; pm.DestroyName = "ShrimpBody"; pm.PeelTips = Pre("PeelTips");
            var peel = Tagged("Peel1", Vector3.zero, sh.transform); Col(peel);
            peel.AddComponent<Rigidbody2D>().gravityScale = 0;
            // With PeelDirection "right", dragging the peel to the left leaves it in place and
            // dragging it to the right strips it; with PeelCount 1, that also removes
            // "ShrimpBody".
            peel.AddComponent<Peel>().PeelDirection = "right";
            var zone = Go("Zone", sh.transform); Col(zone, 1.2f, 1.2f, true); zone.AddComponent<StaticSpecificObject>();
            Go("ShrimpBody", sh.transform);
            var m = Add<BBQCutManager>("BBQCutManager");
            // Slot 0 of each array is null. Flavor1Knife has a knife only in slot 1, so the tomato
            // comes with a knife and the shrimp does not.
            m.Flavor1GOS = new[] { null, Pre(t), Pre(sh) };
            m.Flavor1Knife = new[] { null, Pre(k), null };
            m.Flavor2GOS = new GameObject[3]; m.Flavor2Knife = new GameObject[3];
            m.ClipFinish = Clip("finish"); m.ParticleFinish = Pre("Done");
            Add<BBQCutPlaySound>("Voice").ClipCutTheFoodToPieces = Clip("cutvoice");
        });
        cuts = c; s1 = a; s2 = b;
    }

    [Fact]
    public void CutAndPeelTheMeatSaladIngredients()
    {
        CutScene(out var cuts, out var s1, out var s2);
        Host.Run(2.5f);
        Assert.Contains("cutvoice", Host.AudioPlays);
        var knife = Find("Knife");
        Assert.Equal(new Vector3(0, 1, 0), knife.transform.position);
        Assert.Same(s2, knife.GetComponent<SpriteRenderer>().sprite);
        Hold(new Vector3(0, 1, 0), new Vector3(0, -1, 0));
        Assert.Equal(new Vector3(0, 1, 0), knife.transform.position);
        Assert.Null(Find("F0"));
        Hold(new Vector3(0, 1, 0), new Vector3(0, -4, 0));
        Assert.NotNull(Find("F0"));
        Assert.Same(cuts[0], Find("Tomato").GetComponent<SpriteRenderer>().sprite);
        // One more frame moves the knife to the second cut pose at (1, 1, 0).
        Host.Step();
        Assert.Equal(new Vector3(1, 1, 0), knife.transform.position);
        Hold(new Vector3(1, 1, 0), new Vector3(1, -4, 0));
        Assert.NotNull(Find("F1")); Assert.NotNull(Find("F2"));
        Assert.Same(cuts[1], Find("Tomato").GetComponent<SpriteRenderer>().sprite);
        // Half a second after the last cut, the knife is back at (0, 5, 0) showing Sprite1.
        Host.Run(0.5f);
        Assert.Equal(new Vector3(0, 5, 0), knife.transform.position);
        Assert.Same(s1, knife.GetComponent<SpriteRenderer>().sprite);
        Host.Run(2.6f);
        Assert.Null(Find("Tomato"));
        Assert.NotNull(Find("Shrimp")); Assert.NotNull(Find("PeelTips(Clone)"));
        Hold(new Vector3(0, -2, 0), new Vector3(-6, -2, 0));
        Host.Run(1f);
        Assert.NotNull(Find("Peel1"));
        Hold(new Vector3(0, -2, 0), new Vector3(6, -2, 0));
        // The loop waits up to 300 frames for the stripped peel to be removed.
        for (int i = 0; i < 300 && Find("Peel1") != null; i++) Host.Step();
        Assert.Null(Find("Peel1")); Assert.Null(Find("ShrimpBody"));
        Host.Run(2.1f);
        Assert.Contains("finish", Host.AudioPlays);
        Assert.Equal("SaladCabbage", Scene);
    }

    [Fact]
    public void PizzaCutThirdFlavourBringsItsFoodAndKnife()
    {
        GameData2.SaladType = 2;
        Host.Build(() =>
        {
            Cam(); Sound();
            var m = Add<PizzaCutManager>("PizzaCutManager");
            // The four other flavour fields share one empty two-slot array, so only Flavor3 has
            // objects to bring for SaladType 2.
            m.Flavor1GOS = m.Flavor1Knife = m.Flavor2GOS = m.Flavor2Knife = new GameObject[2];
            m.Flavor3GOS = new[] { null, Pre("Pizza3") }; m.Flavor3Knife = new[] { null, Pre("Knife3") };
        });
        Host.Run(1.1f);
        Assert.NotNull(Find("Pizza3")); Assert.NotNull(Find("Knife3"));
    }

    static void CabbageScene(out CabbageBowl bowl)
    {
        // cb is a local that the lambda can assign; the out parameter is set from it after Build
        // returns.
        CabbageBowl cb = null;
        Host.Build(() =>
        {
            Cam(); Sound();
            var c = Go("Cabbage");
            var d = c.AddComponent<CabbageDrag>();
            // Both touch zones are 2 wide and 6 tall, centred at x = -2 and x = 2, so they cover y
            // from -3 to 3.
            var l = Go("LeftZone", c.transform); l.transform.position = new Vector3(-2, 0, 0); d.LeftTouchZone = Col(l, 2, 6);
            var r = Go("RightZone", c.transform); r.transform.position = new Vector3(2, 0, 0); d.RightTouchZone = Col(r, 2, 6);
            MeshRenderer Leaf(string n) => Go(n, c.transform).AddComponent<MeshRenderer>();
            d.LeftLeafOutter = Leaf("LO"); d.RightLeafOutter = Leaf("RO"); d.LeftLeafInner = Leaf("LI"); d.RightLeafInner = Leaf("RI"); d.CenterLeaf = Leaf("C");
            d.ArmatureCabbage = Go("Armature", c.transform).AddComponent<UnityArmatureComponent>();
            // Pull drags 5 units down from y = 2 by default, which meets DistanceRequired; Pull(x,
            // 2) falls short.
            d.DistanceRequired = 5;
            Add<SaladManager>("SaladManager").Cabbage = Pre(c);
            cb = Add<CabbageBowl>("Bowl");
            GameObject Fall(int i) { var f = Go("CabbageFalling" + i); f.AddComponent<Rigidbody2D>(); return Pre(f); }
            // Falling prefab n and bowl sprite n pair up in pull order: left outer, right outer,
            // left inner, right inner, then the centre leaf.
            cb.CabbageFalling1 = Fall(1); cb.CabbageFalling2 = Fall(2); cb.CabbageFalling3 = Fall(3); cb.CabbageFalling4 = Fall(4); cb.CabbageFalling5 = Fall(5);
            cb.SRCabbage1 = Sr("S1", null, false); cb.SRCabbage2 = Sr("S2", null, false); cb.SRCabbage3 = Sr("S3", null, false);
            cb.SRCabbage4 = Sr("S4", null, false); cb.SRCabbage5 = Sr("S5", null, false);
            cb.ParitcleCelebrate = Pre("Celebrate"); cb.ClipFinish = Clip("finish");
        });
        bowl = cb;
        Host.Step(); Host.Step();
    }
    static void Pull(float x, float dy = 5) => Drag(new Vector3(x, 2, 0), new Vector3(x, 2 - dy, 0));

    [Fact]
    public void PullTheCabbageLeaves()
    {
        CabbageScene(out var bowl);
        var lo = Find("LO").GetComponent<MeshRenderer>();
        Pull(-2);
        Assert.False(lo.enabled);
        Assert.Equal(1, Count("CabbageFalling1(Clone)"));
        Host.Run(0.55f);
        // 0.55 s after a pull, the falling clone is gone and its bowl sprite is on.
        Assert.Equal(0, Count("CabbageFalling1(Clone)"));
        Assert.True(bowl.SRCabbage1.enabled);
        float[] sides = { 2, -2, 2 };
        foreach (var x in sides) { Pull(x); Host.Run(0.55f); }
        Assert.True(bowl.SRCabbage2.enabled && bowl.SRCabbage3.enabled && bowl.SRCabbage4.enabled);
        Assert.False(bowl.SRCabbage5.enabled);
        Pull(2);
        Assert.False(Find("C").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(1, Count("CabbageFalling5(Clone)"));
        Host.Run(0.55f);
        Assert.True(bowl.SRCabbage5.enabled);
        Assert.Contains("finish", Host.AudioPlays);
        Assert.Equal("SaladPutTogether", Scene);
    }

    [Fact]
    public void ShortPullOrPressOutsideTakesNoLeaf()
    {
        CabbageScene(out _);
        var arm = Find("Armature").GetComponent<UnityArmatureComponent>();
        // The press at y = 5 is outside both zones, so the armature stays on "Idle".
        Hold(new Vector3(0, 5, 0), new Vector3(0, 0, 0));
        Assert.Equal("Idle", arm.animation.lastAnimationName);
        // A 2-unit pull is short of DistanceRequired 5, so the leaf rotates back and nothing
        // falls.
        Pull(-2, 2);
        Host.Run(0.6f);
        Assert.True(Find("LO").GetComponent<MeshRenderer>().enabled);
        Assert.Equal("LeftLeafOuterRotateBack", arm.animation.lastAnimationName);
        Assert.Equal(0, Count("CabbageFalling1(Clone)"));
    }

    [Fact]
    public void PullOnAnEmptiedSideTakesNoLeaf()
    {
        CabbageScene(out var bowl);
        // The third left pull hits a side whose two leaves are gone. The test expects no error
        // log, the right inner and centre leaves still shown, and the second bowl sprite lit.
        foreach (var x in new float[] { -2, -2, -2, 2 }) { Pull(x); Host.Run(0.55f); }
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
        Assert.True(Find("RI").GetComponent<MeshRenderer>().enabled && Find("C").GetComponent<MeshRenderer>().enabled);
        Assert.True(bowl.SRCabbage2.enabled);
    }

    static readonly string[] Fruits = { "Mangos", "Apples", "Pineapples", "Strawberrys" };
    static SaladIngrediantBowl BowlScene()
    {
        GameData2.SaladType = 2;
        SaladIngrediantBowl bowl = null;
        Host.Build(() =>
        {
            Cam(); Sound();
            var b = Go("Bowl"); Col(b, 4, 4);
            bowl = b.AddComponent<SaladIngrediantBowl>();
            // Each in-bowl object starts with its Animator disabled; the tests treat it turning on
            // as the sign that an ingredient landed.
            GameObject In(string n) { var g = Go(n, b.transform); g.AddComponent<Animator>().enabled = false; g.AddComponent<SaladIngrediantInBowl>(); return g; }
            bowl.MangoInSaladBowl = In("MangoIn"); bowl.AppleInSaladBowl = In("AppleIn"); bowl.PineappleInSaladBowl = In("PineappleIn");
            bowl.StrawberryInSaladBowl = In("StrawberryIn"); bowl.OilInBowl = In("OilIn");
            var m = Add<SaladAddIngrediantManager>("Manager");
            m.FruitSaladIngrediants = Fruits.Select((n, i) =>
            {
                // Roots sit at x = -6 with y = 3, 1, -1 and -3, and each child has a collider at
                // local zero, so a press at the root's position hits the draggable child.
                var root = Go(n + "Root"); root.transform.position = new Vector3(-6, 3 - 2 * i, 0);
                var ch = Go(n, root.transform); ch.transform.localPosition = Vector3.zero; Col(ch); ch.AddComponent<SpriteRenderer>(); ch.AddComponent<DragSaladIngrediant>();
                return Pre(root);
            }).ToArray();
            // The oil starts at (6, 0) and pours from DestPos (1, 1); the bowl's 4x4 collider at
            // the origin is the drop target for all ingredients.
            var oil = Go("Oil"); oil.transform.position = new Vector3(6, 0, 0); Col(oil); oil.AddComponent<SpriteRenderer>();
            oil.AddComponent<Animator>().enabled = false;
            var so = oil.AddComponent<SaladOil>(); so.DestPos = new Vector3(1, 1, 0); so.ClipOil = Clip("oil");
            m.Oil = Pre(oil); m.CelebrateParticle = Pre("Celebrate"); m.ClipCelebrate = Clip("celebrate");
        });
        Host.Step(); Host.Step();
        return bowl;
    }

    [Fact]
    public void PutTheIngredientsIntoTheBowl()
    {
        var bowl = BowlScene();
        var ins = new[] { bowl.MangoInSaladBowl, bowl.AppleInSaladBowl, bowl.PineappleInSaladBowl, bowl.StrawberryInSaladBowl };
        // Fruits go in by array order. The oil is expected only after all four land, and each drop
        // removes that fruit's root clone.
        for (int i = 0; i < 4; i++)
        {
            Assert.Null(Find("Oil(Clone)"));
            Hold(new Vector3(-6, 3 - 2 * i, 0), Vector3.zero);
            Assert.Null(Find(Fruits[i] + "Root(Clone)"));
            Assert.True(ins[i].GetComponent<Animator>().enabled);
        }
        Assert.NotNull(Find("Oil(Clone)"));
    }

    [Fact]
    public void DroppedBesideTheBowlGlidesBack()
    {
        var bowl = BowlScene();
        // The drop point y = -4.5 is outside the bowl's box (-2 to 2), so the mango returns within
        // 0.35 s to (-6, 3).
        Hold(new Vector3(-6, 3, 0), new Vector3(-6, -4.5f, 0));
        Host.Run(0.35f);
        Assert.Equal(new Vector3(-6, 3, 0), Find("Mangos").transform.position);
        Assert.False(bowl.MangoInSaladBowl.GetComponent<Animator>().enabled);
        Assert.Null(Find("Oil(Clone)"));
    }

    [Fact]
    public void PourTheDressingAndServe()
    {
        var bowl = BowlScene();
        // "SaladAddIngrediantManager_Next" spawns the oil without placing any fruit.
        Post("SaladAddIngrediantManager_Next");
        Host.Step();
        var oil = Find("Oil(Clone)");
        Hold(new Vector3(6, 0, 0), new Vector3(6, -4, 0));
        Host.Run(0.35f);
        Assert.Equal(new Vector3(6, 0, 0), oil.transform.position);
        Assert.False(oil.GetComponent<Animator>().enabled);
        Hold(new Vector3(6, 0, 0), Vector3.zero);
        Host.Run(0.35f);
        Assert.Equal(new Vector3(1, 1, 0), oil.transform.position);
        Assert.True(oil.GetComponent<Animator>().enabled);
        // The test sends "PlaySound" and "PourFinish" itself. The first turns on the bowl's oil
        // animator and plays "oil", and the second removes the oil and starts the celebration.
        Host.SendMessage(oil, "PlaySound");
        Assert.True(bowl.OilInBowl.GetComponent<Animator>().enabled);
        Assert.Contains("oil", Host.AudioPlays);
        Host.SendMessage(oil, "PourFinish");
        Host.Step();
        Assert.True(oil == null);
        Assert.NotNull(Find("Celebrate(Clone)"));
        Assert.Contains("celebrate", Host.AudioPlays);
        // 1.5 s after the celebration, the game has moved to the "RestaurantSalad" scene.
        Host.Run(1.5f);
        Assert.Equal("RestaurantSalad", Scene);
    }
}
