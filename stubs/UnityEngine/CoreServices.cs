// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): time, input, camera, screen, scenes, resources and the debug log.
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public partial class Time
    {
        public static float deltaTime => Host.InFixedStep ? Host.FixedDelta : Host.DeltaTime;
        public static float time => (float)Host.TimeNow;
        public static float realtimeSinceStartup => (float)Host.RealNow;
        public static float timeScale
        {
            get => Host.TimeScale;
            set { if (value < 0f) throw new ArgumentException("time scale below zero"); Host.TimeScale = value; }
        }
        public static float fixedDeltaTime { get => Host.FixedDelta; set => Host.FixedDelta = value > 0f ? value : 0.0001f; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323,
    }

    public partial struct Touch
    {
        public int fingerId { get; set; }
    }

    public partial class Input
    {
        public static Vector3 mousePosition => Host.MousePos;
        public static bool GetMouseButtonDown(int button) => button == 0 && Host.MouseDownNow;
        public static bool GetMouseButtonUp(int button) => button == 0 && Host.MouseUpNow;
        public static bool GetMouseButton(int button) => button == 0 && Host.MouseHeld;
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 ? Host.MouseDownNow : Host.KeysDownNow.Contains(key);
        public static bool GetKeyUp(KeyCode key) => key == KeyCode.Mouse0 ? Host.MouseUpNow : Host.KeysUpNow.Contains(key);
        public static bool GetKey(KeyCode key) => key == KeyCode.Mouse0 ? Host.MouseHeld : Host.KeysHeld.Contains(key);
        /// <summary>
        /// Always zero in this stub, while Unity reports the touches currently on the device.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index)
        {
            // Any index gives a touch carrying that index as its finger id here, whereas Unity
            // throws for an index outside the current touches.
            return new Touch { fingerId = index };
        }
    }

    public partial class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public static Camera main
        {
            get
            {
                foreach (var go in Host.Objects.ToArray())
                {
                    if (go.StandInDestroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    foreach (var c in go.StandInComponents)
                        if (c is Camera cam && cam.enabled && !cam.StandInDestroyed) return cam;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ScreenToWorld(transform.position, orthographicSize, position);
        public Vector3 WorldToScreenPoint(Vector3 position) => WorldToScreen(transform.position, orthographicSize, position);

        internal static Vector3 ScreenToWorld(Vector3 cam, float size, Vector3 p)
        {
            float k = 2f * size / Screen.height;
            return new Vector3(cam.x + (p.x - Screen.width / 2f) * k, cam.y + (p.y - Screen.height / 2f) * k, cam.z + p.z);
        }
        internal static Vector3 WorldToScreen(Vector3 cam, float size, Vector3 w)
        {
            float k = Screen.height / (2f * size);
            return new Vector3((w.x - cam.x) * k + Screen.width / 2f, (w.y - cam.y) * k + Screen.height / 2f, w.z - cam.z);
        }
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4 }

    public partial class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 in this stub, while Unity reports the real size
        /// of the display or window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public partial class Resources
    {
        public static Object Load(string path)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            if (Host.ResourceObjects.TryGetValue(path, out var o) && o) return o;
            try
            {
                var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                var dir = Path.GetDirectoryName(full);
                if (Directory.Exists(dir))
                    foreach (var f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                    {
                        if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                        // Every matching file becomes a TextAsset here, whereas Unity loads the
                        // asset as the type it was imported as.
                        var ta = new TextAsset(File.ReadAllText(f));
                        ta.name = Path.GetFileName(full);
                        return ta;
                    }
            }
            catch (Exception e) { Host.LogException(e, "Resources.Load"); }
            return null;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public partial class Debug
    {
        static string Text(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Host.Write(Text(message));
        public static void LogWarning(object message) => Host.Write("Warning: " + Text(message));
        public static void LogError(object message) => Host.Write("Error: " + Text(message));
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name => _name ?? "";
    }

    public partial class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.PendingScene = sceneName ?? "";
        public static Scene GetActiveScene() => new Scene(Host.ActiveScene);
    }
}
