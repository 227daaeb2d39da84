/*
 * Drives the juice and ice-cream restaurant gameplay through a simulated host and checks what each
 * step leaves behind. A test sets the GameData2 values it depends on, builds objects inside
 * Host.Build (or a registered scene), advances time with Host.Step and Host.Run, and scripts
 * pointer gestures. It then asserts on positions, scores, scene names, the animator triggers
 * recorded in Host.Triggers, and the notifications a NotificationSpy collects. Shared builders
 * (PickScene, Kitchen, SliceScene, BlendSet, DecorateJuice, MachineScene) set up each stage. The
 * gesture helpers Hold, Press, Pick, Swipe and HoldButton emit pointer events one frame at a time,
 * so the game's per-frame code sees the down, move and up phases separately.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using StandIn;
using Xunit;

/// <summary>
/// Records the stage-flow notifications in arrival order so tests can compare the exact sequence,
/// such as heart followed by next.
/// </summary>
public class NotificationSpy : MonoBehaviour
{
    /// <summary>
    /// Tests compare this whole list with an expected array, so one unexpected or repeated
    /// notification fails the assertion.
    /// </summary>
    public List<string> Got = new List<string>();
    /// <summary>
    /// Registers for all eight names in Awake, before other scripts' Start runs, so a notification
    /// posted on the first frame is still recorded.
    /// </summary>
    void Awake() { foreach (var n in new[] { "SM_LoadNextStage", "SM_LoadCurrentStage", "SM_GoToDrink", "UI_Heart_UpdateHeart", "JuiceRestaurantManager_Reward", "UI_GoDown", "UI_GoDownDown", "charactorDrink_AfterDrink" }) NotificationCenter.DefaultCenter().AddObserver(this, n); }
    /// <summary>
    /// Each handler has exactly the name of the notification it records and appends a short tag:
    /// next, again, drink, heart, reward, down, downdown and after.
    /// </summary>
    void SM_LoadNextStage() => Got.Add("next");
    void SM_LoadCurrentStage() => Got.Add("again");
    void SM_GoToDrink() => Got.Add("drink");
    void UI_Heart_UpdateHeart() => Got.Add("heart");
    void JuiceRestaurantManager_Reward() => Got.Add("reward");
    void UI_GoDown() => Got.Add("down");
    void UI_GoDownDown() => Got.Add("downdown");
    void charactorDrink_AfterDrink() => Got.Add("after");
}

/// <summary>
/// Every test runs on the GameTest host; scene building, time, input and scene loading all go
/// through the static Host.
/// </summary>
public class JuiceIceCreamTests : GameTest
{
    /// <summary>
    /// Searches the full trigger history rather than the current frame. A trigger counts if it was
    /// set at any time since the scene was built, which lets tests check that it is absent before a
    /// deadline and present after it.
    /// </summary>
    static bool Fired(Animator a, string t) => Host.Triggers.Any(x => x.Animator == a && x.Trigger == t);
    /// <summary>
    /// Creates an object with the given component types and registers it through Host.MakePrefab,
    /// optionally under a load path. Instances that game code makes from it are counted by tests
    /// under the name plus "(Clone)".
    /// </summary>
    static GameObject Pre(string name, string path = null, params System.Type[] comps)
    {
        var go = new GameObject(name, comps);
        return Host.MakePrefab(go, path);
    }
    /// <summary>
    /// Must be called inside a Host.Build block so the spy's Awake registers it before the scene
    /// posts anything.
    /// </summary>
    static NotificationSpy Spy() => Add<NotificationSpy>("Spy");

    /// <summary>
    /// Home screen with the juice shop box at x 2 and two tagged walkers at x -4 and -9. A single
    /// Step after the build lets the components start before a test taps.
    /// </summary>
    static welcomToOurShop HomeScene(int restaurant)
    {
        welcomToOurShop shop = null;
        Host.Build(() =>
        {
            Cam();
            var ui = Add<UI_Avoider>("UI");
            Add<EventSystem>("EventSystem", ui.transform);
            var cv = Ui<Canvas>("Canvas", ui.transform);
            cv.gameObject.AddComponent<GraphicRaycaster>();
            var img = Ui<Image>("Far", cv.transform);
            img.rectTransform.anchoredPosition = new Vector2(100, 100);
            img.rectTransform.sizeDelta = new Vector2(50, 50);
            shop = Box<welcomToOurShop>("ShopJuice", new Vector3(2, 0, 0), 2);
            shop.nextSceneName = "ShopMenu"; shop.RestaurantIndex = restaurant; shop.ui = ui.gameObject;
            // Tuples of name, x position and charactorIndex. W1 at -4 stands closer to the shop at
            // x 2 than W2 at -9, which is what the nearest-walker test relies on.
            foreach (var (n, x, i) in new[] { ("W1", -4f, 3), ("W2", -9f, 5) })
            {
                var w = Add<walkingCharactor>(n, new Vector3(x, 0, 0));
                w.charactorIndex = i; w.tag = "Player";
                // A kinematic body lets the walker be moved by script without gravity pulling it
                // down.
                w.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            }
        });
        Host.Step();
        return shop;
    }

    [Fact]
    public void TapShopNearestWalkerWalksIn()
    {
        HomeScene(0);
        var w2 = Find("W2").transform;
        // Taps the centre of the shop box placed at (2, 0, 0).
        Tap(new Vector3(2, 0, 0));
        Host.Run(0.5f);
        // After 0.5 s only the nearer walker has moved right from -4; W2 must still be exactly at
        // -9.
        Assert.True(Find("W1").transform.position.x > -4);
        Assert.Equal(-9f, w2.position.x);
        // By 1.1 s the shop has loaded its nextSceneName and stored the chosen walker's
        // charactorIndex of 3.
        Host.Run(0.6f);
        Assert.Equal("ShopMenu", Scene);
        Assert.Equal(3, GameData2.CurrentCharactorIndex);
    }

    [Fact]
    public void LockedIceCreamShopIgnoresTap()
    {
        // Restaurant index 1 is expected to ignore the tap: after 1.5 s there is no scene change
        // and W1 has not moved from -4.
        HomeScene(1);
        Tap(new Vector3(2, 0, 0));
        Host.Run(1.5f);
        Assert.NotEqual("ShopMenu", Scene);
        Assert.Equal(-4f, Find("W1").transform.position.x);
    }

    [Fact]
    public void CustomerWalksToTableMenuOpens()
    {
        Canvas cv = null;
        Host.Build(() =>
        {
            Sound();
            var cr = Add<CharactorRandomCreator>("Creator", new Vector3(0, -1, 0));
            // Only the second walking prefab carries CharactorWalkToTable, and the test expects
            // index 1 to be chosen and spawned exactly once.
            cr.CharactorsWalking = new[] { Pre("w0"), Pre("w1", null, typeof(CharactorWalkToTable)) };
            // The sitting prefab at the same index 1 is the one expected to replace the walker at
            // the table.
            cr.CharactorSitting = new[] { Pre("s0"), Pre("s1") };
            var m = Add<UI_Menu>("Menu");
            // The menu canvas starts disabled so the test can see when it gets switched on.
            cv = Ui<Canvas>("Cv", m.transform); cv.enabled = false;
            m.ImageSalad = Ui<Image>("IS").gameObject; m.ImageSaladLock = Ui<Image>("ISL").gameObject;
            m.ImageDeepfry = Ui<Image>("ID").gameObject; m.ImageDeepfryLock = Ui<Image>("IDL").gameObject;
        });
        Host.Step();
        Assert.Equal(1, GameData2.CurrentCharactorIndex);
        Assert.Equal(1, Count("w1(Clone)"));
        // After 3.4 s the walker clone is gone and one s1 clone sits at the creator position with
        // z set to -1, so (0, -1, 0) becomes (0, -1, -1).
        Host.Run(3.4f);
        Assert.Equal(0, Count("w1(Clone)"));
        var sits = Host.SceneObjects.Where(o => o.name == "s1(Clone)").ToArray();
        Assert.Single(sits);
        Assert.Equal(new Vector3(0, -1, -1), sits[0].transform.position);
        // The menu stays hidden on arrival and opens within the next 0.85 s, with still only one
        // sitter in the scene.
        Assert.False(cv.enabled);
        Host.Run(0.85f);
        Assert.True(cv.enabled);
        Assert.Single(Host.SceneObjects, o => o.name == "s1(Clone)");
    }

    /// <summary>
    /// Presses at from, then moves in six equal steps (i/6 from 1/6 up to 1), stepping a frame
    /// after each, so the drag ends exactly on to. It then waits hold seconds before releasing. For
    /// example, from (0, 0) to (6, -2) the first move lands at (1, -0.33).
    /// </summary>
    static void Hold(Vector3 from, Vector3 to, float hold = 0.1f)
    {
        Host.PointerDown(from); Host.Step();
        for (int i = 1; i <= 6; i++) { Host.PointerMove(Vector3.Lerp(from, to, i / 6f)); Host.Step(); }
        Host.Run(hold); Host.PointerUp(); Host.Step();
    }

    // The dropped fruit falls through the cart (no floor here) and its exit posts Cart_Exit; let that pass.
    static void Drop(Transform t) { Hold(t.position, CartAt); Host.Run(1f); }

    /// <summary>
    /// Shared by the cart, its DropPos child and every drag target in the pick tests.
    /// </summary>
    static readonly Vector3 CartAt = new Vector3(6, -2, 0);

    // groups: (order id, fruit names, fruit type); fruits in a row per group from x -6, groups from y 3 down.
    // iceCream null: IceCreamFruitOnRack items, no manager.
    static (Cart cart, Animator anim, Transform[] fruits) PickScene(bool? iceCream, params (int id, string[] names, int type)[] groups)
    {
        Cart cart = null; var fruits = new List<Transform>();
        Host.Build(() =>
        {
            Cam(); Sound();
            cart = Box<Cart>("Cart", CartAt, 3); cart.NextScene = "JuiceKitchen";
            // A trigger collider on a kinematic body reports overlapping fruit without pushing
            // them away.
            cart.GetComponent<BoxCollider2D>().isTrigger = true;
            cart.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            cart.gameObject.AddComponent<Animator>();
            // DropPos is a child placed at the cart's own position.
            Go("DropPos", cart.transform).transform.position = CartAt;
            var pf = Pre("PF");
            // The ice-cream manager is given restaurant index 2 and the juice manager index 1.
            // With iceCream null, neither is created.
            if (iceCream == true) { var m = Add<IceCreamPickupManager>("PM"); m.RestaurantIndex = 2; m.Cart = cart.gameObject; m.ParticleFinish = pf; }
            else if (iceCream == false) { var m = Add<PickupManager>("PM"); m.RestaurantIndex = 1; m.Cart = cart.gameObject; m.ParticleFinish = pf; }
            // PlayedColor gray is the tint the juice test expects on fruit whose flavour has
            // already been played.
            var rack = Add<Rack>("Rack"); rack.Cart = cart.gameObject; rack.PlayedColor = Color.gray;
            var gos = new List<GameObject>();
            float y = 3;
            foreach (var (id, names, type) in groups)
            {
                var g = Go("Order" + id); gos.Add(g); float x = -6;
                foreach (var n in names)
                {
                    var f = Go(n, g.transform); f.tag = "Ingrediant"; f.transform.position = new Vector3(x, y, 0); x += 2;
                    // Renderers start hidden, so a test can check that the rack reveals every
                    // fruit.
                    f.AddComponent<SpriteRenderer>().enabled = false;
                    // Trigger colliders on kinematic bodies let a dragged fruit overlap the cart
                    // trigger without a physical collision.
                    f.AddComponent<PolygonCollider2D>().isTrigger = true;
                    f.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                    // Rack items for the ice-cream variant carry only an order id and the cart,
                    // with no fruit type.
                    if (iceCream == null) { var ir = f.AddComponent<IceCreamFruitOnRack>(); ir.OrederID = id; ir.Cart = cart.gameObject; }
                    else { var fr = f.AddComponent<FruiteOnRack>(); fr.OrederID = id; fr.FruitType = type; fr.Cart = cart.gameObject; }
                    fruits.Add(f.transform);
                }
                y -= 2;
            }
            // One group object per order id, in the order the groups were passed.
            rack.Gos = gos.ToArray();
        });
        return (cart, cart.GetComponent<Animator>(), fruits.ToArray());
    }

    [Fact]
    public void PickAllFruitsIntoCart()
    {
        GameData2.RestaurantIndex = 1;
        // With flavour 2 marked as played, the type-2 apples are expected to be tinted gray and
        // the type-1 berry to stay white.
        GameData2.SetJuiceFlavor2Played("y");
        var (cart, anim, f) = PickScene(false, (1, new[] { "AppleOnRack1", "AppleOnRack2" }, 2), (7, new[] { "BerryOnRack1" }, 1));
        // After 0.65 s every fruit must be visible and the cart must have fired CartIn.
        Host.Run(0.65f);
        Assert.All(f, t => Assert.True(t.GetComponent<SpriteRenderer>().enabled));
        Assert.Equal(Color.gray, f[0].GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.white, f[2].GetComponent<SpriteRenderer>().color);
        Assert.True(Fired(anim, "CartIn"));
        // Dropping the first apple parents it to the cart, makes its body dynamic and sets the
        // current order to that apple's id, 1.
        Drop(f[0]);
        Assert.Same(cart.transform, f[0].parent);
        Assert.Equal(RigidbodyType2D.Dynamic, f[0].GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(1, GameData2.CurrentOrderID);
        // The berry belongs to order 7 while order 1 is still open, so dragging it onto the cart
        // must leave it where it was.
        var berry = f[2].position;
        Hold(berry, CartAt);
        Assert.Equal(berry, f[2].position);
        // The second apple completes order 1, which spawns exactly one finish particle.
        Hold(f[1].position, CartAt);
        Assert.Equal(1, Count("PF(Clone)"));
        // CartOut is due between 1.4 and 1.6 s after the order completes.
        Host.Run(1.4f);
        Assert.False(Fired(anim, "CartOut"));
        Host.Run(0.2f);
        Assert.True(Fired(anim, "CartOut"));
        // Stands in for the animation event at the end of CartOut; the kitchen scene then loads
        // between 0.9 and 1.1 s later.
        Host.SendMessage(cart.gameObject, "AfterOut");
        Host.Run(0.9f);
        Assert.NotEqual("JuiceKitchen", Scene);
        Host.Run(0.2f);
        Assert.Equal("JuiceKitchen", Scene);
    }

    [Fact]
    public void FruitReleasedBesideCartReturns()
    {
        // Reset to 0 so the later assertion can show that no order was chosen by a missed drop.
        GameData2.CurrentOrderID = 0;
        var (cart, _, f) = PickScene(false, (1, new[] { "AppleOnRack1" }, 2));
        Host.Run(0.5f);
        var home = f[0].position;
        // Released four units left of the cart, so the fruit must go back home, leave the order id
        // unchanged and stay off the cart.
        Hold(home, CartAt + new Vector3(-4, 0, 0));
        Host.Step();
        Assert.Equal(home, f[0].position);
        Assert.Equal(0, GameData2.CurrentOrderID);
        Assert.NotSame(cart.transform, f[0].parent);
    }

    [Fact]
    public void AfterADropTheNextFruitReleasedBesideCartReturns()
    {
        GameData2.RestaurantIndex = 1;
        var (cart, _, f) = PickScene(false, (1, new[] { "AppleOnRack1", "AppleOnRack2" }, 2));
        Host.Run(0.5f);
        var home = f[1].position;
        // A successful drop comes first, so this checks that it leaves nothing behind that would
        // make the next release beside the cart count as a drop.
        Hold(f[0].position, CartAt);
        Hold(home, CartAt + new Vector3(-4, 0, 0));
        Host.Step();
        Assert.Equal(home, f[1].position);
        Assert.NotSame(cart.transform, f[1].parent);
    }

    [Fact]
    public void IceCreamRackItemDropsOnceNextReturns()
    {
        GameData2.RestaurantIndex = 2;
        var (cart, _, f) = PickScene(null, (1, new[] { "AppleOnRack1", "AppleOnRack2" }, 2));
        Host.Run(0.5f);
        var home = f[1].position;
        // A dropped ice-cream rack item is parented to the cart and has its rack component
        // disabled, so it cannot be picked again.
        Hold(f[0].position, CartAt);
        Assert.Same(cart.transform, f[0].parent);
        Assert.False(f[0].GetComponent<IceCreamFruitOnRack>().enabled);
        Hold(home, CartAt + new Vector3(-4, 0, 0));
        Host.Step();
        Assert.Equal(home, f[1].position);
    }

    [Fact]
    public void IceCreamPicksThreeKinds()
    {
        GameData2.RestaurantIndex = 2;
        var (cart, anim, f) = PickScene(true, (1, new[] { "AppleOnRack1", "AppleOnRack2" }, 2), (7, new[] { "BerryOnRack1" }, 1), (3, new[] { "MangoOnRack1" }, 2));
        // In the ice-cream variant all fruits stay white after 1 s, with no played tint.
        Host.Run(1f);
        Assert.All(f, t => Assert.Equal(Color.white, t.GetComponent<SpriteRenderer>().color));
        Drop(f[0]);
        var berry = f[2].position;
        // The berry is rejected while order 1 still has an apple left on the rack.
        Hold(berry, CartAt);
        Assert.Equal(berry, f[2].position);
        // The second apple closes order 1, then the berry (order 7) is accepted, and the mango
        // below completes the third kind.
        Drop(f[1]); Drop(f[2]);
        Hold(f[3].position, CartAt);
        // The three flavours are the order ids in the order they were completed: 1, 7, then 3.
        Assert.Equal((1, 7, 3), (GameData2.IceCreamFlavor1, GameData2.IceCreamFlavor2, GameData2.IceCreamFlavor3));
        Assert.Equal(1, Count("PF(Clone)"));
        Host.Run(1.6f);
        Assert.True(Fired(anim, "CartOut"));
    }

    /// <summary>
    /// Static because the registered scene builder fills it when the scene loads, after Kitchen has
    /// already returned to the caller.
    /// </summary>
    static Image[] hearts;
    static void Kitchen()
    {
        // The builder runs when SceneManager.LoadScene("Kitchen") is called below; each stage
        // prefab list holds a single marker object.
        Host.RegisterScene("Kitchen", () =>
        {
            Cam();
            var sm = Add<StageManager>("SM"); sm.NextScene = "DrinkScene"; sm.Stage1OrderObjectNames = new string[0];
            sm.Stage1Objects = new[] { Pre("M1") }; sm.Stage2Objects = new[] { Pre("M2") };
            sm.Stage3Objects = new[] { Pre("M3") }; sm.Stage4Objects = new[] { Pre("M4") };
            var h = Add<UI_Heart>("Hearts");
            hearts = new[] { Ui<Image>("H1"), Ui<Image>("H2"), Ui<Image>("H3") };
            h.Heart1Content = hearts[0].gameObject; h.Heart2Content = hearts[1].gameObject; h.Heart3Content = hearts[2].gameObject;
        });
        // These are set before loading, so the scene starts on stage 1 with heart 1 showing a
        // score of 3.
        GameData2.RestaurantIndex = 1; GameData2.CurrentStageIndex = 1;
        GameData2.Stage1Score = 3; GameData2.Stage2Score = 0; GameData2.Stage3Score = 0;
        SceneManager.LoadScene("Kitchen");
        // Two steps let the load finish and the stage manager and hearts start.
        Host.Step(); Host.Step();
    }

    [Fact]
    public void KitchenStagesInTurnAndHearts()
    {
        Kitchen();
        // A score of 3 out of 5 gives a fill of 3 / 5 = 0.6 on the first heart.
        Assert.Equal(0.6f, hearts[0].fillAmount, 3);
        Assert.Equal(1, Count("M1"));
        Assert.Equal(0f, Camera.main.transform.position.x);
        // Advancing removes the stage 1 object, adds the stage 2 object, sets the stage index to
        // 2, and moves the camera from x 0 to 19.2.
        Post("SM_LoadNextStage");
        Host.Step();
        Assert.Equal((0, 1, 2), (Count("M1"), Count("M2"), GameData2.CurrentStageIndex));
        Assert.Equal(19.2f, Camera.main.transform.position.x, 3);
        // The heart fills gradually, so small 0.02 s steps over 1.1 s are needed to reach at least
        // 0.97 for a score of 5.
        GameData2.Stage2Score = 5;
        Post("UI_Heart_UpdateHeart");
        Host.Run(1.1f, 0.02f);
        Assert.True(hearts[1].fillAmount >= 0.97f);
        // Going to drink loads the stage manager's NextScene, "DrinkScene".
        Post("SM_GoToDrink");
        Host.Step();
        Assert.Equal("DrinkScene", Scene);
    }

    [Fact]
    public void RepeatStageRebuildsItKeepsHearts()
    {
        Kitchen();
        Post("SM_LoadNextStage");
        Host.Step();
        // Two reload requests in one frame must still leave a single stage 2 object, the same
        // stage index, the kept heart fill and the same camera position.
        Post("SM_LoadCurrentStage"); Post("SM_LoadCurrentStage");
        Host.Step(); Host.Step();
        Assert.Equal("Kitchen", Scene);
        Assert.Equal((0, 1, 2), (Count("M1"), Count("M2"), GameData2.CurrentStageIndex));
        Assert.Equal(0.6f, hearts[0].fillAmount, 3);
        Assert.Equal(19.2f, Camera.main.transform.position.x, 3);
    }

    /// <summary>
    /// A popup prefab whose AddScore3 writes into its own TextMesh. PopText reads the first clone's
    /// text, for example "+5".
    /// </summary>
    static GameObject Popup()
    {
        var g = new GameObject("Pop"); g.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        g.AddComponent<AddScore3>().text1 = g.AddComponent<TextMesh>();
        return Host.MakePrefab(g);
    }
    static string PopText() => Host.SceneObjects.First(o => o.name == "Pop(Clone)").GetComponent<TextMesh>().text;
    /// <summary>
    /// Dynamic bodies get a trigger collider and kinematic ones a solid collider, sized size by
    /// size. The object is not registered as a prefab.
    /// </summary>
    static GameObject Body(string name, bool dyn = false, string path = null, float size = 1)
    {
        var g = new GameObject(name); g.tag = "Ingrediant";
        g.AddComponent<Rigidbody2D>().bodyType = dyn ? RigidbodyType2D.Dynamic : RigidbodyType2D.Kinematic;
        var c = g.AddComponent<BoxCollider2D>(); c.size = new Vector2(size, size); c.isTrigger = dyn;
        return g;
    }

    /// <summary>
    /// Gives the slicer a kinematic body and a small trigger child with a trail, then returns the
    /// object's SliceManager, if any. The ice-cream setups ignore the returned value.
    /// </summary>
    static SliceManager Knife(GameObject sm)
    {
        sm.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var knife = Go("Knife", sm.transform); knife.AddComponent<TrailRenderer>();
        var kc = knife.AddComponent<BoxCollider2D>(); kc.isTrigger = true; kc.size = new Vector2(0.2f, 0.2f);
        return sm.GetComponent<SliceManager>();
    }
    /// <summary>
    /// The tuple is in the same order as the slicer fields it is assigned to. Only slot 1 of Foods
    /// and FoodPiece is filled, and the slicing tests set order id 1 or flavour 1. The food is a
    /// 3-unit dynamic trigger that starts at y -6.
    /// </summary>
    static (GameObject[], GameObject, GameObject, GameObject[], GameObject[], GameObject, GameObject, AudioClip[]) SliceParts()
    {
        var food = Body("Food", true, null, 3); food.transform.position = new Vector3(0, -6, 0); food.AddComponent<FoodSliced>();
        var num = Pre("Num", null, typeof(TextMesh)); num.AddComponent<Rigidbody2D>();
        return (new[] { null, Host.MakePrefab(food) }, num, Pre("Shadow", null, typeof(ParticleSystem)), new[] { Pre("Dirt"), Pre("Dirt") },
            new[] { null, Pre("Piece", null, typeof(Rigidbody2D)) }, Popup(), Pre("PF"), new[] { Clip("splash") });
    }

    static (CountDownLitter cd, NotificationSpy spy) SliceScene()
    {
        CountDownLitter cd = null; NotificationSpy spy = null;
        Host.Build(() =>
        {
            Cam(); Sound(); spy = Spy();
            // When its countdown finishes it calls the slicer's create-food method by this name.
            cd = Add<CountDownLitter>("CountDown"); cd.gameObject.AddComponent<Animator>(); cd.MethodName = "SliceManager_CreateFood";
            var sm = Knife(Add<SliceManager>("Slicer").gameObject);
            var p = SliceParts();
            (sm.Foods, sm.SliceCount, sm.SliceShadow, sm.Dirts, sm.FoodPiece, sm.AddScore2, sm.ParticleFinish, sm.ClipsSplash) = p;
        });
        // Slice tests step at 0.02 s so that a fast-moving pointer still overlaps the flying food
        // on some frame.
        Host.Step(0.02f);
        return (cd, spy);
    }

    [Fact]
    public void SliceTheFlyingFruit()
    {
        GameData2.CurrentOrderID = 1;
        var (cd, spy) = SliceScene();
        Assert.True(Fired(cd.GetComponent<Animator>(), "CountDown"));
        // Ends the countdown directly instead of waiting for its animation, and two steps later
        // the food exists.
        cd.SelfDestroy();
        Host.Step(0.02f); Host.Step(0.02f);
        var food = Find("Food");
        Assert.NotNull(food);
        var p = food.transform.position;
        // The pointer starts four units left of the food and then alternates between the food's
        // current position and four units left of it. It crosses the food on moves 0 and 2, giving
        // the two slice counters "+ 1" and "+ 2".
        Host.PointerDown(p + Vector3.left * 4); Host.Step(0.02f);
        for (int k = 0; k < 4; k++) { Host.PointerMove(food.transform.position + (k % 2 == 0 ? Vector3.zero : Vector3.left * 4)); Host.Step(0.02f); }
        Host.PointerUp(); Host.Step(0.02f);
        var nums = Host.SceneObjects.Where(o => o.name == "Num(Clone)").Select(o => o.GetComponent<TextMesh>().text).ToArray();
        Assert.Equal(new[] { "+ 1", "+ 2" }, nums);
        // Once sliced, the food's body turns static, so it stops flying.
        Assert.Equal(RigidbodyType2D.Static, food.GetComponent<Rigidbody2D>().bodyType);
        // Nothing is posted by 7.7 s. By 7.9 s the stage score is 1, two pieces exist, the popup
        // shows "+1" and heart is posted; next follows 2 s later.
        Host.Run(7.7f, 0.02f);
        Assert.Empty(spy.Got);
        Host.Run(0.2f, 0.02f);
        Assert.Equal(1, GameData2.Stage1Score);
        Assert.Equal(2, Count("Piece"));
        Assert.Equal("+1", PopText());
        Assert.Equal(new[] { "heart" }, spy.Got);
        Host.Run(2f, 0.02f);
        Assert.Equal(new[] { "heart", "next" }, spy.Got);
    }

    [Fact]
    public void UnslicedFoodFallsEndsStage()
    {
        GameData2.CurrentOrderID = 1; GameData2.Stage1Score = 0;
        var (cd, spy) = SliceScene();
        cd.SelfDestroy();
        // With no slicing at all, heart arrives between 2.9 and 3.2 s after the countdown, and the
        // test expects a score of 1.
        Host.Run(2.9f, 0.02f);
        Assert.Empty(spy.Got);
        Host.Run(0.3f, 0.02f);
        Assert.Equal(1, GameData2.Stage1Score);
        Assert.Equal(new[] { "heart" }, spy.Got);
    }

    // berries in a row at y 0 under root; returns the stick
    static GameObject Berries(Transform root, params string[] names)
    {
        // Berries are placed from x -2 in steps of 4, so two berries sit at -2 and 2, the same x
        // values Pick presses. The stick is an empty child.
        var stick = Go("Stick", root); float x = -2;
        foreach (var n in names) { var b = Body(n); b.transform.SetParent(root); b.transform.position = new Vector3(x, 0, 0); x += 4; b.AddComponent<BerryHit>(); }
        return stick;
    }
    /// <summary>
    /// Holds the pointer for the given seconds before releasing; a step after down and after up
    /// lets the game see each edge.
    /// </summary>
    static void Press(Vector3 at, float seconds) { Host.PointerDown(at); Host.Step(); Host.Run(seconds); Host.PointerUp(); Host.Step(); }
    /// <summary>
    /// Each press lasts 1.05 s, which the berry tests expect to be long enough to pick a berry.
    /// </summary>
    static void Pick(params float[] xs) { foreach (var x in xs) Press(new Vector3(x, 0, 0), 1.05f); }

    [Fact]
    public void PickTheBerries()
    {
        NotificationSpy spy = null; GameObject stick = null; Transform b1 = null;
        Host.Build(() =>
        {
            Cam(); Sound(); spy = Spy();
            var bm = Add<BerryManager>("BerryPick");
            bm.BerryCount = 2; bm.ParticleFinish = Pre("PF"); bm.AddScore2 = Popup();
            stick = bm.StrawberryStick = Berries(bm.transform, "Berry1", "Berry2");
            b1 = Find("Berry1").transform;
        });
        // A 0.5 s press is too short: the berry stays kinematic and nothing is posted.
        Press(b1.position, 0.5f);
        Host.Run(2f);
        Assert.Equal(RigidbodyType2D.Kinematic, b1.GetComponent<Rigidbody2D>().bodyType);
        Assert.Empty(spy.Got);
        GameData2.Stage1Score = 0;
        // Picking both berries makes them dynamic; the stick is destroyed between 0.9 and 1.1 s
        // later.
        Pick(-2, 2);
        Assert.Equal(RigidbodyType2D.Dynamic, b1.GetComponent<Rigidbody2D>().bodyType);
        Host.Run(0.9f);
        Assert.NotNull(stick);
        Host.Run(0.2f);
        Assert.True(stick == null);
        // Two picked berries give the popup "+5" and a stage score of 5, then heart, and next 2 s
        // later.
        Assert.Equal(("+5", 5), (PopText(), GameData2.Stage1Score));
        Assert.Equal(new[] { "heart" }, spy.Got);
        Host.Run(2f);
        Assert.Equal(new[] { "heart", "next" }, spy.Got);
    }

    /// <summary>
    /// Builds a berry-pick root under a load path so that the ice-cream step manager can
    /// instantiate it by that name.
    /// </summary>
    static GameObject BerryPick2(string path, params string[] names)
    {
        var root = Go(path); root.tag = "Ingrediant";
        var bm = root.AddComponent<BerryManager2>();
        bm.BerryCount = 2; bm.ParticleFinish = Pre("PF"); bm.AddScore2 = Popup();
        bm.StrawberryStick = Berries(root.transform, names);
        return Host.MakePrefab(root, path);
    }

    [Fact]
    public void IceCreamPrepThreeFlavours()
    {
        (GameData2.IceCreamFlavor1, GameData2.IceCreamFlavor2, GameData2.IceCreamFlavor3) = (7, 1, 8);
        // Flavours 7, 1 and 8 go through a berry pick, a slice round and another berry pick,
        // starting at slice step 1.
        GameData2.IceCreamSliceStep = 1; GameData2.Stage1Score = 0;
        NotificationSpy spy = null;
        Host.Build(() =>
        {
            Cam(); Sound(); spy = Spy();
            BerryPick2("BlueberryPick2", "Blueberry1", "Blueberry2");
            BerryPick2("StraberryPick2", "Strawberry1", "Strawberry2");
            // Countdown and slicer are registered as path prefabs so they can be spawned after the
            // first pick ends.
            var cd = Go("CountDownLitter"); cd.tag = "Ingrediant"; cd.AddComponent<Animator>();
            cd.AddComponent<CountDownLitter>().MethodName = "SliceManager_CreateFood";
            Host.MakePrefab(cd, "CountDownLitter");
            var sg = Go("SliceManager2"); sg.tag = "Ingrediant"; Knife(sg);
            var sm = sg.AddComponent<SliceManager2>();
            (sm.Foods, sm.SliceCount, sm.SliceShadow, sm.Dirts, sm.FoodPiece, sm.AddScore2, sm.ParticleFinish, sm.ClipsSplash) = SliceParts();
            Host.MakePrefab(sg, "SliceManager2");
            Add<IceCreamStep1Managers>("Step1");
        });
        Host.Step();
        // The blueberry pick comes first; picking its two berries raises the score to 5 by 1.1 s.
        Assert.Equal(1, Count("BlueberryPick2(Clone)"));
        Pick(-2, 2);
        Host.Run(1.1f);
        Assert.Equal(5, GameData2.Stage1Score);
        // The pick root stays until between 2.9 and 3.1 s, then gives way to one countdown and one
        // slicer clone.
        Host.Run(1.8f);
        Assert.Equal(1, Count("BlueberryPick2(Clone)"));
        Host.Run(0.2f);
        Assert.Equal((0, 1, 1), (Count("BlueberryPick2(Clone)"), Count("CountDownLitter(Clone)"), Count("SliceManager2(Clone)")));
        Host.SceneObjects.First(o => o.name == "CountDownLitter(Clone)").GetComponent<CountDownLitter>().SelfDestroy();
        Host.Step();
        Assert.NotNull(Find("Food"));
        // The slice round left unsliced adds 1, for a total of 6.
        Host.Run(3.3f);
        Assert.Equal(6, GameData2.Stage1Score);
        Host.Run(2f);
        // The slicer is removed, the strawberry pick appears, and the slice step is 4.
        Assert.Equal((0, 1), (Count("SliceManager2(Clone)"), Count("StraberryPick2(Clone)")));
        Assert.Equal(4, GameData2.IceCreamSliceStep);
        Host.Run(14f);
        Pick(-2, 2);
        Host.Run(1.1f);
        // The last pick brings the total to 10. That total is then replaced by a stage score of 3
        // before heart is posted, with next 2 s after.
        Assert.Equal(10, GameData2.Stage1Score);
        Assert.Empty(spy.Got);
        Host.Run(2f);
        Assert.Equal(3, GameData2.Stage1Score);
        Assert.Equal(new[] { "heart" }, spy.Got);
        Host.Run(2f);
        Assert.Equal(new[] { "heart", "next" }, spy.Got);
    }

    [Fact]
    public void SlicerCountsEachRoundOnce()
    {
        (GameData2.IceCreamFlavor1, GameData2.IceCreamFlavor2) = (1, 1);
        GameData2.IceCreamSliceStep = 1; GameData2.Stage1Score = 0;
        Host.Build(() =>
        {
            Cam(); Sound();
            var sg = Go("SliceManager2"); Knife(sg);
            var sm = sg.AddComponent<SliceManager2>();
            (sm.Foods, sm.SliceCount, sm.SliceShadow, sm.Dirts, sm.FoodPiece, sm.AddScore2, sm.ParticleFinish, sm.ClipsSplash) = SliceParts();
        });
        Host.Step();
        // Each create-food post followed by 3.3 s must add exactly one point: a score of 1 after
        // round 1 and 2 after round 2.
        for (int k = 1; k <= 2; k++) { Post("SliceManager_CreateFood"); Host.Run(3.3f); Assert.Equal(k, GameData2.Stage1Score); }
    }

    static SpriteRenderer Sr(string n, Transform parent) => Go(n, parent).AddComponent<SpriteRenderer>();
    static ParticleSystem Ps(string n, Transform parent = null) => Go(n, parent).AddComponent<ParticleSystem>();

    // The blend stage: blender with mouth, water and button (BlenderBlending), the percentage UI, a pour manager;
    // with the cup and the kettle prefab, else as pouring them in leaves it (pieces in the blender, button and UI on).
    static (GameObject blender, BlenderBlending bb, Canvas cv, Image mask, NotificationSpy spy) BlendSet(bool cup)
    {
        GameObject bl = null; BlenderBlending bb = null; Canvas cv = null; Image mask = null; NotificationSpy spy = null;
        Host.Build(() =>
        {
            // CameraShake goes on the main camera; the over-blend test expects the camera to be
            // moved off (0, 0, -10).
            Cam().gameObject.AddComponent<CameraShake>(); Sound(); spy = Spy();
            bl = Go("BlenderAllInOne"); bl.transform.position = new Vector3(4, 0, 0);
            bl.AddComponent<Animator>(); bl.AddComponent<PolygonCollider2D>(); bl.AddComponent<EdgeCollider2D>().enabled = false;
            var water = Sr("Water", bl.transform); water.gameObject.AddComponent<BlenderStep1>();
            var mouth = Box<StaticObject>("Mouth", new Vector3(4, 2, 0), 1.5f); mouth.transform.SetParent(bl.transform);
            mouth.GetComponent<BoxCollider2D>().isTrigger = true;
            var btn = Box<BlenderButton>("BlenderButton", new Vector3(4, -3, 0)); btn.transform.SetParent(bl.transform);
            bb = btn.gameObject.AddComponent<BlenderBlending>(); bb.enabled = !cup;
            bb.Blender = bl; bb.WaterPiece = water.gameObject;
            bb.JuiceWave = Sr("Wave", bl.transform).gameObject; bb.JuiceStatic = Sr("Static", bl.transform).gameObject;
            // The same two textures serve both texture arrays.
            bb.FloatingWaveTextures = bb.StaticTextures = new[] { new Texture2D(2, 2), new Texture2D(2, 2) };
            bb.SparkleParticle = Ps("Sparkle", bl.transform).gameObject; bb.BubbleParticle = Ps("Bubble", bl.transform).gameObject;
            bb.SplashParticle = Pre("Splash"); bb.ExplosionParticle = Pre("Blast"); bb.SparkParticle = Pre("Spark");
            bb.HandLoose = Pre("Hand"); bb.AddScore2 = Popup();
            var ui = Go("UI_BlenderPercentage"); cv = Ui<Canvas>("Canvas", ui.transform); cv.enabled = !cup;
            mask = Ui<Image>("UI_BlenderPercentage_Mask", Ui<Image>("Bar", cv.transform).transform);
            Add<JuicePourManager>("PourManager");
            var pieces = Go("FruitePiece");
            for (int k = 0; k < 2; k++)
            {
                var pc = Go("Piece" + k, pieces.transform); pc.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                pc.AddComponent<PolygonCollider2D>().enabled = false;
            }
            // Returning inside the lambda ends the build for the no-cup setup, with the pieces
            // already in the blender.
            if (!cup) { pieces.transform.SetParent(bl.transform); return; }
            var kettle = Body("KettleWater"); kettle.transform.position = new Vector3(-4, 0, 0);
            kettle.AddComponent<Animator>(); Ps("Stream", kettle.transform);
            // Registered as a load-path prefab, so the kettle only appears after the cup has been
            // poured. Dropped on the mouth, it moves to destPos (3, 3).
            kettle.AddComponent<KettleWater>().destPos = new Vector3(3, 3, 0);
            Host.MakePrefab(kettle, "KettleWater");
            var c = Body("CupFruit"); c.transform.position = new Vector3(-4, 0, 0);
            c.AddComponent<EdgeCollider2D>().enabled = false; c.AddComponent<Animator>();
            pieces.transform.SetParent(c.transform);
            // Both cup fields point at the same pieces group.
            var cf = c.AddComponent<CupFruit>(); cf.destPos = new Vector3(3, 3, 0); cf.FruitPieces = cf.FruitPiece = pieces;
        });
        Host.Step();
        return (bl, bb, cv, mask, spy);
    }
    /// <summary>
    /// Equal to the centre of the mouth boxes in the blender and machine scenes.
    /// </summary>
    static readonly Vector3 MouthAt = new Vector3(4, 2, 0);

    [Fact]
    public void PourFruitAndWaterIntoBlender()
    {
        GameData2.CurrentOrderID = 1;
        var (bl, bb, cv, _, _) = BlendSet(true);
        var cup = Find("CupFruit"); var ba = bl.GetComponent<Animator>();
        // Released away from the mouth, the cup returns to (-4, 0) without rotating.
        Hold(cup.transform.position, new Vector3(0, -3, 0));
        Host.Step();
        Assert.Equal(new Vector3(-4, 0, 0), cup.transform.position);
        Assert.False(Fired(cup.GetComponent<Animator>(), "Rotate"));
        // Dropped on the mouth, the cup moves to destPos (3, 3) and fires Rotate.
        Hold(cup.transform.position, MouthAt);
        Assert.True(Fired(cup.GetComponent<Animator>(), "Rotate"));
        Assert.Equal(new Vector3(3, 3, 0), cup.transform.position);
        // Calls the end-of-rotation step directly: the pieces move under the blender with dynamic
        // bodies, and the kettle appears.
        cup.GetComponent<CupFruit>().AfterRotate();
        var pieces = Find("FruitePiece").transform;
        Assert.Same(bl.transform, pieces.parent);
        Assert.All(pieces.GetComponentsInChildren<Rigidbody2D>(), r => Assert.Equal(RigidbodyType2D.Dynamic, r.bodyType));
        var kettle = Find("KettleWater");
        Assert.NotNull(kettle);
        Host.Run(0.35f);
        Assert.True(cup == null);
        Hold(kettle.transform.position, MouthAt);
        Assert.True(Fired(kettle.GetComponent<Animator>(), "Rotate"));
        kettle.GetComponent<KettleWater>().AfterRotate();
        Assert.True(Fired(ba, "Rise"));
        // Between 2.9 and 3.1 s after the kettle pours, the blender fires Normal and Fall, the
        // kettle is gone, and blending and the percentage UI turn on.
        Host.Run(2.9f);
        Assert.False(bb.enabled || Fired(ba, "Fall"));
        Host.Run(0.2f);
        Assert.True(Fired(ba, "Normal") && Fired(ba, "Fall") && kettle == null);
        Assert.True(bb.enabled && cv.enabled);
    }

    /// <summary>
    /// Presses the blender button and keeps it down. The press frame's Step accounts for the
    /// subtracted 1/60 s. The caller releases the pointer.
    /// </summary>
    static void HoldButton(float seconds) { Host.PointerDown(new Vector3(4, -3, 0)); Host.Step(); Host.Run(seconds - 1 / 60f); }

    [Fact]
    public void BlendReleaseInBestWindow()
    {
        GameData2.CurrentOrderID = 1; GameData2.Stage2Score = 0;
        var (bl, _, cv, mask, spy) = BlendSet(false);
        HoldButton(7f);
        // After 7 s the mask fill is expected to be 0.7, and the pieces have been blended away.
        Assert.Equal(0.7f, mask.fillAmount, 2);
        Assert.Null(Find("FruitePiece"));
        // Releasing at 0.7 scores 5, shows "+5" and hides the UI; the blender is destroyed the
        // next frame, then heart and next are posted.
        Host.PointerUp(); Host.Step();
        Assert.Equal(5, GameData2.Stage2Score);
        Assert.Equal("+5", PopText());
        Assert.False(cv.enabled);
        Host.Step();
        Assert.True(bl == null);
        Assert.Equal(new[] { "heart", "next" }, spy.Got);
    }

    [Fact]
    public void OverBlendExplodesAndRepeats()
    {
        GameData2.CurrentOrderID = 1; GameData2.Stage2Score = 0;
        var (bl, _, cv, mask, spy) = BlendSet(false);
        // An extra tagged body created outside the build, which the over-blend is expected to
        // destroy.
        var left = Body("Leftover");
        // Holding for 10.1 s shakes the camera, resets the mask to 0, hides the UI, posts again
        // and leaves the stage score at 0.
        HoldButton(10.1f);
        Host.Step();
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.Equal(0f, mask.fillAmount);
        Assert.False(cv.enabled);
        Assert.Contains("again", spy.Got);
        Assert.True(left == null);
        Assert.Equal(0, GameData2.Stage2Score);
    }

    [Fact]
    public void PourJuiceIntoCup()
    {
        GameData2.CurrentOrderID = 1;
        NotificationSpy spy = null; BlenderPouringSprite bp = null; JuiceCup cup = null; SpriteRenderer juice = null;
        Host.Build(() =>
        {
            Cam(); Sound(); spy = Spy();
            // The pourer starts at x 30. Its EnterAnimation moves it to (35, 2) and then calls
            // StartRotate by name.
            bp = Add<BlenderPouringSprite>("BlenderPouring", new Vector3(30, 2, 0)); bp.gameObject.AddComponent<Animator>();
            bp.PouringJuiceSprite0 = Sr("S0", bp.transform).gameObject; bp.PouringJuiceSprite30 = Sr("S30", bp.transform).gameObject;
            bp.PouringJuiceSprite60 = Sr("S60", bp.transform).gameObject; bp.PouringWaterParticle = Ps("Stream", bp.transform).gameObject;
            var sp = new[] { Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero), Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero) };
            bp.Sprites0 = bp.Sprites30 = bp.Sprites60 = sp; bp.Colors = new[] { Color.white, Color.red };
            var ea = bp.gameObject.AddComponent<EnterAnimation>();
            (ea.DestPos, ea.MethodName1, ea.MethodName2) = (new Vector3(35, 2, 0), "BlenderPouringSprite_StartRotate", "");
            cup = Add<JuiceCup>("JuiceCup", new Vector3(36, -2, 0));
            juice = Sr("Juice", cup.transform); cup.JuiceInCup = juice.gameObject;
            cup.JuiceInCupTextures = new[] { new Texture2D(2, 2), new Texture2D(2, 2) }; cup.FinishParticle = Pre("PF");
        });
        var anim = bp.GetComponent<Animator>();
        Host.Step();
        // With order 1, the pouring sprite shown is Sprites0[1].
        Assert.Same(bp.Sprites0[1], bp.PouringJuiceSprite0.GetComponent<SpriteRenderer>().sprite);
        Host.Run(0.7f);
        Assert.False(Fired(anim, "Rotate"));
        // The juice starts empty at offset (0, 1); Rotate fires between 0.7 and 1.2 s.
        Assert.Equal(new Vector2(0, 1), juice.material.GetTextureOffset("_MainTex3"));
        Host.Run(0.5f);
        Assert.True(Fired(anim, "Rotate"));
        // Called directly instead of from the rotation animation event.
        bp.StartPour();
        Host.Run(3.55f);
        // After 3.55 s of pouring, the offset has reached y 0 or below and the pourer is
        // destroyed.
        Assert.True(juice.material.GetTextureOffset("_MainTex3").y <= 0);
        Assert.True(bp == null);
        Host.Run(0.5f);
        // Within 0.5 s more the cup has moved to x 38.36, and next is posted within the following
        // 1.5 s.
        Assert.Equal(38.36f, cup.transform.position.x, 2);
        Assert.Empty(spy.Got);
        Host.Run(1.5f);
        Assert.Equal(new[] { "next" }, spy.Got);
    }

    static (UI_Decoration ui, JuiceCupDecorating cup, Canvas cv, NotificationSpy spy) DecorateJuice()
    {
        UI_Decoration ui = null; JuiceCupDecorating cup = null; Canvas cv = null; NotificationSpy spy = null;
        Host.Build(() =>
        {
            Cam(); Sound(); spy = Spy();
            ui = Add<UI_Decoration>("UI_Decoration"); ui.gameObject.AddComponent<Animator>();
            cv = Ui<Canvas>("Canvas", ui.transform); cv.enabled = false;
            ui.BtnGotoStage2 = Ui<Image>("Go2", cv.transform).gameObject; ui.BtnNextToFinish = Ui<Image>("Fin", cv.transform).gameObject;
            ui.ParticleNext = Pre("PN"); ui.AddScore2 = Popup();
            // 57.6 is three times the 19.2 camera offset checked in the kitchen tests.
            cup = Add<JuiceCupDecorating>("Cup", new Vector3(57.6f, 0, 0));
            cup.JuiceInCup = Sr("Juice", cup.transform).gameObject; cup.JuiceInCupTextures = new[] { new Texture2D(2, 2), new Texture2D(2, 2) };
            // Both decorations and the straw start hidden until chosen or finished.
            foreach (var r in new[] { Sr("D1", cup.transform), Sr("D2", cup.transform), Sr("Straw", cup.transform) }) r.enabled = false;
            (cup.JuiceDecoration1, cup.JuiceDecoration2, cup.Straw) = (Find("D1"), Find("D2"), Find("Straw"));
            // The same three sprites serve both decoration rows.
            cup.Sprites1 = cup.Sprites2 = Enumerable.Range(0, 3).Select(_ => Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero)).ToArray();
        });
        Host.Step();
        return (ui, cup, cv, spy);
    }

    [Fact]
    public void DecorateJuiceCup()
    {
        GameData2.CurrentOrderID = 1;
        var (ui, cup, cv, spy) = DecorateJuice();
        Assert.True(cv.enabled);
        // Choosing index 2 in row 1 shows Sprites1[2]. Moving to stage 2 fires UI_GoDown, and the
        // row 2 choice is stored as 1.
        ui.JuiceCupDecorating_AddDecoration1(2);
        ui.JuiceCupDecorating_GoToStage2();
        ui.JuiceCupDecorating_AddDecoration2(1);
        Host.Run(0.5f);
        var d1 = cup.JuiceDecoration1.GetComponent<SpriteRenderer>();
        Assert.True(d1.enabled && cup.JuiceDecoration2.GetComponent<SpriteRenderer>().enabled);
        Assert.Same(cup.Sprites1[2], d1.sprite);
        Assert.Equal((2, 1), (GameData2.JuiceDecoration1Number, GameData2.JuiceDecoration2Number));
        Assert.True(Fired(ui.GetComponent<Animator>(), "UI_GoDown"));
        // Finishing with both rows scores 5, shows "+5", hides the UI, shows the straw and posts
        // heart; drink follows between 3.9 and 4.1 s.
        ui.JuiceCupDecorating_Finish();
        Assert.Equal(5, GameData2.Stage3Score);
        Assert.Equal("+5", PopText());
        Assert.False(cv.enabled);
        Assert.True(cup.Straw.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(new[] { "heart" }, spy.Got);
        Host.Run(3.9f);
        Assert.Equal(new[] { "heart" }, spy.Got);
        Host.Run(0.2f);
        Assert.Equal(new[] { "heart", "drink" }, spy.Got);
    }

    [Fact]
    public void FirstRowOnlyGivesTwo()
    {
        var (ui, _, _, _) = DecorateJuice();
        // With only the first row chosen, finishing gives a score of 2.
        ui.JuiceCupDecorating_AddDecoration1(1);
        ui.JuiceCupDecorating_Finish();
        Assert.Equal(2, GameData2.Stage3Score);
    }

    /// <summary>
    /// A draggable cup body whose edge collider starts off, with an Animator for its Rotate
    /// trigger.
    /// </summary>
    static GameObject Cup(string name, Vector3 at)
    {
        var c = Body(name); c.transform.position = at; c.AddComponent<EdgeCollider2D>().enabled = false; c.AddComponent<Animator>();
        return c;
    }

    // Ice-cream stage 2: machine (mouth, disabled handle), milk level, pour manager with cups 1..3 and the milk;
    // ready: as filling the machine leaves it (cup under the machine, handle on).
    static (IceCreamMachineHandle handle, NotificationSpy spy) MachineScene(bool ready)
    {
        (GameData2.IceCreamFlavor1, GameData2.IceCreamFlavor2, GameData2.IceCreamFlavor3) = (1, 2, 3);
        // Ready starts at flavour step 4, meaning all three cups have been poured; otherwise it
        // starts at 1 with flavours 1, 2 and 3.
        GameData2.IceCreamFruitFlavorStep = ready ? 4 : 1; GameData2.Stage2Score = 0;
        IceCreamMachineHandle h = null; NotificationSpy spy = null;
        Host.Build(() =>
        {
            Cam(); Sound(); spy = Spy();
            var m = Go("IceCreamMachine"); m.transform.position = new Vector3(4, 0, 0); m.AddComponent<Animator>();
            h = m.AddComponent<IceCreamMachineHandle>(); h.enabled = ready; h.ParticleFinish = Pre("PF"); h.TipsFingerDown = Pre("Tips");
            var mouth = Box<StaticObject>("Mouth", MouthAt, 1.5f); mouth.transform.SetParent(m.transform); mouth.GetComponent<BoxCollider2D>().isTrigger = true;
            Sr("MilkInMachine", m.transform);
            var pm = Add<IceCreamPourManager>("PourManager"); pm.AddScore2 = Popup();
            // Four cup prefabs, Cup0 to Cup3, all starting at (-4, 0) and all aimed at the mouth.
            // Each has kinematic pieces with colliders off.
            pm.Fruits = Enumerable.Range(0, 4).Select(k =>
            {
                var c = Cup("Cup" + k, new Vector3(-4, 0, 0)); var pieces = Go("Pieces", c.transform);
                var pc = Go("P", pieces.transform); pc.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic; pc.AddComponent<PolygonCollider2D>().enabled = false;
                var cf = c.AddComponent<CupIceCreamFruit>(); cf.destPoses = new[] { MouthAt, MouthAt, MouthAt, MouthAt }; cf.FruitPieces = pieces;
                return Host.MakePrefab(c);
            }).ToArray();
            var milk = Cup("Milk", new Vector3(-4, 0, 0)); var im = milk.AddComponent<IceCreamMilk>();
            im.destPose = MouthAt; im.ParticleMilk = Ps("Stream", milk.transform).gameObject;
            pm.Milk = Host.MakePrefab(milk);
            var cupGo = Go("IceCreamCup"); cupGo.transform.position = new Vector3(4, -3, 0);
            // Only the unready setup registers the cup as a prefab to be spawned; the ready setup
            // leaves it standing under the machine.
            if (!ready) Host.MakePrefab(cupGo, "IceCreamCup");
            var ball = Go("IceCreamBall"); ball.AddComponent<SpriteRenderer>();
            // Four ball sprites; the scoop test expects sprites 1 to 3 to be used.
            ball.AddComponent<IceCreamBallSprite>().sprites = Enumerable.Range(0, 4).Select(_ => Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero)).ToArray();
            Host.MakePrefab(ball, "IceCreamBall");
        });
        Host.Step();
        return (h, spy);
    }

    [Fact]
    public void FillMachineWithFruitsAndMilk()
    {
        var (h, _) = MachineScene(false);
        var first = Find("Cup1");
        // A release away from the mouth puts Cup1 back at (-4, 0) and leaves the flavour step at
        // 1.
        Hold(first.transform.position, new Vector3(0, -3, 0));
        Host.Step();
        Assert.Equal(new Vector3(-4, 0, 0), first.transform.position);
        Assert.Equal(1, GameData2.IceCreamFruitFlavorStep);
        for (int k = 1; k <= 3; k++)
        {
            var cup = Find("Cup" + k);
            Hold(cup.transform.position, MouthAt);
            Assert.True(Fired(cup.GetComponent<Animator>(), "Rotate"));
            // The end-of-rotation call advances the step to k + 1. The next cup, or the milk after
            // the third, appears between 1.45 and 1.55 s, and the poured cup is destroyed.
            cup.GetComponent<CupIceCreamFruit>().AfterRotate();
            Assert.Equal(k + 1, GameData2.IceCreamFruitFlavorStep);
            Host.Run(1.45f);
            var next = k < 3 ? "Cup" + (k + 1) : "Milk(Clone)";
            Assert.Null(Find(next));
            Host.Run(0.1f);
            Assert.NotNull(Find(next));
            Assert.True(cup == null);
        }
        var milk = Find("Milk(Clone)");
        Hold(milk.transform.position, MouthAt);
        Assert.True(Fired(milk.GetComponent<Animator>(), "Rotate"));
        // After the milk pours, the ice-cream cup appears between 2.9 and 3.1 s, the handle is
        // enabled, the milk is destroyed, and the machine's milk offset has reached y 0 or below.
        milk.GetComponent<IceCreamMilk>().AfterRotate();
        Host.Run(2.9f);
        Assert.Null(Find("IceCreamCup"));
        Assert.False(h.enabled);
        Host.Run(0.2f);
        Assert.NotNull(Find("IceCreamCup"));
        Assert.True(h.enabled && milk == null);
        Assert.True(Find("MilkInMachine").GetComponent<SpriteRenderer>().material.GetTextureOffset("_MainTex3").y <= 0);
    }

    /// <summary>
    /// A two-unit downward drag from the origin, one frame per phase.
    /// </summary>
    static void Swipe() { Host.PointerDown(new Vector3(0, 0, 0)); Host.Step(); Host.PointerMove(new Vector3(0, -2, 0)); Host.Step(); Host.PointerUp(); Host.Step(); }
    static Transform[] Balls() => Find("IceCreamCup").GetComponentsInChildren<IceCreamBallSprite>().Select(b => b.transform).ToArray();

    [Fact]
    public void PullThreeScoops()
    {
        // The first swipe fires PullHandle and the second produces one ball. Each FinishMaking
        // plus a swipe adds another, for three balls showing sprites 1, 2 and 3.
        var (h, spy) = MachineScene(true);
        var sprites = Resources.Load<GameObject>("IceCreamBall").GetComponent<IceCreamBallSprite>().sprites;
        Swipe();
        Assert.True(Fired(h.GetComponent<Animator>(), "PullHandle"));
        Swipe();
        Assert.Single(Balls());
        for (int k = 2; k <= 3; k++) { h.FinishMaking(); Swipe(); }
        var balls = Balls();
        Assert.Equal(sprites.Skip(1), balls.Select(b => b.GetComponent<SpriteRenderer>().sprite));
        // A score of 5 and heart arrive between 1.9 and 2.1 s, then next 1 s later.
        Host.Run(1.9f);
        Assert.Empty(spy.Got);
        Host.Run(0.2f);
        Assert.Equal(5, GameData2.Stage2Score);
        Assert.Equal(new[] { "heart" }, spy.Got);
        Host.Run(1f);
        Assert.Equal(new[] { "heart", "next" }, spy.Got);
    }

    [Fact]
    public void DecorateIceCream()
    {
        UI_Decoration2 ui = null; IceCreamDecorating dec = null; Canvas cv = null; NotificationSpy spy = null;
        Host.Build(() =>
        {
            Cam(); Sound(); spy = Spy();
            ui = Add<UI_Decoration2>("UI_Decoration"); ui.gameObject.AddComponent<Animator>();
            cv = Ui<Canvas>("Canvas", ui.transform); cv.enabled = false;
            (ui.BtnGotoStage2, ui.BtnGotoStage3, ui.BtnNextToFinish) = (Ui<Image>("B2", cv.transform).gameObject, Ui<Image>("B3", cv.transform).gameObject, Ui<Image>("BF", cv.transform).gameObject);
            ui.ParticleNext = Pre("PN"); ui.AddScore2 = Popup();
            dec = Add<IceCreamDecorating>("IceCream");
            GameObject[] Row(int r) => Enumerable.Range(0, 3).Select(k => { var sr = Sr("R" + r + k, dec.transform); sr.enabled = false; return sr.gameObject; }).ToArray();
            (dec.Decorations1, dec.Decorations2, dec.Decorations3) = (Row(1), Row(2), Row(3));
        });
        Host.Step();
        Assert.True(cv.enabled);
        bool On(GameObject[] row, int k) => row[k].GetComponent<SpriteRenderer>().enabled;
        // A second first-row choice one frame later must not replace the first: item 1 stays on,
        // item 2 stays off, and the stored number is 1.
        ui.UI_Decoration2_AddDecoration1(1); Host.Step();
        ui.UI_Decoration2_AddDecoration1(2);
        Host.Run(0.5f);
        Assert.True(On(dec.Decorations1, 1) && !On(dec.Decorations1, 2));
        Assert.Equal(1, GameData2.IceCreamDecoration1Number);
        // Moving to stages 2 and 3 fires UI_GoDown and UI_GoDownDown; the stored numbers end as 1,
        // 2 and 1.
        ui.JuiceCupDecorating_GoToStage2(); ui.UI_Decoration2_AddDecoration2(2); Host.Run(0.5f);
        ui.JuiceCupDecorating_GoToStage3(); ui.UI_Decoration2_AddDecoration3(1); Host.Run(0.5f);
        Assert.True(On(dec.Decorations2, 2) && On(dec.Decorations3, 1));
        Assert.Equal((1, 2, 1), (GameData2.IceCreamDecoration1Number, GameData2.IceCreamDecoration2Number, GameData2.IceCreamDecoration3Number));
        var anim = ui.GetComponent<Animator>();
        Assert.True(Fired(anim, "UI_GoDown") && Fired(anim, "UI_GoDownDown"));
        // Finishing scores 5 and hides the UI; heart is posted, then drink between 3.9 and 4.1 s
        // later.
        ui.JuiceCupDecorating_Finish();
        Assert.Equal(5, GameData2.Stage3Score);
        Assert.False(cv.enabled);
        Host.Run(3.9f);
        Assert.Equal(new[] { "heart" }, spy.Got);
        Host.Run(0.2f);
        Assert.Equal(new[] { "heart", "drink" }, spy.Got);
    }

    static Sprite[] Sprites(int n) => Enumerable.Range(0, n).Select(_ => Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero)).ToArray();
    /// <summary>
    /// A tagged sitter with an Animator, component T, and a MouthPoint child at the given position.
    /// </summary>
    static GameObject Sitter<T>(string name, Vector3 mouth) where T : Component
    {
        var s = Go(name); s.tag = "Charactor"; s.AddComponent<Animator>(); s.AddComponent<T>();
        Go("MouthPoint", s.transform).transform.position = mouth;
        return s;
    }
    /// <summary>
    /// Finds the single sitter that the restaurant creator spawned.
    /// </summary>
    static Animator Seated() => GameObject.FindWithTag("Charactor").GetComponent<Animator>();

    [Fact]
    public void CustomerDrinksJuice()
    {
        // With character index 1, the creator is expected to seat the second prefab, s1, whose
        // mouth is at (0, 1).
        GameData2.RestaurantIndex = 1; GameData2.CurrentOrderID = 7; GameData2.CurrentCharactorIndex = 1;
        GameData2.Stage1Score = GameData2.Stage2Score = GameData2.Stage3Score = 5;
        (GameData2.JuiceDecoration1Number, GameData2.JuiceDecoration2Number) = (1, 0);
        NotificationSpy spy = null; JuiceCupReadyToDrink cup = null;
        Host.Build(() =>
        {
            Cam(); Sound(); spy = Spy();
            var s1 = Sitter<CharactorDrink>("s1", new Vector3(0, 1, 0));
            s1.GetComponent<CharactorDrink>().ClipsTasteGood = new[] { Clip("yum") };
            Add<restaurant1CharactorCreator>("Creator").charactorSit = new[] { Pre("s0"), Host.MakePrefab(s1) };
            cup = Box<JuiceCupReadyToDrink>("JuiceCup", new Vector3(-5, -2, 0)); cup.tag = "Ingrediant";
            (cup.DrinkPoint, cup.MouthPointName, cup.JuiceInCupTextures) = (Go("DP", cup.transform), "MouthPoint", Enumerable.Range(0, 9).Select(_ => new Texture2D(2, 2)).ToArray());
            cup.DrinkPoint.transform.position = new Vector3(-4.5f, -1.5f, 0);
            (cup.JuiceInCup, cup.JuiceDecoration1, cup.JuiceDecoration2) = (Sr("Juice", cup.transform).gameObject, Sr("D1", cup.transform).gameObject, Sr("D2", cup.transform).gameObject);
            cup.Sprites1 = cup.Sprites2 = Sprites(2);
            Add<JuiceRestaurantManager>("Manager");
        });
        Host.Step(); Host.Step();
        // Decoration number 1 shows the first decoration; number 0 leaves the second hidden.
        Assert.True(cup.JuiceDecoration1.GetComponent<SpriteRenderer>().enabled && !cup.JuiceDecoration2.GetComponent<SpriteRenderer>().enabled);
        // The drag moves by (4.5, 2.5), which would take DrinkPoint from (-4.5, -1.5) onto the
        // sitter's mouth at (0, 1).
        var at = new Vector3(-5, -2, 0); var mouth = new Vector3(-0.5f, 0.5f, 0);
        // A 1 s hold starts drinking, fires drink and normalFace, returns the cup home, and posts
        // nothing yet.
        Hold(at, mouth, 1f);
        Assert.Equal(at, cup.transform.position);
        var face = Seated();
        Assert.True(Fired(face, "drink") && Fired(face, "normalFace"));
        Assert.Empty(spy.Got);
        // A 2.1 s hold finishes drinking: after is posted, the cup is home and disabled, and
        // flavour 1 is marked played.
        Hold(at, mouth, 2.1f);
        Assert.Equal(new[] { "after" }, spy.Got);
        Assert.True(cup.transform.position == at && !cup.enabled);
        Assert.Equal("y", GameData2.GetJuiceFlavor1Played());
        Host.Run(0.5f);
        Assert.True(Fired(face, "tasteGood"));
        // Stands in for the expression animation's end event, which leads to reward.
        Host.SendMessage(face.gameObject, "afterExpression");
        Assert.Equal(new[] { "after", "reward" }, spy.Got);
    }

    [Fact]
    public void FeedThreeSpoonfuls()
    {
        GameData2.RestaurantIndex = 2; GameData2.CurrentCharactorIndex = 0;
        GameData2.Stage1Score = GameData2.Stage2Score = GameData2.Stage3Score = 5;
        (GameData2.IceCreamDecoration1Number, GameData2.IceCreamDecoration2Number, GameData2.IceCreamDecoration3Number) = (1, 2, 1);
        NotificationSpy spy = null; IceCreamReadyToEatSprite ice = null;
        var mouth = new Vector3(3, 1, 0);
        Host.Build(() =>
        {
            Cam(); Sound(); spy = Spy();
            var s0 = Sitter<charactorEat>("s0", mouth);
            s0.GetComponent<charactorEat>().ClipsTasteGood = new[] { Clip("yum") };
            // The mouth point gets a trigger and StaticObject so a spoon dropped there can be
            // detected.
            var m = s0.transform.Find("MouthPoint").gameObject; m.AddComponent<BoxCollider2D>().isTrigger = true; m.AddComponent<StaticObject>();
            Add<Restaurant2CharactorCreator>("Creator").charactorSit = new[] { Host.MakePrefab(s0) };
            // Spoons at x -4, -2 and 0 (2k - 6) on y -3.
            for (int k = 1; k <= 3; k++) { var sp = Body("Spoon" + k); sp.transform.position = new Vector3(2 * k - 6, -3, 0); sp.AddComponent<MovingObject3>(); }
            ice = Add<IceCreamReadyToEatSprite>("IceCream");
            GameObject[] Row(int n) => Enumerable.Range(0, n).Select(k => { var r = Sr("D", ice.transform); r.enabled = false; return r.gameObject; }).ToArray();
            (ice.Decorations1, ice.Decorations2, ice.Decoration3_1, ice.Decoration3_2, ice.Decoration3_3) = (Row(3), Row(3), Row(1), Row(1), Row(1));
            Add<JuiceRestaurantManager>("Manager");
        });
        Host.Step(); Host.Step();
        bool On(GameObject g) => g.GetComponent<SpriteRenderer>().enabled;
        // Numbers 1, 2 and 1 show Decorations1[1], Decorations2[2] and Decoration3_1[0].
        Assert.True(On(ice.Decorations1[1]) && On(ice.Decorations2[2]) && On(ice.Decoration3_1[0]));
        var face = Seated();
        int Faces(string t) => Host.Triggers.Count(x => x.Animator == face && x.Trigger == t);
        for (int k = 1; k <= 3; k++)
        {
            var spoon = Find("Spoon" + k);
            Hold(spoon.transform.position, mouth);
            Assert.True(spoon == null);
            // From spoon 2 on, openMouth has one extra trigger beyond the spoon count, produced by
            // the failed drag in the first round.
            Assert.Equal(k, Faces("openMouth") - (k > 1 ? 1 : 0));
            Assert.Equal(k, Faces("eat"));
            Assert.True(!On(ice.Decorations1[1]) && !On(ice.Decorations2[2]));
            // All draggable spoons stay disabled until afterEat, so a second spoon cannot be fed
            // mid-bite.
            Assert.All(GameObject.FindGameObjectsWithTag("Ingrediant"), g => Assert.False(g.GetComponent<MovingObject3>().enabled));
            Host.SendMessage(face.gameObject, "afterEat");
            if (k == 1)
            {
                Assert.All(GameObject.FindGameObjectsWithTag("Ingrediant"), g => Assert.True(g.GetComponent<MovingObject3>().enabled));
                var s2 = Find("Spoon2").transform; var home = s2.position; int normal = Faces("normalFace");
                // Released away from the mouth, the spoon returns home and adds one normalFace
                // with no further eat.
                Hold(home, new Vector3(-3, 2, 0));
                Assert.Equal(home, s2.position);
                Assert.Equal(normal + 1, Faces("normalFace"));
                Assert.Equal(1, Faces("eat"));
            }
        }
        // After the third spoon, tasteGood fires within 0.55 s, and the expression's end posts
        // reward.
        Host.Run(0.55f);
        Assert.Equal(1, Faces("tasteGood"));
        Host.SendMessage(face.gameObject, "afterExpression");
        Assert.Equal(new[] { "reward" }, spy.Got);
    }

    [Fact]
    public void CollectCoinsCustomerWalksHome()
    {
        // Bank of 4, with stage scores 1, 2 and 3 that the test expects to give a reward count of
        // 2.
        GameData2.SetCoins(4); GameData2.CurrentCharactorIndex = 0;
        GameData2.Stage1Score = 1; GameData2.Stage2Score = 2; GameData2.Stage3Score = 3;
        GameObject plate = null; Text label = null;
        Host.Build(() =>
        {
            Cam(); Sound();
            var jm = Add<JuiceRestaurantManager>("Manager");
            (jm.ParticleFlame, jm.ParticleSpark, jm.ParticleBlastGreenYellow, jm.TopRight) = (Pre("Flame"), Pre("Spark"), Pre("Blast"), Go("TopRight"));
            plate = jm.PlateServed = Go("Plate");
            jm.CharactorsWalking = new[] { Pre("w0", null, typeof(CharactorWalkOutOfShop)) };
            label = Ui<Text>("Label"); Add<UI_Coins>("Coins").UI_Text = label.gameObject;
            Go("Guest").tag = "Charactor";
            for (int k = 1; k <= 2; k++)
            {
                var c = Box<RewardCoin>("RewardCoin" + k, new Vector3(4 * k - 6, 0, 0));
                (c.MethodName, c.MinusMethodName) = ("JuiceRestaurantManager_CalculateCoins", "JuiceRestaurantManager_MinusCoins");
                Host.MakePrefab(c.gameObject, "RewardCoin" + k);
            }
        });
        Host.Step();
        Assert.Equal(("4", 2), (label.text, GameData2.Coins));
        // The served plate is destroyed between 2.95 and 3.05 s; both reward coins appear between
        // 5.65 and 5.85 s.
        Post("JuiceRestaurantManager_Reward");
        Host.Run(2.95f);
        Assert.True(plate != null);
        Host.Run(0.1f);
        Assert.True(plate == null);
        Host.Run(2.6f);
        Assert.Null(Find("RewardCoin1(Clone)"));
        Host.Run(0.2f);
        var c1 = Find("RewardCoin1(Clone)").transform;
        Assert.NotNull(Find("RewardCoin2(Clone)"));
        // Tapping the same coin twice collects it once: the bank becomes 5 and one coin remains.
        Tap(c1.position); Tap(c1.position);
        Host.Run(0.5f);
        Assert.True(c1 == null);
        Assert.Equal((5, 1), (GameData2.GetCoins(), GameData2.Coins));
        // (2, 0, 0) is the second coin's position, 4 × 2 - 6. Collecting it gives 6, clears the
        // guest and sends the walker left.
        Tap(new Vector3(2, 0, 0));
        Host.Run(0.5f);
        Assert.Equal(6, GameData2.GetCoins());
        Assert.Equal("6", label.text);
        Assert.Null(GameObject.FindWithTag("Charactor"));
        var w = Find("w0(Clone)").transform;
        // The walker is past x -1 within 1.5 s, and the Home scene loads 2 s later.
        Host.Run(1.5f);
        Assert.True(w.position.x < -1);
        Host.Run(2f);
        Assert.Equal("Home", Scene);
    }
}
