/*
 * Plays the steak and serving scenes through the test host. Each helper builds a scene graph, sets
 * component fields and steps frames. The facts then simulate taps, holds and pointer moves. They
 * assert on the static GameData2 fields, spawned "(Clone)" objects, sounds, animator triggers and
 * the loaded scene. Because GameData2 is static, each builder or fact sets the fields it depends
 * on before it builds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using StandIn;
using Xunit;

public partial class SaladSteakTests
{
    // Tenderise or season scene: steak(s) at (0,0), "HitMask", "UI_Next" with a hidden Image, three star Images.
    static Image[] HitScene<T>(out Image mask, out Image next, out Sprite[][] stars) where T : MonoBehaviour
    {
        // There are three sprite sets of three, one for each star Image. The tenderise test
        // expects a star to show the last sprite of its set once that star is earned.
        Image m = null, n = null; Image[] st = null; Sprite[][] ss = { Sprs(3), Sprs(3), Sprs(3) };
        // Stage1Score starts at 0 so the score assertions count from a known base.
        GameData2.CurrentOrderID = 2; GameData2.Stage1Score = 0;
        Host.Build(() =>
        {
            Cam(); Sound();
            // The mask starts empty, so each hit's 0.1 rise is measured from zero.
            m = Ui<Image>("HitMask"); m.fillAmount = 0;
            var nx = Add<UI_Next_Steak>("UI_Next"); nx.ClipNext = Clip("next");
            // The Next image starts hidden. It is expected to show from the third hammer hit, or
            // once the seasoning fill reaches 0.3.
            n = Ui<Image>("NextImage", nx.transform); n.enabled = false;
            st = new[] { Ui<Image>("Star1"), Ui<Image>("Star2"), Ui<Image>("Star3") };
            // The fields are set by reflection because T is only constrained to MonoBehaviour.
            // Both component types must declare public fields with these exact names, otherwise
            // GetField returns null and SetValue throws.
            GameObject Steak(string name)
            {
                var g = Go(name); Col(g); g.AddComponent<Animator>();
                var c = g.AddComponent<T>();
                foreach (var (f, v) in new (string, object)[] { ("GoStar1", st[0].gameObject), ("GoStar2", st[1].gameObject), ("GoStar3", st[2].gameObject),
                    ("SpritesStar1", ss[0]), ("SpritesStar2", ss[1]), ("SpritesStar3", ss[2]) })
                    typeof(T).GetField(f).SetValue(c, v);
                return g;
            }
            if (typeof(T) == typeof(SteakRawHit))
            {
                var h = Go("Hammer"); var hm = h.AddComponent<Hammer>();
                hm.ClipHit = Clip("hit"); hm.GoStamp = Pre("Stamp"); hm.GoHitPoint = Go("HitPoint", h.transform);
                // The built hammer is handed over as the steaks' GoHammer, and the tenderise test
                // later finds a "Hammer(Clone)" for each tap.
                var hammer = Pre(h);
                var mc = Add<MeetCreator>("MeetCreator");
                mc.BeefRaw = Steak("BeefRaw"); mc.PorkRaw = Steak("PorkRaw");
                // Both raw steaks share one hammer. With order 2 the pork steak is expected to
                // start inactive.
                mc.BeefRaw.GetComponent<SteakRawHit>().GoHammer = mc.PorkRaw.GetComponent<SteakRawHit>().GoHammer = hammer;
            }
            else
            {
                // The seasoning scene has a single beef steak, with a spark effect and two powder
                // templates.
                var p = Steak("BeefRaw").GetComponent<SteakRawPowder>();
                p.GoParticleHit = Pre("HitSpark"); p.ClipHit = Clip("hit"); p.Powders = new[] { Pre("Pw0"), Pre("Pw1") };
            }
        });
        Host.Step();
        // Out parameters cannot be captured by the Build lambda, so the locals m, n and ss carry
        // the values out after the build.
        mask = m; next = n; stars = ss;
        return st;
    }

    [Fact]
    public void TenderiseTheSteak()
    {
        var st = HitScene<SteakRawHit>(out var mask, out var next, out var ss);
        Assert.False(Find("MeetCreator").GetComponent<MeetCreator>().PorkRaw.activeSelf);
        // Five hammer hits. Each hammer is finished by hand before the next tap spawns a new one.
        for (int i = 1; i <= 5; i++)
        {
            Tap(Vector3.zero);
            var hammer = Find("Hammer(Clone)");
            if (i == 1)
            {
                // The first hit fills the mask to 0.1 and sets Stage1Score to 4. It gives the
                // second star its last sprite, fires the vibration trigger and places the hammer
                // at (0,-5,-2).
                Assert.Equal(0.1f, mask.fillAmount, 4);
                Assert.Equal(4, GameData2.Stage1Score);
                Assert.Same(ss[1][2], st[1].sprite);
                Assert.True(Trig("SteakVibration"));
                Assert.Equal(new Vector3(0, -5, -2), hammer.transform.position);
                // A tap while the hammer is still present is expected to add no progress, so the
                // fill stays at 0.1.
                Tap(Vector3.zero);
                Assert.Equal(0.1f, mask.fillAmount, 4);
            }
            Assert.Equal(i >= 3, next.enabled);
            // The hammer's animation events are sent directly: PlayHitSound, then Destroy. The
            // following Step lets the destroy finish so the next tap can spawn a fresh hammer.
            Host.SendMessage(hammer, "PlayHitSound");
            Host.SendMessage(hammer, "Destroy");
            Host.Step();
        }
        Assert.Contains("hit", Host.AudioPlays);
        // One stamp is left per hit, so five hits give five stamps.
        Assert.Equal(5, Count("Stamp(Clone)"));
        Assert.Equal(5, GameData2.Stage1Score);
        Assert.Same(ss[2][2], st[2].sprite);
        // GoToNextScene hides the Next image and plays its clip. The scene change only happens
        // after the 1.5 s run below.
        Find("UI_Next").GetComponent<UI_Next_Steak>().GoToNextScene("SteakPowder");
        Host.Step();
        Assert.False(next.enabled);
        Assert.Contains("next", Host.AudioPlays);
        Host.Run(1.5f);
        Assert.Equal("SteakPowder", Scene);
    }

    [Fact]
    public void SeasonTheSteak()
    {
        HitScene<SteakRawPowder>(out var mask, out var next, out _);
        // The second tap comes immediately after the first and is expected to be ignored, so two
        // taps still give only 0.1 fill.
        Tap(Vector3.zero);
        Tap(Vector3.zero);
        Assert.Equal(0.1f, mask.fillAmount, 4);
        Assert.Equal(Vector3.zero, Find("HitSpark(Clone)").transform.position);
        // The powder is spawned with a delay: there is none right after the hit, and one piece
        // after 0.1 s.
        Assert.Equal(0, Count("Pw0(Clone)") + Count("Pw1(Clone)"));
        Host.Run(0.1f);
        Assert.Equal(1, Count("Pw0(Clone)") + Count("Pw1(Clone)"));
        // Taps spaced 0.15 s apart are each counted, so three accepted hits give 0.3 fill, show
        // Next and set Stage1Score to 4.
        for (int i = 0; i < 2; i++) { Tap(Vector3.zero); Host.Run(0.15f); }
        Assert.Equal(0.3f, mask.fillAmount, 4);
        Assert.True(next.enabled);
        Assert.Equal(4, GameData2.Stage1Score);
        Find("UI_Next").GetComponent<UI_Next_Steak>().GoToNextScene("SteakFry");
        Host.Run(1.5f);
        Assert.Equal("SteakFry", Scene);
    }

    // Fry scene: "Pan", "MeatFryInPan", DeepfryStageManager with the plate, the cooker button, the tongs and the serving plate.
    static MeatBeforeFryInPan FryScene(out Sprite[] meat, out Sprite[] stars3)
    {
        // Order 2 is the one for which only the beef piece is expected on the plate.
        GameData2.CurrentOrderID = 2;
        // Sprites sp[0] to sp[3] are the pan's before and after sprites for beef and pork. The
        // tongs use sp[2] for pork and sp[4] for beef. The third star's set is returned so the fry
        // test can check its second sprite.
        MeatBeforeFryInPan pan = null; Sprite[] sp = Sprs(6), s3 = Sprs(2);
        Host.Build(() =>
        {
            Cam(); Sound();
            Col(Go("Pan"), 3, 3);
            var mf = Go("MeatFryInPan"); Col(mf, 2, 2);
            pan = mf.AddComponent<MeatBeforeFryInPan>();
            pan.SRBefore = Sr("Before", mf.transform, false); pan.SRAfter = Sr("After", mf.transform, false);
            pan.SpriteBeefBefore = sp[0]; pan.SpriteBeefAfter = sp[1]; pan.SpritePorkBefore = sp[2]; pan.SpritePorkAfter = sp[3];
            pan.ParticleBubble = Go("Bubbles", mf.transform).AddComponent<ParticleSystem>();
            pan.ClipFry = Clip("fry", 30);
            pan.ImagePercentage = Ui<Image>("Percent"); pan.ImageStar1 = Ui<Image>("S1"); pan.ImageStar2 = Ui<Image>("S2"); pan.ImageStar3 = Ui<Image>("S3");
            pan.SpritesStar1 = Sprs(2); pan.SpritesStar2 = Sprs(2); pan.SpritesStar3 = s3;
            // The plate sits at (-5,0,0), where the drags in PutTheMeatInThePan start.
            var plate = Go("Plate"); plate.transform.position = new Vector3(-5, 0, 0);
            var pd = plate.AddComponent<PlateDeepFryMeat>();
            GameObject Meat(string n) { var g = Go(n, plate.transform); g.transform.localPosition = Vector3.zero; Col(g); g.AddComponent<SpriteRenderer>(); g.AddComponent<MeatBeforeFry>(); return g; }
            pd.BeefBeforeFry = Meat("BeefBeforeFry"); pd.PorkBeforeFry = Meat("PorkBeforeFry");
            // The cooker button at (5,-3,0) is the spot the fry tests tap.
            var btn = Go("ButtonForCooker"); btn.transform.position = new Vector3(5, -3, 0); Col(btn);
            var bc = btn.AddComponent<ButtonForCooker>(); bc.ClipButton = Clip("button"); bc.SRHand = Sr("Hand", btn.transform);
            var tongs = Go("MeatClip"); tongs.transform.position = new Vector3(5, 3, 0); Col(tongs);
            var mc = tongs.AddComponent<MeatClip>(); mc.ClipClip = Clip("clip"); mc.ClipPutOnPlate = Clip("put");
            mc.SRMeat = Sr("TongsMeat", tongs.transform, false);
            var mic = mc.SRMeat.gameObject.AddComponent<MeatInClip>(); mic.SpritePork = sp[2]; mic.SpriteBeef = sp[4];
            var after = Go("MeatAfterPlate"); after.transform.position = new Vector3(-5, 3, 0); Col(after, 2, 2);
            var ma = after.AddComponent<MeetAfterPlate>(); ma.SRMeat = Sr("PlateMeat", after.transform, false);
            ma.ClipStar = Clip("star"); ma.CelebrateParticle = Pre("Celebrate");
            var m = Add<DeepfryStageManager>("DeepfryStageManager");
            // The manager holds three groups of templates. The tests expect only the plate at the
            // start, the cooker button once the meat is in the pan, and the tongs and serving
            // plate after frying.
            m.Step1Objects = new[] { Pre(plate) }; m.Step2Objects = new[] { Pre(btn) }; m.Step3Objects = new[] { Pre(tongs), Pre(after) };
        });
        Host.Step(); Host.Step();
        meat = sp; stars3 = s3;
        return pan;
    }

    [Fact]
    public void PutTheMeatInThePan()
    {
        var pan = FryScene(out var sp, out _);
        Assert.True(Find("BeefBeforeFry") != null && Find("PorkBeforeFry") == null);
        // A drop away from the pan: after 0.35 s the beef is back at the plate and the cooker
        // button has not appeared.
        Hold(new Vector3(-5, 0, 0), new Vector3(-5, 4, 0));
        Host.Run(0.35f);
        Assert.Equal(new Vector3(-5, 0, 0), Find("BeefBeforeFry").transform.position);
        Assert.Null(Find("ButtonForCooker"));
        Assert.False(pan.SRBefore.enabled);
        // A drop on the pan enables both pan renderers with the beef sprites, removes the plate
        // and spawns the cooker button.
        Hold(new Vector3(-5, 0, 0), Vector3.zero);
        Assert.True(pan.SRBefore.enabled && pan.SRAfter.enabled);
        Assert.Same(sp[0], pan.SRBefore.sprite); Assert.Same(sp[1], pan.SRAfter.sprite);
        Assert.Null(Find("Plate"));
        Assert.NotNull(Find("ButtonForCooker"));
    }

    /// <summary>
    /// Reaches the cooker step without dragging by posting the pan-show and next-step notifications
    /// directly, then stepping two frames.
    /// </summary>
    static void ToCooker() { Post("MeatBeforeFryInPan_Show"); Post("DeepfryStageManager_Next"); Host.Step(); Host.Step(); }

    [Fact]
    public void FryForTheRightTime()
    {
        var pan = FryScene(out _, out var s3);
        var sound = SoundManager.instance;
        ToCooker();
        // After 1.6 s the hand hint is still hidden and no bubbles play before the first press.
        Host.Run(1.6f);
        var hand = Find("Hand").GetComponent<SpriteRenderer>();
        Assert.False(hand.enabled);
        Assert.False(pan.ParticleBubble.isPlaying);
        // The first press starts frying: the bubbles play and the long effect source plays the
        // "fry" clip.
        Tap(new Vector3(5, -3, 0));
        Assert.True(pan.ParticleBubble.isPlaying);
        Assert.Equal("fry", sound.efxSourceLong.clip.name);
        Assert.True(sound.efxSourceLong.isPlaying);
        // After about 5 s the fill lies between 0.61 and 0.64, the third star shows its second
        // sprite and the hand hint returns.
        Host.Run(4.97f);
        Assert.InRange(pan.ImagePercentage.fillAmount, 0.61f, 0.64f);
        Assert.Same(s3[1], pan.ImageStar3.sprite);
        Assert.True(hand.enabled);
        // The second press, once the hand shows, stops the bubbles and the sound and moves
        // SRBefore to sorting order 10. It also swaps the cooker button for the tongs and the
        // serving plate.
        Tap(new Vector3(5, -3, 0));
        Assert.False(pan.ParticleBubble.isPlaying);
        Assert.False(sound.efxSourceLong.isPlaying);
        Assert.Equal(10, pan.SRBefore.sortingOrder);
        Assert.NotNull(Find("MeatClip")); Assert.NotNull(Find("MeatAfterPlate"));
        Assert.Null(Find("ButtonForCooker"));
    }

    [Fact]
    public void EarlyPressDoesNotStopTheFry()
    {
        var pan = FryScene(out _, out _);
        ToCooker();
        // The first press starts frying, and a second press at 2 s is expected to be ignored. The
        // fill keeps rising and the scene stays at the cooker step.
        Tap(new Vector3(5, -3, 0));
        Host.Run(2f);
        Tap(new Vector3(5, -3, 0));
        float fill = pan.ImagePercentage.fillAmount;
        Host.Run(0.5f);
        Assert.True(pan.ImagePercentage.fillAmount > fill);
        Assert.Null(Find("MeatClip"));
        Assert.NotNull(Find("ButtonForCooker"));
    }

    [Fact]
    public void MoveTheFriedMeatToThePlate()
    {
        FryScene(out var sp, out _);
        // Two next-step notifications skip straight to the tongs step.
        Post("DeepfryStageManager_Next"); Host.Step();
        Post("DeepfryStageManager_Next"); Host.Step(); Host.Step();
        var tongsMeat = Find("TongsMeat").GetComponent<SpriteRenderer>();
        var plateMeat = Find("PlateMeat").GetComponent<SpriteRenderer>();
        // The drag is kept going, and the pointer is released only by the PointerUp below. The
        // plate meat stays hidden until the tongs have picked up the meat.
        Hold(new Vector3(5, 3, 0), new Vector3(-5, 3, 0), 2, false);
        Assert.False(plateMeat.enabled);
        Assert.NotNull(Find("MeatClip"));
        // Moving over the pan picks up the meat. The tongs show the beef sprite sp[4], the pan
        // object is removed and "clip" plays.
        Host.PointerMove(Vector3.zero); Host.Step(); Host.Step(); Host.Step();
        Assert.True(tongsMeat.enabled);
        Assert.Same(sp[4], tongsMeat.sprite);
        Assert.Null(Find("MeatFryInPan"));
        Assert.Contains("clip", Host.AudioPlays);
        // Moving over the serving plate shows the plate meat, removes the tongs and plays "put".
        // The celebration and the scene change follow the release.
        Host.PointerMove(new Vector3(-5, 3, 0)); Host.Step(); Host.Step(); Host.Step();
        Assert.True(plateMeat.enabled);
        Assert.Null(Find("MeatClip"));
        Assert.Contains("put", Host.AudioPlays);
        Host.PointerUp();
        Host.Run(0.5f);
        Assert.NotNull(Find("Celebrate(Clone)"));
        Assert.Contains("star", Host.AudioPlays);
        Host.Run(2f);
        Assert.Equal("SteakDecoration", Scene);
    }

    [Fact]
    public void DecorateTheSteak()
    {
        // Step1Choice and Step2Choice start at 5, a value the failed drop is checked to leave
        // unchanged.
        GameData2.CurrentOrderID = 2; GameData2.Step1Choice = 5; GameData2.Step2Choice = 5;
        var beef = Spr(); var gold = Spr(); var silver = Spr();
        UI_Stars stars = null; Canvas cv = null; Animator board = null; SpriteRenderer steak = null;
        Host.Build(() =>
        {
            Cam(); Sound();
            steak = Go("Steak").AddComponent<SpriteRenderer>();
            var sd = steak.gameObject.AddComponent<SteakDecorationSprite>(); sd.SpriteBeef = beef; sd.SpritePork = Spr();
            board = Go("Board").AddComponent<Animator>();
            var db = board.gameObject.AddComponent<DecorationBoard>(); db.SparkParticle = Pre("Spark"); db.ClipSpark = Clip("spark");
            // Both drop targets start hidden. Target2 sits at (1,0,0), where the step-2 option is
            // dropped.
            var t1 = Sr("Target1", null, false); var t2 = Sr("Target2", null, false); t2.transform.position = new Vector3(1, 0, 0);
            stars = Add<UI_Stars>("Stars");
            // The star canvas starts hidden and is expected to show only while an option is
            // dragged.
            cv = Ui<Canvas>("StarCanvas", stars.transform); cv.enabled = false;
            stars.Stars = Enumerable.Range(0, 5).Select(i => Ui<Image>("Star" + i, cv.transform)).ToArray();
            stars.GoldSprite = gold; stars.SilverSprite = silver;
            void Option(string n, Vector3 p, int step, int choice, GameObject target)
            {
                var g = Tagged(n, p); g.AddComponent<SpriteRenderer>(); Col(g);
                var d = g.AddComponent<DragIngrediant>();
                d.OriginalPosition = p; d.TargetPoint = target; d.BurgerDecorating = steak.gameObject; d.StepType = step; d.Choise = choice;
                d.DragingSprite = Spr(); d.ClipDou = Clip("dou");
            }
            Option("Deco1A", new Vector3(-3, 2, 0), 1, 0, t1.gameObject);
            Option("Deco1B", new Vector3(-3, -2, 0), 1, 1, t1.gameObject);
            Option("Deco2A", new Vector3(3, 2, 0), 2, 1, t2.gameObject);
        });
        Host.Step();
        Assert.Same(beef, steak.sprite);
        // A drop away from the target: back home, stars hidden, nothing chosen.
        Hold(new Vector3(-3, -2, 0), new Vector3(-0.25f, 0, 0), 1, false);
        // While Deco1B is dragged, the canvas shows three gold and two silver stars and the step-1
        // target is shown.
        Assert.True(cv.enabled);
        Assert.Equal(new[] { gold, gold, gold, silver, silver }, stars.Stars.Select(s => s.sprite));
        Assert.True(Find("Target1").GetComponent<SpriteRenderer>().enabled);
        // Releasing at (-1,-1) is too far from the steak.
        Host.PointerMove(new Vector3(-1, -1, 0)); Host.Step(); Host.PointerUp(); Host.Step(); Host.Step();
        Assert.Equal(new Vector3(-3, -2, 0), Find("Deco1B").transform.position);
        Assert.False(cv.enabled);
        Assert.Equal(5, GameData2.Step1Choice);
        Assert.Empty(Host.Triggers);
        // Dropping Deco1A on the steak records choice 0, parents the option to the steak, fires
        // BoardStep2 and plays "dou".
        Hold(new Vector3(-3, 2, 0), Vector3.zero);
        Assert.Equal(0, GameData2.Step1Choice);
        Assert.Same(steak.transform, Find("Deco1A").transform.parent);
        Assert.True(Trig("BoardStep2"));
        Assert.Contains("dou", Host.AudioPlays);
        // Step 1 is already done, so another step-1 option goes back home and the choice stays 0.
        Hold(new Vector3(-3, -2, 0), Vector3.zero);
        Assert.Equal(new Vector3(-3, -2, 0), Find("Deco1B").transform.position);
        Assert.Equal(0, GameData2.Step1Choice);
        // The step-2 option dropped on Target2 records 1 and fires BoardExit. A spark follows
        // after 0.8 s and the next scene after another 2.5 s.
        Hold(new Vector3(3, 2, 0), new Vector3(1, 0, 0));
        Assert.Equal(1, GameData2.Step2Choice);
        Assert.True(Trig("BoardExit"));
        Host.Run(0.8f);
        Assert.NotNull(Find("Spark(Clone)"));
        Host.Run(2.5f);
        Assert.Equal("RestaurantDeepfry", Scene);
    }

    static GameObject BottleScene(float x)
    {
        // Step4Choice starts at 0 so the finished squeeze can be seen setting it to 2.
        GameData2.RestaurantIndex = 4; GameData2.Step4Choice = 0;
        Host.Build(() =>
        {
            Cam(); Sound();
            // The spot template keeps the "SausePointPoint" name, so its clones are counted by
            // name and tag in Spots.
            Pre(Sr("SausePointPoint").gameObject, "SausePointPoint");
            var target = Go("Target"); target.transform.position = new Vector3(2, 0, 0);
            var b = Go("MustardBottle"); b.transform.position = new Vector3(x, 1, 0);
            b.AddComponent<SpriteRenderer>(); Col(b);
            var sb = b.AddComponent<SauseBottle>();
            sb.MustardFinish = Sr("MustardFinish", null, false).gameObject; sb.DraggingBottleSprite = Spr(); sb.TargetPoint = target;
            // The nozzle is 1 unit below the bottle. A bottle at (x,1) puts it at (x,0), level
            // with the target at (2,0).
            sb.SauseBottlePoint = Go("Nozzle", b.transform); sb.SauseBottlePoint.transform.localPosition = new Vector3(0, -1, 0);
            // With MaxSpots 3 the test expects three spots, then one more move to finish the
            // bottle.
            sb.MaxSpots = 3; sb.NextMethod = "DecorationBoard_UpdateStep"; sb.ClipSauseBottle = Clip("squeeze");
            sb.ParticleDestroy = Pre("Poof"); sb.ClipOk = Clip("ok");
            Go("Board").AddComponent<Animator>(); Find("Board").AddComponent<DecorationBoard>();
        });
        // The bottle is grabbed only after 2.1 s of run time, at its own position.
        Host.Run(2.1f);
        Host.PointerDown(new Vector3(x, 1, 0)); Host.Step();
        return Find("MustardBottle");
    }
    static int Spots() => Host.SceneObjects.Count(o => o.name == "SausePointPoint(Clone)" && o.tag == "Particles");

    [Fact]
    public void SqueezeTheSauceBottle()
    {
        BottleScene(2);
        float px = 2;
        // The pointer creeps right by 0.005 per frame, for at most 200 moves (1 unit), until three
        // spots exist.
        for (int i = 0; i < 200 && Spots() < 3; i++) { px += 0.005f; Host.PointerMove(new Vector3(px, 1, 0)); Host.Step(); }
        Assert.Equal(3, Spots());
        Assert.Contains("squeeze", Host.AudioPlays);
        Assert.False(Find("MustardFinish").GetComponent<SpriteRenderer>().enabled);
        // One more move after the third spot is expected to clear the spots and show
        // MustardFinish. It sets Step4Choice to 2, spawns the poof, plays "ok", fires BoardStep2
        // and removes the bottle.
        px += 0.005f; Host.PointerMove(new Vector3(px, 1, 0)); Host.Step();
        Assert.Equal(0, Spots());
        Assert.True(Find("MustardFinish").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(2, GameData2.Step4Choice);
        Assert.NotNull(Find("Poof(Clone)"));
        Assert.Contains("ok", Host.AudioPlays);
        Assert.True(Trig("BoardStep2"));
        Assert.Null(Find("MustardBottle"));
    }

    [Fact]
    public void NozzleFarFromTheTargetMakesNoSpot()
    {
        // With x = 0 the nozzle starts 2 units from the target. The last move reaches 0.445, so
        // the bottle passes 0.3 but stays far away and makes no spot.
        var b = BottleScene(0);
        for (int i = 0; i < 90; i++) { Host.PointerMove(new Vector3(0.005f * i, 1, 0)); Host.Step(); }
        Assert.True(b.transform.position.x > 0.3f);
        Assert.Equal(0, Count("SausePointPoint(Clone)"));
        Assert.Equal(0, GameData2.Step4Choice);
    }

    // Restaurant with a customer at (3,0) whose mouth is a trigger, and pieces at x -4.
    static Animator Restaurant(int index, int pieces)
    {
        Animator face = null;
        Host.Build(() =>
        {
            Cam(); Sound();
            Add<SetRestaurantIndex>("Index").RestaurantIndex = index;
            // The customer carries the "Charactor" tag and stands at (3,0), where Feed drops the
            // pieces.
            var c = Go("Customer"); c.tag = "Charactor"; c.transform.position = new Vector3(3, 0, 0);
            face = c.AddComponent<Animator>();
            var ce = c.AddComponent<charactorEat>();
            ce.clipEat = Clip("eat"); ce.ClipsTasteGood = new[] { Clip("yum") }; ce.ClipsTasteBad = new[] { Clip("yuck") };
            ce.goGood = Pre("Good"); ce.goBad = Pre("Bad");
            // The mouth is a trigger collider at the customer's centre.
            var mouth = Go("Mouth", c.transform); mouth.transform.localPosition = Vector3.zero; Col(mouth, 1, 1, true); mouth.AddComponent<StaticObject>();
            for (int i = 1; i <= pieces; i++)
            {
                // The pieces stack downward: piece 1 at (-4,2), piece 2 at (-4,0), piece 3 at
                // (-4,-2).
                var p = Tagged("Piece" + i, new Vector3(-4, 4 - 2 * i, 0)); Col(p);
                p.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic; p.AddComponent<MovingObject3>();
            }
            var jr = Add<JuiceRestaurantManager>("Restaurant"); jr.ParticleFlame = Pre("Flame"); jr.clipCelerate = Clip("cheer");
        });
        Host.Step();
        return face;
    }
    /// <summary>
    /// Drags piece i from its spot to the mouth at (3,0).
    /// </summary>
    static void Feed(int i) => Hold(new Vector3(-4, 4 - 2 * i, 0), new Vector3(3, 0, 0), 3);
    /// <summary>
    /// Expects a verdict 0.6 s after the last bite. A Score from 8 to 14 gives tasteGood at 9 or
    /// above and tasteBad at 8. After the afterExpression event a flame is expected.
    /// </summary>
    static void Judged(Animator face)
    {
        Host.Run(0.6f);
        Assert.InRange(GameData2.Score, 8, 14);
        Assert.True(Trig(GameData2.Score >= 9 ? "tasteGood" : "tasteBad"));
        Host.SendMessage(face.gameObject, "afterExpression");
        Assert.NotNull(Find("Flame(Clone)"));
    }

    [Fact]
    public void TheCustomerEatsTheSteak()
    {
        // With choices 1 and 0, D1 is expected to get deco[1] (Decoration1Sprites[1]) and D2
        // deco[2] (Decoration2Sprites[0]).
        GameData2.Step1Choice = 1; GameData2.Step2Choice = 0; GameData2.Score = 0;
        var deco = Sprs(4);
        Host.Build(() =>
        {
            var s = Add<DecorationReadyToServe>("Steak");
            s.Decoration1 = Sr("D1").gameObject; s.Decoration2 = Sr("D2").gameObject;
            s.Decoration1Sprites = new[] { deco[0], deco[1] }; s.Decoration2Sprites = new[] { deco[2], deco[3] };
        });
        var face = Restaurant(4, 3);
        Assert.Same(deco[1], Find("D1").GetComponent<SpriteRenderer>().sprite);
        Assert.Same(deco[2], Find("D2").GetComponent<SpriteRenderer>().sprite);
        for (int i = 1; i <= 3; i++)
        {
            Feed(i);
            Assert.Null(Find("Piece" + i));
            // The "eat" trigger fires once per piece fed, so its count equals i.
            Assert.Equal(i, Host.Triggers.Count(t => t.Trigger == "eat"));
            if (i < 3)
            {
                // While the customer eats, the remaining pieces are disabled until the afterEat
                // event re-enables them.
                Assert.False(Find("Piece3").GetComponent<MovingObject3>().enabled);
                Host.SendMessage(face.gameObject, "afterEat");
                Assert.True(Find("Piece3").GetComponent<MovingObject3>().enabled);
                // No taste verdict is given until the last piece is eaten.
                Assert.False(Trig("tasteGood") || Trig("tasteBad"));
            }
        }
        Assert.True(Trig("openMouth"));
        Assert.Contains("eat", Host.AudioPlays);
        Host.SendMessage(face.gameObject, "afterEat");
        Judged(face);
    }

    [Fact]
    public void TheCustomerEatsTheSalad()
    {
        var face = Restaurant(3, 2);
        // A drop at (0,-3) misses the mouth. The piece returns home, the face resets with
        // normalFace and no eat trigger fires.
        Hold(new Vector3(-4, 2, 0), new Vector3(0, -3, 0));
        Assert.Equal(new Vector3(-4, 2, 0), Find("Piece1").transform.position);
        Assert.True(Trig("normalFace"));
        Assert.False(Trig("eat"));
        Feed(1);
        Assert.Null(Find("Piece1"));
        Assert.True(Trig("eat"));
        Host.SendMessage(face.gameObject, "afterEat");
        Judged(face);
    }
}
