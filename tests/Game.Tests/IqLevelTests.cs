/*
 * Plays through each IQ-test level by building its objects in code, feeding pointer input through
 * Host and advancing time, then checking Animator parameters, played clip names, scene loads and
 * the HUD's win state through IqKit.Won and IqKit.NotWon. Level(n) prepares camera, sound and the
 * UICommon HUD for level n; Box, Item and Sr give objects colliders and sprites that the pointer
 * can hit, and Hold, Tap and Drag turn positions into press, move and release sequences. Many
 * checks straddle a delay, asserting the old state just before it and the new state just after,
 * which pins each transition to a narrow window. Destroyed objects are detected with Unity's
 * overloaded == null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using StandIn;
using Xunit;

public class IqLevelTests : GameTest
{
    static Vector3 P(float x, float y) => new Vector3(x, y, 0);
    /// <summary>
    /// Always called inside Host.Build, so the HUD exists before the first frame; n is the level
    /// number later passed to Won and NotWon.
    /// </summary>
    static UICommon Level(int n) { Cam(); Sound(); return IqKit.Hud(n, 200); }

    // Press on `from`, hold the pointer over `to` for some frames, release.
    static void Hold(Vector3 from, Vector3 to, int frames = 4)
    {
        Host.PointerDown(from); Host.Step();
        Host.PointerMove(to);
        // frames sets how long the pointer rests over the target before release; A63 passes 2 so
        // it can keep up with falling items.
        for (int i = 0; i < frames; i++) Host.Step();
        Host.PointerUp(); Host.Step();
    }

    // A draggable world item: BoxCollider2D, kinematic Rigidbody2D, the script.
    static T Item<T>(string n, Vector3 p, Transform parent = null, string tag = null) where T : Component
    {
        var c = Box<T>(n, p, 0.8f);
        if (parent != null) c.transform.SetParent(parent);
        // Kinematic so the item stays where it is put until the level code changes the body type,
        // as A12 checks after a successful drop.
        c.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        if (tag != null) c.gameObject.tag = tag;
        return c;
    }

    static SpriteRenderer Sr(GameObject g, bool on = true)
    {
        var s = g.AddComponent<SpriteRenderer>();
        // With on false the renderer starts hidden, for slots and boxes the level code is expected
        // to reveal.
        s.sprite = IqKit.Spr(); s.enabled = on;
        return s;
    }

    static GameObject Prefab(string n) => Host.MakePrefab(Go(n));
    /// <summary>
    /// Reads an Animator bool parameter; the tests use it for the named states each level sets,
    /// such as MoveToOne or Stage2.
    /// </summary>
    static bool Trig(GameObject g, string t) => g.GetComponent<Animator>().GetBool(t);
    static GameObject Inactive(GameObject g) { g.SetActive(false); return g; }

    [Fact]
    public void A11_MemoriseThenPick()
    {
        UICommon h = null; GameMangerA11 m = null; AnswerObject[] ans = null; ZoomWhenIClick pic = null; ButtonOk ok = null;
        Host.Build(() =>
        {
            // Pictures sit at (-4, 2) and (-2, 2) under QuestionBG; answers at (-2, -2), (0, -2)
            // and (2, -2), where only the first two are correct; Ok is at (5, -2).
            h = Level(1);
            Camera.main.gameObject.AddComponent<CameraShake>();
            m = Add<GameMangerA11>("Manager");
            m.QuetionBG = Go("QuestionBG");
            for (int i = 0; i < 2; i++)
            {
                var z = Add<ZoomWhenIClick>("Pic" + i, m.QuetionBG.transform);
                z.transform.position = P(-4 + 2 * i, 2); z.gameObject.AddComponent<PolygonCollider2D>(); z.tag = "InteractObject"; z.ClipMyName = Clip("name" + i);
                pic ??= z;
            }
            m.AnswerBoard = Go("AnswerBoard");
            ans = Enumerable.Range(0, 3).Select(i =>
            {
                var a = Box<AnswerObject>("Ans" + i, P(-2 + 2 * i, -2));
                a.transform.SetParent(m.AnswerBoard.transform);
                a.enabled = false; a.IsAnswer = i < 2; a.ClipClick = Clip("click");
                a.GoRight = Sr(Go("Right" + i, a.transform), false).gameObject;
                return a;
            }).ToArray();
            m.CVSTimer = Ui<Canvas>("CVSTimer");
            var timer = Add<Timer>("Timer");
            timer.Number = 2; timer.NextMethod = "GameManagerA11_Next"; timer.UI_Text = Ui<Text>("TimerText", m.CVSTimer.transform);
            m.Timer = timer.gameObject;
            m.GoBoard = Add<Animator>("Board").gameObject;
            ok = Box<ButtonOk>("Ok", P(5, -2));
            ok.AnswerBoard = m.AnswerBoard; ok.Board = m.GoBoard; ok.CameraMain = Camera.main.gameObject;
            ok.ClipRightVocice = new[] { Clip("right") }; ok.ClipWrongVocice = new[] { Clip("wrong") };
        });
        // Tapping the first picture plays its name clip and shrinks it.
        Tap(P(-4, 2));
        Host.Step();
        Assert.Contains("name0", Host.AudioPlays);
        Assert.True(pic.transform.localScale.y < 1f);
        // With a two-count timer the timer canvas is still on at 2.8 s and off by 3.0 s, when the
        // board gets MoveToOne and the answers become clickable.
        Host.Run(2.8f);
        Assert.True(m.CVSTimer.enabled);
        Host.Run(0.2f);
        Assert.False(m.CVSTimer.enabled);
        Assert.True(Trig(m.GoBoard, "MoveToOne"));
        Assert.All(ans, a => Assert.True(a.enabled));
        Tap(P(-2, -2));
        // Choosing shows the answer's Right sprite straight away.
        Assert.True(ans[0].Choosen && ans[0].GoRight.GetComponent<SpriteRenderer>().enabled);
        var cam = Camera.main.transform; var rest = cam.position;
        // Confirming with one of the two correct answers plays the wrong voice and shakes the
        // camera, which settles back within 0.5 s.
        Tap(P(5, -2));
        Host.Step();
        Assert.Equal("wrong", Host.AudioPlays.Last());
        Assert.NotEqual(rest, cam.position);
        Host.Run(0.5f);
        Assert.Equal(rest, cam.position);
        IqKit.NotWon(h, 1);
        // Adding the second correct answer, at (0, -2), and confirming plays right, moves the
        // board to MoveToTwo and wins; the third answer is never chosen.
        Tap(P(0, -2));
        Tap(P(5, -2));
        Assert.Equal("right", Host.AudioPlays.Last());
        Assert.True(Trig(m.GoBoard, "MoveToTwo"));
        IqKit.Won(h, 1);
    }

    [Fact]
    public void A12_FeedTheRightThings()
    {
        UICommon h = null; TestA12GameManager m = null; TestA12Item[] items = null; GameObject drop = null;
        Host.Build(() =>
        {
            // Items lie at x = -4 + 2i on y 3, so item 2 at (0, 3) is the only wrong one; the
            // target box is at the origin and the drop point at (0, -3).
            h = Level(2);
            m = Add<TestA12GameManager>("Manager");
            m.StageBoard = Add<Animator>("StageBoard").gameObject; m.StageBoard.AddComponent<TestA12StageBoard>();
            var body = Add<TestA12CharactorBody>("Charactor"); body.ClipNotice = Clip("notice");
            m.Charactor = Inactive(body.gameObject);
            var target = Box<Transform>("Target", P(0, 0), 2).gameObject;
            drop = Go("Drop"); drop.transform.position = P(0, -3);
            items = Enumerable.Range(0, 5).Select(i =>
            {
                var it = Item<TestA12Item>("Item" + i, P(-4 + 2 * i, 3), null, "Player");
                Sr(it.gameObject);
                it.TargetObject = target; it.DropPoint = drop; it.IsAnswer = i != 2; it.ClipMyName = Clip("item" + i);
                return it;
            }).ToArray();
        });
        // The character is activated between 1.9 and 2.1 s, with its notice clip.
        Host.Run(1.9f);
        Assert.False(m.Charactor.activeSelf);
        Host.Run(0.2f);
        Assert.True(m.Charactor.activeSelf);
        Assert.Contains("notice", Host.AudioPlays);
        // Both stage steps are triggered by direct calls; RemberPos runs before the first drag.
        m.Charactor.GetComponent<TestA12CharactorBody>().GoToStage2();
        Assert.True(Trig(m.StageBoard, "Stage2"));
        m.StageBoard.GetComponent<TestA12StageBoard>().RemberPos();
        // Dragging the wrong item onto the target sends it back to (0, 3) within 0.5 s.
        Hold(P(0, 3), P(0, 0));
        Host.Run(0.5f);
        Assert.Equal(P(0, 3), items[2].transform.position);
        foreach (var i in new[] { 0, 1, 3, 4 })
        {
            IqKit.NotWon(h, 2);
            // Each correct item ends on the drop point, turns Dynamic and plays its own name; the
            // level counts as won only after the fourth.
            Hold(items[i].transform.position, P(0, 0));
            Assert.Equal(drop.transform.position, items[i].transform.position);
            Assert.Equal(RigidbodyType2D.Dynamic, items[i].GetComponent<Rigidbody2D>().bodyType);
            Assert.Equal("item" + i, Host.AudioPlays.Last());
        }
        IqKit.Won(h, 2);
        // About 2.1 s after the win every correct item is destroyed while the wrong one remains.
        Host.Run(2.1f);
        Assert.True(items.Where(i => i.IsAnswer).All(i => i == null));
        Assert.True(items[2] != null);
    }

    [Fact]
    public void A13_ThreeStagesOfFrames()
    {
        UICommon h = null; GameManagerA113 m = null;
        var opt = new Dictionary<string, TestA113OptionObject>();
        var frame = new Dictionary<string, Vector3>();
        Host.Build(() =>
        {
            h = Level(3);
            m = Add<GameManagerA113>("Manager");
            m.GoBoard = Add<Animator>("Board").gameObject; m.MainCamera = Camera.main;
            m.Stage2Color = new Color(1, 0, 0, 1); m.Stage3Color = new Color(0, 1, 0, 1);
            m.AnswerTips = Go("Tips"); m.TwoCircleBG = Go("TwoCircleBG");
            var stages = new[] { m.Stage1 = Go("Stage1"), m.Stage2 = Go("Stage2"), m.Stage3 = Go("Stage3") };
            // Right answers per stage: two in stage 1, three each in stages 2 and 3; index k picks
            // the frame code A, B or C.
            var rights = new[] { new[] { "TestA131FlowerS1A2", "TestA131HeartS1B3" }, new[] { "TestA131FlowerS2A2", "TestA131FlowerS2B1", "TestA131FlowerS2C3" }, new[] { "TestA131FlowerS3A2", "TestA131FlowerS3B3", "TestA131FlowerS3C3" } };
            for (int s = 0; s < 3; s++)
                for (int k = 0; k < rights[s].Length; k++)
                {
                    string code = "ABC"[k].ToString(), fname = "S" + (s + 1) + code;
                    // Frame x is -8 + 6s + 2k: S1A -8, S1B -6; S2A -2, S2B 0, S2C 2; S3A 4, S3B 6,
                    // S3C 8. Each right option sits directly below its frame at y -2.
                    float x = -8 + 6 * s + 2 * k;
                    var f = Box<TestA113Frame>(fname, P(x, 2));
                    f.GetComponent<BoxCollider2D>().isTrigger = true; f.transform.SetParent(stages[s].transform);
                    frame[fname] = f.transform.position;
                    MakeOption(rights[s][k], P(x, -2), stages[s].transform, fname, code, s + 1, true);
                }
            // An extra wrong option at (-7, -4) shares frame S1A and code A with the right one, so
            // S1As lists both candidates.
            MakeOption("TestA131FlowerS1A1", P(-7, -4), m.Stage1.transform, "S1A", "A", 1, false);
            m.S1As = new[] { opt["TestA131FlowerS1A1"].gameObject, opt["TestA131FlowerS1A2"].gameObject };
            GameObject[] G(string n) => new[] { opt[n].gameObject };
            m.S1Bs = G("TestA131HeartS1B3"); m.S2As = G("TestA131FlowerS2A2"); m.S2Bs = G("TestA131FlowerS2B1"); m.S2Cs = G("TestA131FlowerS2C3");
            m.S3As = G("TestA131FlowerS3A2"); m.S3Bs = G("TestA131FlowerS3B3"); m.S3Cs = G("TestA131FlowerS3C3");
        });
        // A local function, so the Build lambda can call it before its declaration; it stores each
        // option in opt and names the stage's match message.
        void MakeOption(string n, Vector3 p, Transform stage, string fname, string code, int s, bool answer)
        {
            var o = opt[n] = Item<TestA113OptionObject>(n, p, stage);
            o.CorrectFrameName = fname; o.CodeNumber = code; o.AmItheAnswer = answer; o.MatchMethod = "GameManagerA113_S" + s + "Match";
        }
        // Drags option n from its current position onto the centre of frame f.
        void Drop(string n, string f) => Hold(opt[n].transform.position, frame[f]);
        // Stage 1 appears between 1.4 and 1.6 s.
        Host.Run(1.4f);
        Assert.False(m.Stage1.activeSelf);
        Host.Run(0.2f);
        Assert.True(m.Stage1.activeSelf);
        var wrong = opt["TestA131FlowerS1A1"];
        // The wrong option dropped on S1B goes back to (-7, -4) within 0.6 s.
        Drop("TestA131FlowerS1A1", "S1B");
        Host.Run(0.6f);
        Assert.Equal(P(-7, -4), wrong.transform.position);
        Drop("TestA131FlowerS1A2", "S1A");
        // A right option snaps onto its frame one unit nearer the camera (z -1), and the other S1A
        // candidate is destroyed at once.
        Assert.Equal(frame["S1A"] + new Vector3(0, 0, -1), opt["TestA131FlowerS1A2"].transform.position);
        Assert.True(wrong == null);
        Drop("TestA131HeartS1B3", "S1B");
        // Between 0.95 and 1.05 s after stage 1 is complete the board gets MoveToStage2, the
        // camera takes Stage2Color and Stage2 opens, while Stage1 stays active one more second.
        Host.Run(0.95f);
        Assert.False(m.Stage2.activeSelf);
        Host.Run(0.1f);
        Assert.True(Trig(m.GoBoard, "MoveToStage2"));
        Assert.Equal((new Color(1, 0, 0, 1), true), (Camera.main.backgroundColor, m.Stage2.activeSelf));
        Assert.True(m.Stage1.activeSelf);
        Host.Run(1);
        Assert.False(m.Stage1.activeSelf);
        // Stage 2 repeats the pattern with Stage3Color; completing stage 3 wins between 0.95 and
        // 1.05 s later.
        Drop("TestA131FlowerS2A2", "S2A"); Drop("TestA131FlowerS2B1", "S2B"); Drop("TestA131FlowerS2C3", "S2C");
        Host.Run(1.05f);
        Assert.True(Trig(m.GoBoard, "MoveToStage3"));
        Assert.Equal((new Color(0, 1, 0, 1), true), (Camera.main.backgroundColor, m.Stage3.activeSelf));
        Host.Run(1);
        Assert.False(m.Stage2.activeSelf);
        Drop("TestA131FlowerS3A2", "S3A"); Drop("TestA131FlowerS3B3", "S3B"); Drop("TestA131FlowerS3C3", "S3C");
        Host.Run(0.95f);
        IqKit.NotWon(h, 3);
        Host.Run(0.1f);
        IqKit.Won(h, 3);
    }

    // Two left and two right items named "Apple" and "Pear", and the line-matching component.
    static (GameObject left, GameObject right) Lines(string finish)
    {
        var left = Go("PanelLeftGroup"); var right = Go("PanelRightGroup");
        foreach (var (n, y) in new[] { ("Apple", 1f), ("Pear", -1f) })
        {
            // Right items mirror the y of the left ones: Apple is at (-3, 1) and (3, -1), Pear at
            // (-3, -1) and (3, 1), so matching pairs cross.
            Box<Transform>(n, P(-3, y)).SetParent(left.transform);
            Box<Transform>(n, P(3, -y)).SetParent(right.transform);
        }
        var dl = Add<DragLine>("DragLine");
        dl.PanelLeftGroup = left; dl.PanelRightGroup = right; dl.FinishMethod = finish;
        // The line prefab is registered so DragLine can copy it; LineObjects finds drawn copies by
        // the Line tag.
        var lp = Add<LineRenderer>("LinePrefab"); Host.MakePrefab(lp.gameObject); dl.LinePrefab = lp;
        return (left, right);
    }

    static GameObject[] LineObjects() => Host.SceneObjects.Where(g => g.tag == "Line").ToArray();

    [Fact]
    public void A21_LineMatching()
    {
        UICommon h = null;
        Host.Build(() =>
        {
            h = Level(4);
            Add<GameManagerA21>("Manager").ImgAnswer = new[] { Ui<Image>("Img1"), Ui<Image>("Img2") };
            Lines("GameManagerA21_Win");
        });
        Host.Step();
        // (-3, 1) to (3, 1) joins Apple to Pear, so no line is kept.
        Drag(P(-3, 1), P(3, 1));
        Host.Step();
        Assert.Empty(LineObjects());
        // Both correct pairs give two lines, the first ending on the right Apple at (3, -1).
        Drag(P(-3, 1), P(3, -1));
        Drag(P(-3, -1), P(3, 1));
        var lines = LineObjects();
        Assert.Equal(2, lines.Length);
        Assert.Equal(P(3, -1), lines[0].GetComponent<LineRenderer>().GetPosition(1));
        // The finish message lands between 0.45 and 0.55 s, hiding the lines and winning the
        // level.
        Host.Run(0.45f);
        IqKit.NotWon(h, 4);
        Host.Run(0.1f);
        Assert.All(lines, l => Assert.False(l.activeSelf));
        IqKit.Won(h, 4);
    }

    [Fact]
    public void A22_TwoDescribedQuestions()
    {
        UICommon h = null; TestA22GameManager m = null;
        var items = new TestA22Item[2, 2];
        Host.Build(() =>
        {
            h = Level(5);
            m = Add<TestA22GameManager>("Manager");
            var cvs = new[] { m.CvsPhase1 = Ui<Canvas>("Phase1"), m.CvsPhase2 = Ui<Canvas>("Phase2") };
            // Two phases of two items each; the second item is correct, and both items in a phase
            // share that phase's description clip.
            for (int p = 0; p < 2; p++)
                for (int i = 0; i < 2; i++)
                {
                    var it = items[p, i] = Ui<Image>("Item" + p + i, cvs[p].transform).gameObject.AddComponent<TestA22Item>();
                    it.Child = Ui<Image>("Child", it.transform).gameObject;
                    it.IsAnswer = i == 1; it.ClipName = Clip("name" + p + i); it.ClipDescription = Clip("desc" + p);
                }
        });
        Host.Step();
        // Both phase canvases start off; phase 1 opens by 3 s.
        Assert.False(m.CvsPhase1.enabled || m.CvsPhase2.enabled);
        Host.Run(3);
        Assert.True(m.CvsPhase1.enabled);
        // A wrong click plays only that item's name and leaves phase 1 open.
        items[0, 0].OnItemClick();
        Host.Run(3.2f);
        Assert.Equal(new[] { "name00" }, Host.AudioPlays);
        Assert.True(m.CvsPhase1.enabled && !m.CvsPhase2.enabled);
        // The right click plays desc0, and phase 2 replaces phase 1 between 2.9 and 3.1 s later.
        items[0, 1].OnItemClick();
        Assert.Equal("desc0", Host.AudioPlays.Last());
        Host.Run(2.9f);
        Assert.True(m.CvsPhase1.enabled);
        Host.Run(0.2f);
        Assert.True(!m.CvsPhase1.enabled && m.CvsPhase2.enabled);
        // The right phase-2 click closes both canvases within 3.1 s and wins.
        items[1, 1].OnItemClick();
        Host.Run(3.1f);
        Assert.False(m.CvsPhase1.enabled || m.CvsPhase2.enabled);
        IqKit.Won(h, 5);
    }

    [Fact]
    public void A23_PickTheRightObject()
    {
        UICommon h = null; TestA23Manager m = null; TestA23Item[] it = null; TestA23Answer answer = null;
        Host.Build(() =>
        {
            h = Level(6);
            m = Add<TestA23Manager>("Manager");
            m.GoChoose = Go("Choose");
            it = Enumerable.Range(0, 2).Select(i =>
            {
                // Choices at (-2, 0) and (2, 0); only the second is correct.
                var x = Box<TestA23Item>("Choice" + i, P(-2 + 4 * i, 0));
                x.gameObject.AddComponent<Animator>(); x.transform.SetParent(m.GoChoose.transform);
                x.IsAnswer = i == 1; x.ClipWrong = Clip("wrong");
                return x;
            }).ToArray();
            answer = Add<TestA23Answer>("Rights"); answer.Clips = new[] { Clip("count") };
            m.GoRights = Inactive(answer.gameObject);
        });
        Host.Step();
        // A wrong tap sets NotMe and plays wrong, and Choose stays open.
        Tap(P(-2, 0));
        Assert.True(Trig(it[0].gameObject, "NotMe"));
        Assert.Equal(new[] { "wrong" }, Host.AudioPlays);
        Host.Run(1);
        Assert.True(m.GoChoose.activeSelf);
        // A right tap hides Choose and shows GoRights between 0.4 and 0.55 s later.
        Tap(P(2, 0));
        Host.Run(0.4f);
        Assert.True(m.GoChoose.activeSelf);
        Host.Run(0.15f);
        Assert.True(!m.GoChoose.activeSelf && m.GoRights.activeSelf);
        // PlaySound and Finish are called directly; PlaySound(0) plays Clips[0], and only Finish
        // wins the level.
        answer.PlaySound(0);
        Assert.Equal("count", Host.AudioPlays.Last());
        IqKit.NotWon(h, 6);
        answer.Finish();
        IqKit.Won(h, 6);
    }

    static (UICommon h, TestA31Boxes boxes, TestA31Item[] items) A31()
    {
        UICommon h = null; TestA31Boxes b = null; TestA31Item[] it = null;
        Host.Build(() =>
        {
            h = Level(7);
            b = Add<TestA31Boxes>("Boxes"); b.gameObject.AddComponent<Animator>();
            b.ClipCount = Clip("count"); b.ClipCelebrate = Clip("celebrate");
            var cv = Ui<Canvas>("Canvas");
            it = Enumerable.Range(0, 2).Select(i =>
            {
                var x = Ui<Image>("Box" + i, cv.transform).gameObject.AddComponent<TestA31Item>();
                // Two boxes on one canvas; only the second is correct.
                x.IsAnswer = i == 1; x.ClipWrong = Clip("wrong");
                return x;
            }).ToArray();
        });
        Host.Step();
        return (h, b, it);
    }

    [Fact]
    public void A31_RightBoxThenCount()
    {
        var (h, b, it) = A31();
        // The right box sets StartCount, disables its canvas and plays count; Finish then wins and
        // plays celebrate.
        it[1].OnItemClick();
        Assert.True(Trig(b.gameObject, "StartCount"));
        Assert.False(it[1].transform.parent.GetComponent<Canvas>().enabled);
        Assert.Equal("count", Host.AudioPlays.Last());
        b.Finish();
        IqKit.Won(h, 7);
        Assert.Equal("celebrate", Host.AudioPlays.Last());
    }

    [Fact]
    public void A31_WrongBoxReturnsToLevelSelect()
    {
        var (h, b, it) = A31();
        // A wrong box plays wrong; no scene is loaded at 1.9 s, level select is loaded by 2.1 s,
        // and the stored IQ index stays 7.
        it[0].OnItemClick();
        Assert.Equal("wrong", Host.AudioPlays.Last());
        Host.Run(1.9f);
        Assert.Equal("", Scene);
        Host.Run(0.2f);
        Assert.Equal("IQTest Level Select", Scene);
        Assert.Equal(7, GameData2.GetIQIndex());
    }

    [Fact]
    public void A32_Jigsaw()
    {
        UICommon h = null; TestA32GameManager m = null; TestA32Item[] pieces = null;
        Host.Build(() =>
        {
            h = Level(8);
            m = Add<TestA32GameManager>("Manager");
            m.Conparitioinssss = Go("Pieces"); m.ConparitionPad = Go("Pad");
            m.ConparitionAnimation = Inactive(Add<ConparitionAnimation>("Animation").gameObject);
            var fix = Prefab("Fix");
            pieces = Enumerable.Range(1, 8).Select(i =>
            {
                // Slot S_Pi and piece Pi share x = -9 + 2i, slots at y 2 and pieces at y -3, so
                // piece 1 starts at (-7, -3) below slot 1.
                var slot = Box<Transform>("S_P" + i, P(-9 + 2 * i, 2));
                slot.SetParent(m.ConparitionPad.transform); slot.gameObject.layer = 8;
                var p = Box<TestA32Item>("P" + i, P(-9 + 2 * i, -3));
                p.transform.SetParent(m.Conparitioinssss.transform); p.ParticleFix = fix;
                return p;
            }).ToArray();
        });
        Host.Step();
        // Piece 1 dropped on slot 2 at (-5, 2) still snaps there at z -1 and spawns one Fix
        // particle, but stays enabled and draggable.
        Hold(P(-7, -3), P(-5, 2));
        Assert.Equal(P(-5, 2) + new Vector3(0, 0, -1), pieces[0].transform.position);
        Assert.Single(IqKit.Clones("Fix"));
        Assert.True(pieces[0].enabled);
        // Dropped on empty space it returns to (-7, -3) within 0.4 s.
        Hold(P(-5, 2), P(0, -1));
        Host.Run(0.4f);
        Assert.Equal(P(-7, -3), pieces[0].transform.position);
        for (int i = 0; i < 8; i++)
        {
            Assert.False(m.ConparitionAnimation.activeSelf);
            // Target x is -7 + 2i, slot i + 1, the matching slot; a correct placement disables the
            // piece.
            Hold(pieces[i].transform.position, P(-7 + 2 * i, 2));
            Assert.False(pieces[i].enabled);
        }
        // After the eighth piece the completion animation shows and the pieces group hides; only
        // Finish on it wins.
        Assert.True(m.ConparitionAnimation.activeSelf && !m.Conparitioinssss.activeSelf);
        IqKit.NotWon(h, 8);
        m.ConparitionAnimation.GetComponent<ConparitionAnimation>().Finish();
        IqKit.Won(h, 8);
    }

    [Fact]
    public void A33_BalanceEightOranges()
    {
        UICommon h = null; TestA33GameManager m = null; TestA33Orange[] oranges = null; SpriteRenderer[] board = null;
        Host.Build(() =>
        {
            h = Level(9);
            m = Add<TestA33GameManager>("Manager");
            // An empty peek-answer list keeps the manager from needing any objects there.
            m.ClipVoiceWrong = Clip("wrong"); m.ClipVoiceWrongKeeptrying = Clip("keeptrying"); m.ObjectsPeekAnswer = new GameObject[0];
            TestA33PlaySound Voice(string n) { var v = Add<TestA33PlaySound>(n); v.ClipVoice = Clip(n); Inactive(v.gameObject); return v; }
            m.Balance1 = Voice("Balance1").gameObject; m.Balance2 = Voice("Balance2").gameObject;
            var bal = Box<TestA33Balance>("Balance", P(0, 2), 2);
            bal.GetComponent<BoxCollider2D>().isTrigger = true; bal.gameObject.AddComponent<Animator>(); bal.ClipQuestion = Clip("question");
            m.Balance = Inactive(bal.gameObject);
            m.Orange = Go("Oranges");
            // Nine oranges at x = -8 + 2i on y -3 and nine hidden board sprites; the balance is a
            // trigger at (0, 2).
            oranges = Enumerable.Range(0, 9).Select(i => Item<TestA33Orange>("Orange" + i, P(-8 + 2 * i, -3), m.Orange.transform)).ToArray();
            Inactive(m.Orange);
            board = Enumerable.Range(0, 9).Select(i => Sr(Go("OnBoard" + i), false)).ToArray();
            m.OrangesOnBoard = board.Select(b => b.gameObject).ToArray();
            // The confirm button is only placed at (7, 3) and reached by tapping, never assigned
            // to the manager.
            Box<TestA33ConfirmButton>("Confirm", P(7, 3));
        });
        // Balance1 starts with its voice between 1.9 and 2.1 s; FinishStep1 opens Balance2, and
        // FinishStep2 opens the balance and the oranges.
        Host.Run(1.9f);
        Assert.False(m.Balance1.activeSelf);
        Host.Run(0.2f);
        Assert.True(m.Balance1.activeSelf);
        Assert.Contains("Balance1", Host.AudioPlays);
        m.Balance1.GetComponent<TestA33PlaySound>().FinishStep1();
        Assert.True(m.Balance2.activeSelf);
        m.Balance2.GetComponent<TestA33PlaySound>().FinishStep2();
        Assert.True(m.Balance.activeSelf && m.Orange.activeSelf);
        Host.Step();
        // Each orange dropped on the balance is destroyed and lights one board sprite.
        for (int i = 0; i < 7; i++) Hold(oranges[i].transform.position, P(0, 2));
        Assert.Equal(7, board.Count(b => b.enabled));
        Assert.True(oranges.Take(7).All(o => o == null));
        // Confirming with seven sets Left and plays wrong; the eighth orange then gives Middle and
        // the win, and the ninth is never used.
        Tap(P(7, 3));
        Assert.True(Trig(m.Balance, "Left"));
        Assert.Equal("wrong", Host.AudioPlays.Last());
        IqKit.NotWon(h, 9);
        Hold(oranges[7].transform.position, P(0, 2));
        Tap(P(7, 3));
        Assert.True(Trig(m.Balance, "Middle"));
        IqKit.Won(h, 9);
    }

    static (UICommon h, TestA42GameManager m, SpriteRenderer[] slots, TestA42Toy[] toys) A42()
    {
        UICommon h = null; TestA42GameManager m = null; SpriteRenderer[] slots = null; TestA42Toy[] toys = null;
        Host.Build(() =>
        {
            h = Level(10);
            m = Add<TestA42GameManager>("Manager");
            m.RightShelf = Inactive(Go("RightShelf")); m.ClipVoiceError = Clip("error");
            slots = Enumerable.Range(1, 6).Select(i =>
            {
                // Slot i and toy i share x = -7 + 2i (-5 to 5), slots at y 2 tagged Finish, toys
                // at y -3 tagged Player with hidden sprites.
                var s = Box<TestA42ItemInShelf>("Slot" + i, P(-7 + 2 * i, 2));
                s.Number = i; s.tag = "Finish";
                return Sr(s.gameObject);
            }).ToArray();
            toys = Enumerable.Range(1, 6).Select(i =>
            {
                var t = Box<TestA42Toy>("Toy" + i, P(-7 + 2 * i, -3));
                t.Number = i; t.tag = "Player"; Sr(t.gameObject, false);
                return t;
            }).ToArray();
        });
        Host.Step();
        return (h, m, slots, toys);
    }

    [Fact]
    public void A42_PutTheToysBack()
    {
        var (h, m, slots, toys) = A42();
        // At 29.5 s the filled shelf is shown with the toys hidden; by 33.2 s this has swapped.
        Host.Run(29.5f);
        Assert.True(slots.All(s => s.enabled) && toys.All(t => !t.GetComponent<SpriteRenderer>().enabled));
        Host.Run(3.7f);
        Assert.True(slots.All(s => !s.enabled) && toys.All(t => t.GetComponent<SpriteRenderer>().enabled));
        for (int i = 0; i < 6; i++)
        {
            IqKit.NotWon(h, 10);
            var sprite = toys[i].GetComponent<SpriteRenderer>().sprite;
            // A toy dropped on its own slot is destroyed within 0.4 s and the slot shows the toy's
            // sprite.
            Hold(toys[i].transform.position, slots[i].transform.position);
            Host.Run(0.4f);
            Assert.True(toys[i] == null);
            Assert.True(slots[i].enabled && slots[i].sprite == sprite);
        }
        IqKit.Won(h, 10);
    }

    [Fact]
    public void A42_SwappedToysReloadTheLevel()
    {
        var (h, m, slots, toys) = A42();
        // Drags start at once, with no wait for the shelf phase.
        for (int i = 0; i < 6; i++)
        {
            // Toys 0 and 1 go to each other's slots, the rest to their own.
            Hold(toys[i].transform.position, slots[i < 2 ? 1 - i : i].transform.position);
            Host.Run(0.4f);
        }
        // A mismatch shows RightShelf, plays error and reloads Test_A_4_2 within 2.1 s without
        // winning.
        Assert.True(m.RightShelf.activeSelf);
        Assert.Equal("error", Host.AudioPlays.Last());
        IqKit.NotWon(h, 10);
        Host.Run(2.1f);
        Assert.Equal("Test_A_4_2", Scene);
    }

    static (UICommon h, TestA43GameManager m, SpriteRenderer[] boxes, TestA43Player piece) A43()
    {
        UICommon h = null; TestA43GameManager m = null; SpriteRenderer[] boxes = null; TestA43Player piece = null;
        Host.Build(() =>
        {
            h = Level(11);
            m = Add<TestA43GameManager>("Manager");
            m.GoFomular = Go("Formula"); m.ClipIntro = Clip("intro"); m.ClipWrong = Clip("wrong");
            boxes = Enumerable.Range(1, 2).Select(i =>
            {
                // Answer box 1 is at (0, 2) and box 2 at (4, 2), both hidden; the piece starts at
                // (0, -3).
                var b = Box<TestA43Answer>("TestA43Answer" + i, P(-4 + 4 * i, 2));
                b.tag = "Finish";
                return Sr(b.gameObject, false);
            }).ToArray();
            piece = Box<TestA43Player>("Piece", P(0, -3)); piece.tag = "Player"; Sr(piece.gameObject);
        });
        // The intro plays, and the formula appears between 1.9 and 2.1 s.
        Host.Run(1.9f);
        Assert.Equal("intro", Host.AudioPlays.Last());
        Assert.False(m.GoFomular.activeSelf);
        Host.Run(0.2f);
        Assert.True(m.GoFomular.activeSelf);
        return (h, m, boxes, piece);
    }

    [Fact]
    public void A43_DragInTheAnswer()
    {
        var (h, m, boxes, piece) = A43();
        var sprite = piece.GetComponent<SpriteRenderer>().sprite;
        Host.PointerDown(P(0, -3)); Host.Step();
        // While held over box 1, only box 1 is shown.
        Host.PointerMove(P(0, 2)); Host.Run(0.1f);
        Assert.True(boxes[0].enabled && !boxes[1].enabled);
        // Release destroys the piece within 0.4 s and box 1 keeps the piece's sprite, which wins
        // the level.
        Host.PointerUp(); Host.Step();
        Host.Run(0.4f);
        Assert.True(piece == null);
        Assert.True(boxes[0].enabled && boxes[0].sprite == sprite);
        IqKit.Won(h, 11);
    }

    [Fact]
    public void A43_WrongBoxReloadsTheLevel()
    {
        var (h, m, boxes, piece) = A43();
        // Dropping on box 2 plays wrong and reloads Test_A_4_3 within 2 s.
        Hold(P(0, -3), P(4, 2));
        Host.Run(0.4f);
        Assert.Equal("wrong", Host.AudioPlays.Last());
        IqKit.NotWon(h, 11);
        Host.Run(2);
        Assert.Equal("Test_A_4_3", Scene);
    }

    [Fact]
    public void A51_PickWhatFitsTheCircle()
    {
        UICommon h = null; TestA51GameManager m = null; InnerCircleOption[] opts = null; SpriteRenderer target = null;
        Host.Build(() =>
        {
            h = Level(12);
            m = Add<TestA51GameManager>("Manager"); m.ClipIntro = Clip("intro");
            var c = Add<TestA51Circle>("Circle"); c.gameObject.AddComponent<Animator>(); c.ClipWrong = Clip("wrong");
            m.Circle = c.gameObject;
            target = Add<SpriteRenderer>("Target", P(0, 2)); target.enabled = false;
            target.gameObject.AddComponent<CircleCollider2D>().radius = 1;
            opts = Enumerable.Range(0, 3).Select(i =>
            {
                // Options at x -3, 0 and 3 on y -3; only the third is correct; the target is a
                // hidden sprite at (0, 2) with a radius-1 circle collider.
                var o = Box<InnerCircleOption>("Option" + i, P(-3 + 3 * i, -3));
                o.tag = "Shop"; o.TargetObject = target.gameObject; o.IsAnswer = i == 2; Sr(o.gameObject);
                return o;
            }).ToArray();
        });
        // The circle appears between 1.9 and 2.1 s.
        Host.Run(1.9f);
        Assert.False(m.Circle.activeSelf);
        Host.Run(0.2f);
        Assert.True(m.Circle.activeSelf);
        // The wrong first option dropped on the target is destroyed and plays wrong.
        Hold(P(-3, -3), P(0, 2));
        Host.Run(0.4f);
        Assert.True(opts[0] == null);
        Assert.Equal("wrong", Host.AudioPlays.Last());
        // The right option sets Right, hides the remaining option and shows its sprite on the
        // target.
        Hold(P(3, -3), P(0, 2));
        Host.Run(0.4f);
        Assert.True(Trig(m.Circle, "Right"));
        Assert.False(opts[1].gameObject.activeSelf);
        Assert.True(target.enabled && target.sprite == opts[2].GetComponent<SpriteRenderer>().sprite);
        // The win follows roughly 8 s after that drop: not yet at +7.8 s, done by +8.4 s.
        Host.Run(7.4f);
        IqKit.NotWon(h, 12);
        Host.Run(0.6f);
        IqKit.Won(h, 12);
    }

    [Fact]
    public void A52_LineMatchingThenDemonstration()
    {
        UICommon h = null; TestA52GameManger m = null; TestA52Demonstrate[] demo = null;
        Host.Build(() =>
        {
            h = Level(13);
            m = Add<TestA52GameManger>("Manager");
            (m.PanelLeftGroup, m.PanelRightGroup) = Lines("TestA52GameManger_Demonstrate");
            m.DragLine = GameObject.Find("DragLine");
            demo = Enumerable.Range(1, 2).Select(i => { var d = Add<TestA52Demonstrate>("Demo" + i); Inactive(d.gameObject); return d; }).ToArray();
            m.GoDemonstrates = demo.Select(d => d.gameObject).ToArray();
        });
        // After both correct pairs the finish message hides both panels and all lines and opens
        // only the first demonstration.
        Host.Step();
        Drag(P(-3, 1), P(3, -1));
        Drag(P(-3, -1), P(3, 1));
        var lines = LineObjects();
        Assert.False(m.PanelLeftGroup.activeSelf || m.PanelRightGroup.activeSelf);
        Assert.All(lines, l => Assert.False(l.activeSelf));
        Assert.True(demo[0].gameObject.activeSelf && !demo[1].gameObject.activeSelf);
        // Called directly; 2.5 s later the first demo is gone and the second is open, and the
        // level is won within another 2.5 s.
        demo[0].PlaySound(); demo[0].SelfDestroy();
        Host.Run(2.5f);
        Assert.True(demo[0] == null && demo[1].gameObject.activeSelf);
        IqKit.NotWon(h, 13);
        Host.Run(2.5f);
        IqKit.Won(h, 13);
    }

    [Fact]
    public void A53_TangramStar()
    {
        UICommon h = null; TestA53T[] pieces = null; Transform[] slots = null;
        Host.Build(() =>
        {
            h = Level(14);
            var m = Add<TestA53GameManager>("Manager");
            m.GoPlayPad = Go("PlayPad"); m.GoPieces = Go("Pieces"); m.GoAnswer = Inactive(Go("Answer"));
            slots = Enumerable.Range(0, 6).Select(i =>
            {
                var s = Add<TestA53StarPiece>("Slot" + i, P(-7.5f + 3 * i, 2));
                s.gameObject.AddComponent<PolygonCollider2D>(); s.tag = "StarSlot";
                // Slots at x = -7.5 + 3i rotated 90, the last -90; a piece's 270 entry gives the
                // same orientation as -90.
                s.transform.rotation = Quaternion.Euler(0, 0, i < 5 ? 90 : -90);
                return s.transform;
            }).ToArray();
            pieces = Enumerable.Range(0, 6).Select(i =>
            {
                var p = Box<TestA53T>("T" + i, P(-7.5f + 3 * i, -3));
                p.Tag = "StarSlot";
                // Each piece's rotation component stays disabled until the piece is placed.
                var r = p.gameObject.AddComponent<TestA53TRotation>(); r.AngelList = new[] { 0f, i < 5 ? 90f : 270f }; r.enabled = false;
                return p;
            }).ToArray();
        });
        Host.Run(1);
        // Dropped at (-6, 0), between slots, piece 0 returns to (-7.5, -3).
        Hold(P(-7.5f, -3), P(-6, 0));
        Host.Run(0.4f);
        Assert.Equal(P(-7.5f, -3), pieces[0].transform.position);
        // Two taps on the same spot, then 0.6 s for the rotation to finish.
        void DoubleClick(Vector3 p) { Tap(p); Tap(p); Host.Run(0.6f); }
        for (int i = 0; i < 6; i++)
        {
            // A drop on the matching slot sets Condition1Meeted, snaps the piece onto the slot and
            // enables its rotation.
            Hold(pieces[i].transform.position, slots[i].position);
            Host.Run(0.4f);
            Assert.True(pieces[i].Condition1Meeted && pieces[i].GetComponent<TestA53TRotation>().enabled);
            Assert.Equal(slots[i].position, pieces[i].transform.position);
            DoubleClick(slots[i].position);
            IqKit.NotWon(h, 14);
            // Condition2Meeted is checked after the second double click; the level is won only
            // when all six pieces meet both conditions.
            DoubleClick(slots[i].position);
            Assert.True(pieces[i].GetComponent<TestA53TRotation>().Condition2Meeted);
        }
        IqKit.Won(h, 14);
    }

    [Fact]
    public void A61_SpotTheDifferences()
    {
        UICommon h = null; TestA61Item[] items = null; TestA61Item tree = null;
        Host.Build(() =>
        {
            h = Level(15);
            var m = Add<TestA61GameManager>("Manager");
            (m.TargetName1, m.TargetName2, m.TargetName3, m.TargetName4) = ("apple", "car", "flower", "bell");
            var fx = Prefab("Celebrate");
            TestA61Item Make(string n, Vector3 p)
            {
                var it = Add<TestA61Item>(n, p);
                it.tag = "InteractObject"; it.gameObject.AddComponent<PolygonCollider2D>(); Sr(it.gameObject);
                it.MyCircle = Sr(Go(n + "Circle", it.transform), false); it.ParticleCelebrate = fx;
                return it;
            }
            // Order is AppleL, AppleR, CarL, CarR, FlowerL, FlowerR, BellL, BellR, with left
            // copies at x = -7 + 2i and right ones at 1 + 2i.
            items = new[] { "Apple", "Car", "Flower", "Bell" }.SelectMany((n, i) => new[] { Make(n + "L", P(-7 + 2 * i, 2)), Make(n + "R", P(1 + 2 * i, 2)) }).ToArray();
            // Index i ^ 1 pairs each left copy with its right copy.
            for (int i = 0; i < 8; i++) { items[i].IsAnswer = true; items[i].MyPartner = items[i ^ 1]; items[i].ClipRight = Clip("right"); }
            tree = Make("Tree", P(0, -3)); tree.ClipWrong = Clip("wrong"); tree.ClipWrongVoice = Clip("wrongvoice");
        });
        Host.Step();
        // Sr enables every renderer, so the hidden state after the first Step comes from the
        // level, which reveals them by 2 s.
        Assert.All(items, i => Assert.False(i.GetComponent<SpriteRenderer>().enabled));
        Host.Run(2);
        Assert.All(items, i => Assert.True(i.GetComponent<SpriteRenderer>().enabled));
        Host.PointerDown(P(0, -3)); Host.Step(); Host.PointerUp();
        float maxY = 0, maxX = 0;
        // Tapping the tree, not an answer, plays wrongvoice and squashes it: x scale passes 1.1
        // while y never exceeds 1, and it is back to one within 40 frames.
        for (int f = 0; f < 40; f++) { Host.Step(); maxY = Mathf.Max(maxY, tree.transform.localScale.y); maxX = Mathf.Max(maxX, tree.transform.localScale.x); }
        Assert.Contains("wrongvoice", Host.AudioPlays);
        Assert.True(maxY <= 1f && maxX > 1.1f);
        Assert.Equal(Vector3.one, tree.transform.localScale);
        IqKit.NotWon(h, 15);
        for (int i = 0; i < 4; i++)
        {
            IqKit.NotWon(h, 15);
            // Taps AppleL, CarR, FlowerL and BellR in turn; either copy lights both circles of its
            // pair.
            Tap(items[2 * i + (i % 2)].transform.position);
            Assert.True(items[2 * i].MyCircle.enabled && items[2 * i + 1].MyCircle.enabled);
        }
        Assert.Contains("right", Host.AudioPlays);
        IqKit.Won(h, 15);
    }

    [Fact]
    public void A63_SortFallingThings()
    {
        UICommon h = null; TestA63ObjectEmmiter e = null;
        var baskets = new Dictionary<string, Vector3>();
        Host.Build(() =>
        {
            h = Level(16);
            Go("WrongPos").transform.position = P(0, -4);
            e = Add<TestA63ObjectEmmiter>("Emitter");
            e.TextHeart = Ui<Text>("Hearts"); e.ClipBreak = Clip("break"); e.ClipLoseVoice = Clip("lose");
            // Each of the six kinds has one item prefab and a basket at x = -7.5 + 3i, y -2.5,
            // with its drop point at y -3.5.
            var wrong = Prefab("Wrong"); var right = Prefab("RightFx");
            GameObject[] Kind(string type, int i)
            {
                var it = Item<TestA63Item>(type, P(0, 4), null, "Ingrediant");
                it.GetComponent<BoxCollider2D>().isTrigger = true;
                it.ItemType = type; it.GoWrong = wrong; it.PariticleRight = right; it.ClipRight = Clip("right"); it.ClipWrong = Clip("wrong");
                Host.MakePrefab(it.gameObject);
                var b = Box<TestA63Basket>("Basket" + type, P(-7.5f + 3 * i, -2.5f), 2);
                b.tag = "Finish"; b.BasketType = type; b.DropPoint = Go("Drop" + type, b.transform);
                b.DropPoint.transform.position = P(-7.5f + 3 * i, -3.5f);
                baskets[type] = b.transform.position;
                return new[] { it.gameObject };
            }
            e.GoToys = Kind("Toy", 0); e.GoClothes = Kind("Clothes", 1); e.GoFruits = Kind("Fruit", 2);
            e.GoAnimals = Kind("Animal", 3); e.GoTools = Kind("Tool", 4); e.GoVegetables = Kind("Vegetable", 5);
            e.BakestToys = GameObject.Find("BasketToy"); e.BakestClothes = GameObject.Find("BasketClothes"); e.BakestFruits = GameObject.Find("BasketFruit");
            e.BakestAnimals = GameObject.Find("BasketAnimal"); e.BakestTools = GameObject.Find("BasketTool"); e.BakestVegetables = GameObject.Find("BasketVegetable");
        });
        Host.Step();
        // The heart counter starts at 10.
        Assert.Equal("10", e.TextHeart.text);
        var seen = new HashSet<GameObject>();
        bool first = true;
        // Runs up to 3600 frames or until the clear panel shows, handling each newly seen item
        // once.
        for (int f = 0; f < 60 * 60 && !h.PanelClear.gameObject.activeSelf; f++)
        {
            Host.Step();
            var item = GameObject.FindGameObjectsWithTag("Ingrediant").FirstOrDefault(g => !seen.Contains(g));
            if (item == null) continue;
            seen.Add(item);
            System.Threading.Thread.Sleep(2);
            // The first item is tapped instead of dragged: it is destroyed and costs one heart.
            if (first)
            {
                first = false;
                Tap(item.transform.position);
                Host.Step();
                Assert.Equal("9", e.TextHeart.text);
                Assert.True(item == null);
                continue;
            }
            // Every later item is dragged into the basket of its own type.
            Hold(item.transform.position, baskets[item.GetComponent<TestA63Item>().ItemType], 2);
        }
        // Twenty-two items are expected in total, including the tapped one; after the win none
        // remain and correct sorting has cost no further hearts.
        Assert.Equal(22, seen.Count);
        IqKit.Won(h, 16);
        Host.Step();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ingrediant"));
        Assert.Equal("9", e.TextHeart.text);
    }
}
