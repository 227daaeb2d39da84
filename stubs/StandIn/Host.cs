// Stand-in host (not a Unity type): what the tests and the example use to drive the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StandIn
{
    public static partial class Host
    {
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> AudioPlays = new List<string>();
        public static readonly List<(string Method, object[] Args)> AndroidCalls = new List<(string Method, object[] Args)>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static int QuitCount;
        public static readonly List<string> UiKitSounds = new List<string>();
        public static readonly List<(Animator Animator, string Trigger)> Triggers = new List<(Animator Animator, string Trigger)>();

        public static float RealTime => (float)RealNow;

        public static IEnumerable<GameObject> SceneObjects => Objects.Where(o => !o.StandInDestroyed).ToArray();

        public static void Step(float dt = 1f / 60f)
        {
            if (dt < 0f) throw new ArgumentOutOfRangeException(nameof(dt));
            Frame++;
            DeltaTime = dt * TimeScale;
            TimeNow += DeltaTime;
            RealNow += dt;

            MouseDownNow = pendingMouseDown; MouseUpNow = pendingMouseUp;
            pendingMouseDown = pendingMouseUp = false;
            KeysDownNow.Clear(); KeysDownNow.UnionWith(pendingKeysDown); pendingKeysDown.Clear();
            KeysUpNow.Clear(); KeysUpNow.UnionWith(pendingKeysUp); pendingKeysUp.Clear();

            FixedSteps();
            RunStarts();
            // Only Update is sent in this frame loop; LateUpdate is never called, unlike Unity,
            // which calls it on every active, enabled script after all Update calls.
            foreach (var m in Scripts.ToArray())
                if (CanUpdate(m)) Call(m, "Update");
            RunCoroutines();
            RunInvokes();
            try { DG.Tweening.DOTween.StandInUpdate(DeltaTime); } catch (Exception e) { LogException(e, "DOTween"); }
            RunDestroys();
            if (PendingScene != null)
            {
                var s = PendingScene;
                PendingScene = null;
                LoadNow(s);
            }
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++) Step(dt);
        }

        public static void PointerDown(Vector3 world)
        {
            MousePos = ToScreen(world);
            MouseHeld = true;
            pendingMouseDown = true;
        }
        public static void PointerMove(Vector3 world) => MousePos = ToScreen(world);
        public static void PointerUp()
        {
            MouseHeld = false;
            pendingMouseUp = true;
        }
        public static void KeyDown(KeyCode k) { KeysHeld.Add(k); pendingKeysDown.Add(k); }
        public static void KeyUp(KeyCode k) { KeysHeld.Remove(k); pendingKeysUp.Add(k); }

        static Vector3 ToScreen(Vector3 world)
        {
            var cam = Camera.main;
            var p = cam != null ? cam.WorldToScreenPoint(world) : Camera.WorldToScreen(new Vector3(0f, 0f, -10f), 5f, world);
            return new Vector3(p.x, p.y, 0f);
        }

        public static void Build(Action build)
        {
            BuildDepth++;
            try { build(); }
            finally
            {
                BuildDepth--;
                if (BuildDepth == 0) WakePending(null);
            }
        }

        public static GameObject MakePrefab(GameObject go, string resourcesPath = null)
        {
            if (go is null) throw new ArgumentNullException(nameof(go));
            var t = go.transform;
            if (t.StandInParent != null) { Host.RemoveRef(t.StandInParent.StandInChildren, t); t.StandInParent = null; }
            foreach (var g in Tree(go))
            {
                g.StandInAsset = true;
                Host.RemoveRef(Objects, g);
                if (IndexRef(Assets, g) < 0) Assets.Add(g);
                foreach (var c in g.StandInComponents) if (c is MonoBehaviour m) Kill(m);
            }
            if (resourcesPath != null) ResourceObjects[resourcesPath.Replace('\\', '/').Trim('/')] = go;
            return go;
        }

        public static void RegisterScene(string name, Action builder) => SceneBuilders[name] = builder;

        /// <summary>
        /// When no script on the object has a matching method, this stub skips it silently, unlike
        /// Unity's SendMessage, which by default requires a receiver and logs an error.
        /// </summary>
        public static void SendMessage(GameObject go, string method, params object[] args)
        {
            if (go is null || go.StandInDestroyed) return;
            args ??= Array.Empty<object>();
            foreach (var c in go.StandInComponents.ToArray())
            {
                if (!(c is MonoBehaviour m) || m.StandInDestroyed) continue;
                var mi = FindMethod(m.GetType(), method, args.Length, args);
                if (mi == null) continue;
                try { mi.Invoke(m, System.Reflection.BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null); }
                catch (Exception e) { LogException(e, m.GetType().Name + "." + method); }
            }
        }

        public static void Reset()
        {
            PendingScene = null;
            BuildDepth = 0;
            foreach (var go in Objects.ToArray())
                if (!go.StandInDestroyed && go.transform.StandInParent == null)
                {
                    try { DestroyGameObject(go); } catch (Exception e) { LogException(e, "Reset"); }
                }
            foreach (var go in Objects.ToArray().Concat(Assets))
            {
                go.StandInDestroyed = true;
                foreach (var c in go.StandInComponents) c.StandInDestroyed = true;
            }
            Objects.Clear(); Assets.Clear(); Scripts.Clear(); PendingStart.Clear();
            Coroutines.Clear(); Invokes.Clear(); PendingDestroy.Clear();
            SceneBuilders.Clear(); ResourceObjects.Clear();
            ActiveScene = "";
            MousePos = default; MouseHeld = MouseDownNow = MouseUpNow = pendingMouseDown = pendingMouseUp = false;
            KeysHeld.Clear(); KeysDownNow.Clear(); KeysUpNow.Clear(); pendingKeysDown.Clear(); pendingKeysUp.Clear();
            TimeNow = RealNow = 0; Frame = 0; fixedAcc = 0;
            TimeScale = 1f; FixedDelta = 0.02f; DeltaTime = 0f; InFixedStep = false;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Physics2D.StandInReset();
            DG.Tweening.DOTween.StandInReset();
            UnityEngine.EventSystems.EventSystem.StandInReset();
            PlayerPrefs.StandInReload();
            Log.Clear(); AudioPlays.Clear(); AndroidCalls.Clear(); OpenedUrls.Clear(); QuitCount = 0;
            UiKitSounds.Clear(); Triggers.Clear();
        }
    }
}
