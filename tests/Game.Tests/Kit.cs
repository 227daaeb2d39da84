// Shared test helpers: a fresh world per test and the pieces most scenes need.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base for every test class: xUnit builds a new instance per test, so this constructor runs before
/// each test and gives it its own data directory, a reset host and the starting static state.
/// Parallel runs are switched off for the assembly because these statics and the environment
/// variable are shared by all tests.
/// </summary>
public abstract class GameTest
{
    // The game's static run state as the program starts, put back before each test.
    static readonly (FieldInfo, object)[] Statics = Array.ConvertAll(
        Array.FindAll(typeof(GameData2).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic),
            f => !f.IsLiteral && !f.IsInitOnly).Concat(
        typeof(NotificationCenter).GetFields(BindingFlags.Static | BindingFlags.NonPublic)).ToArray(),
        f => (f, f.GetValue(null) is NotificationCenter ? null : f.GetValue(null)));

    protected GameTest()
    {
        // A new GUID in "N" format (32 hex digits, no dashes) keeps each test's files apart from
        // every other run.
        var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // The directory is created first, so anything that reads GAME_DATA_DIR finds a folder that
        // already exists.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Host.Reset();
        // Writes back each captured static. Fields that held a NotificationCenter were captured as
        // null, so a center from an earlier test is dropped rather than reused.
        foreach (var (f, v) in Statics) f.SetValue(null, v);
    }

    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    public static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Compares whole names, so Count("Spark") does not count an instance named "Spark(Clone)".
    /// </summary>
    public static int Count(string name) => System.Linq.Enumerable.Count(Host.SceneObjects, o => o.name == name);

    public static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The position is set after creation with no parent, so it is a world position.
    /// </summary>
    public static T Add<T>(string name, Vector3 position) where T : Component
    {
        var c = Go(name).AddComponent<T>();
        c.transform.position = position;
        return c;
    }

    public static AudioClip Clip(string name, float seconds = 0.5f)
    {
        // Mono clip at 44100 Hz with the sample count truncated: 0.5 s gives 22050 samples and 0.3
        // s gives 13230.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    // Blank clips as the host's assets under Audio/<name>, where AudioManager loads its effects.
    public static void Effects(params string[] names)
    {
        // Uses assignment rather than Add, so registering the same name twice keeps the later clip
        // instead of throwing.
        foreach (var n in names) Host.ResourceObjects["Audio/" + n] = Clip(n);
    }

    public static SoundManager Sound()
    {
        // All four sources sit on one object. Tests tell them apart by the field, for example
        // efxSource against efxSourceLong.
        var s = Add<SoundManager>("SoundManager");
        s.efxSourceLong = s.gameObject.AddComponent<AudioSource>();
        s.efxSource = s.gameObject.AddComponent<AudioSource>();
        s.musicSource = s.gameObject.AddComponent<AudioSource>();
        s.efxSourceChannel2 = s.gameObject.AddComponent<AudioSource>();
        return s;
    }

    public static Camera Cam()
    {
        // z = -10 places the camera in front of objects at z = 0. The "MainCamera" tag is what
        // Camera.main looks for.
        var c = Add<Camera>("Main Camera", new Vector3(0, 0, -10));
        c.tag = "MainCamera";
        // An orthographic size of 5.4 shows 10.8 world units from top to bottom.
        c.orthographicSize = 5.4f;
        return c;
    }

    public static T Ui<T>(string name, Transform parent = null) where T : Component
    {
        // The RectTransform is passed to the constructor so the object is a UI element before any
        // UI component is added.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    public static Button Btn(string name, Transform parent = null)
    {
        var b = Ui<Image>(name, parent).gameObject.AddComponent<Button>();
        return b;
    }

    /// <summary>
    /// Panels start disabled unless asked otherwise, matching menus that open later.
    /// </summary>
    public static Canvas Panel(string name, bool enabled = false)
    {
        var c = Ui<Canvas>(name);
        c.enabled = enabled;
        return c;
    }

    public static T Box<T>(string name, Vector3 position, float size = 1f) where T : Component
    {
        var go = Go(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        // A Transform cannot be added a second time, so asking for Transform returns the existing
        // one. Any other type is added next to the square trigger-less collider.
        return typeof(T) == typeof(Transform) ? (T)(object)go.transform : go.AddComponent<T>();
    }

    public static void Tap(Vector3 p)
    {
        // Each pointer change is followed by its own Step, so press and release land in separate
        // frames.
        Host.PointerDown(p);
        Host.Step();
        Host.PointerUp();
        Host.Step();
    }

    public static void Drag(Vector3 from, Vector3 to, int steps = 6)
    {
        Host.PointerDown(from);
        Host.Step();
        // Moves run from 1/steps to steps/steps of the way. With the default 6, the pointer visits
        // 1/6 through 6/6 and ends exactly on the target, for steps + 2 frames in all.
        for (int i = 1; i <= steps; i++)
        {
            Host.PointerMove(Vector3.Lerp(from, to, i / (float)steps));
            Host.Step();
        }
        Host.PointerUp();
        Host.Step();
    }

    // Inspector values of [SerializeField] private fields, set as the scene file would: name, value, ...
    public static void Set(object o, params object[] kv)
    {
        // Reads name/value pairs two at a time. Names are looked up on the object's runtime type,
        // public or not.
        for (int i = 0; i < kv.Length; i += 2)
            o.GetType().GetField((string)kv[i], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, kv[i + 1]);
    }

    public static void Post(string name, object data = null)
    {
        // Posts through the default center with a null sender.
        NotificationCenter.DefaultCenter().PostNotification(null, name, data);
    }
}
