// Stand-in host (not a Unity type): the engine's frame loop, script messages, coroutines, invokes, activation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    public static partial class Host
    {
        internal sealed class InvokeEntry
        {
            public MonoBehaviour Owner; public string Method; public double Due; public double Rate; public bool Dead;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<GameObject> Assets = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        internal static readonly List<(UnityEngine.Object Obj, double Due)> PendingDestroy = new List<(UnityEngine.Object, double)>();
        internal static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        public static readonly Dictionary<string, UnityEngine.Object> ResourceObjects = new Dictionary<string, UnityEngine.Object>(StringComparer.OrdinalIgnoreCase);

        internal static int BuildDepth;
        internal static long Frame;
        internal static double TimeNow, RealNow;
        static double fixedAcc;
        internal static float TimeScale = 1f, FixedDelta = 0.02f, DeltaTime;
        internal static bool InFixedStep;
        internal static string PendingScene;
        internal static string ActiveScene = "";

        internal static Vector3 MousePos;
        internal static bool MouseHeld, MouseDownNow, MouseUpNow;
        static bool pendingMouseDown, pendingMouseUp;
        internal static readonly HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>(), KeysDownNow = new HashSet<KeyCode>(), KeysUpNow = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pendingKeysDown = new HashSet<KeyCode>(), pendingKeysUp = new HashSet<KeyCode>();

        const double Eps = 1e-6;
        static readonly bool echo = Environment.GetEnvironmentVariable("STANDIN_ECHO") == "1";

        internal static int IndexRef<T>(List<T> list, T item) where T : class => list.FindIndex(x => ReferenceEquals(x, item));
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = IndexRef(list, item);
            if (i >= 0) list.RemoveAt(i);
        }

        // ---- log ----
        internal static void Write(string line)
        {
            Log.Add(line);
            if (echo) Console.Error.WriteLine("[unity] " + line);
        }

        internal static void LogException(Exception e, string where)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Write("Error: " + e.GetType().Name + ": " + e.Message + (where != null ? " (in " + where + ")" : "")
                  + (echo ? "\n" + e.StackTrace : ""));
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo[]> methodCache = new Dictionary<(Type, string, int), MethodInfo[]>();

        static MethodInfo[] Candidates(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methodCache.TryGetValue(key, out var r)) return r;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argc) list.Add(mi);
            return methodCache[key] = list.ToArray();
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc, object[] args = null)
        {
            foreach (var mi in Candidates(type, name, argc))
            {
                if (args == null) return mi;
                var ps = mi.GetParameters();
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++)
                    ok = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                if (ok) return mi;
            }
            return null;
        }

        internal static bool Call(MonoBehaviour m, string method)
        {
            var c = Candidates(m.GetType(), method, 0);
            if (c.Length == 0) return false;
            try
            {
                var r = c[0].Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
                // Any message whose method returns an IEnumerator is run here as a coroutine,
                // including Awake and Update. Unity runs only some messages that way, such as
                // Start, and states that Awake and Update cannot be coroutines.
                if (r is IEnumerator e && !m.StandInDestroyed) StartRoutine(m, e);
            }
            catch (Exception e) { LogException(e, m.GetType().Name + "." + method); }
            return true;
        }

        static bool CanUpdate(MonoBehaviour m) =>
            !m.StandInDestroyed && m.StandInStarted && m.StandInIsEnabled && m.StandInGameObject != null
            && !m.StandInGameObject.StandInAsset && m.StandInGameObject.activeInHierarchy;

        // ---- activation ----
        internal static void WakeScript(MonoBehaviour m)
        {
            if (!m.StandInAwoken)
            {
                m.StandInAwoken = true;
                Call(m, "Awake");
            }
            if (m.StandInDestroyed || !m.StandInGameObject.activeInHierarchy) return;
            if (m.StandInIsEnabled && !m.StandInOnEnableSent)
            {
                m.StandInOnEnableSent = true;
                Call(m, "OnEnable");
            }
            if (!m.StandInStarted && !m.StandInStartQueued)
            {
                m.StandInStartQueued = true;
                PendingStart.Add(m);
            }
        }

        static bool NeedsWake(MonoBehaviour m) =>
            !m.StandInDestroyed && m.StandInGameObject != null && !m.StandInGameObject.StandInAsset
            && m.StandInGameObject.activeInHierarchy
            && (!m.StandInAwoken || (m.StandInIsEnabled && !m.StandInOnEnableSent));

        internal static void WakePending(GameObject root)
        {
            IEnumerable<MonoBehaviour> list = root == null
                ? Scripts.ToArray()
                : Tree(root).SelectMany(g => g.StandInComponents.OfType<MonoBehaviour>()).OrderBy(m => m.StandInId).ToArray();
            foreach (var m in list)
                if (NeedsWake(m)) WakeScript(m);
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            var r = new List<GameObject>();
            void Walk(GameObject g) { r.Add(g); foreach (var c in g.transform.StandInChildren.ToArray()) Walk(c.StandInGameObject); }
            Walk(go);
            return r;
        }

        static List<GameObject> ActiveTree(GameObject go)
        {
            var r = new List<GameObject>();
            void Walk(GameObject g) { if (!g.StandInActive && !ReferenceEquals(g, go)) return; r.Add(g); foreach (var c in g.transform.StandInChildren.ToArray()) Walk(c.StandInGameObject); }
            Walk(go);
            return r;
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || go.StandInAsset) return;
            var tree = ActiveTree(go);
            if (now)
            {
                foreach (var g in tree)
                    foreach (var c in g.StandInComponents.ToArray())
                    {
                        if (c.StandInDestroyed || !g.activeInHierarchy) continue;
                        try { c.StandInActiveChanged(true); } catch (Exception e) { LogException(e, c.GetType().Name); }
                        if (BuildDepth == 0 && c is MonoBehaviour m && NeedsWake(m)) WakeScript(m);
                    }
            }
            else
            {
                foreach (var g in tree)
                    foreach (var c in g.StandInComponents.ToArray())
                    {
                        if (c is MonoBehaviour m)
                        {
                            if (m.StandInOnEnableSent) { m.StandInOnEnableSent = false; Call(m, "OnDisable"); }
                            StopRoutines(m, _ => true);
                        }
                        try { c.StandInActiveChanged(false); } catch (Exception e) { LogException(e, c.GetType().Name); }
                    }
            }
        }

        internal static void EnabledChanged(MonoBehaviour m)
        {
            var go = m.StandInGameObject;
            if (go == null || go.StandInAsset || m.StandInDestroyed || !m.StandInAwoken || !go.activeInHierarchy) return;
            if (m.StandInIsEnabled && !m.StandInOnEnableSent)
            {
                m.StandInOnEnableSent = true;
                Call(m, "OnEnable");
                if (!m.StandInStarted && !m.StandInStartQueued) { m.StandInStartQueued = true; PendingStart.Add(m); }
            }
            else if (!m.StandInIsEnabled && m.StandInOnEnableSent)
            {
                m.StandInOnEnableSent = false;
                Call(m, "OnDisable");
            }
        }

        internal static void Reparent(Transform t, Transform p, bool stays)
        {
            if (ReferenceEquals(t.StandInParent, p)) return;
            if (p != null && p.IsChildOf(t)) { Write("Error: cannot parent a transform under itself or its child"); return; }
            var go = t.StandInGameObject;
            var wp = t.position; var wr = t.rotation; var ws = t.lossyScale;
            bool was = go.activeInHierarchy;
            if (t.StandInParent != null) RemoveRef(t.StandInParent.StandInChildren, t);
            t.StandInParent = p;
            p?.StandInChildren.Add(t);
            if (stays)
            {
                t.position = wp;
                t.rotation = wr;
                t.localScale = p == null ? ws : CoreMath.Divide(ws, p.lossyScale);
            }
            ActivityChanged(go, was);
        }

        internal static RectTransform MakeRect(GameObject go)
        {
            var old = go.StandInTransform;
            var r = new RectTransform
            {
                StandInGameObject = go, StandInLocalPos = old.StandInLocalPos, StandInLocalRot = old.StandInLocalRot,
                StandInLocalScale = old.StandInLocalScale, StandInParent = old.StandInParent,
            };
            r.StandInChildren.AddRange(old.StandInChildren);
            foreach (var c in r.StandInChildren) c.StandInParent = r;
            if (old.StandInParent != null) old.StandInParent.StandInChildren[old.StandInParent.StandInChildren.FindIndex(x => ReferenceEquals(x, old))] = r;
            go.StandInComponents[go.StandInComponents.FindIndex(x => ReferenceEquals(x, old))] = r;
            go.StandInTransform = r;
            old.StandInDestroyed = true;
            return r;
        }

        // ---- frame phases ----
        static void FixedSteps()
        {
            fixedAcc += DeltaTime;
            int guard = 0;
            // Neither the fixed-step count nor DeltaTime is capped here, unlike Unity's
            // Time.maximumDeltaTime. For example, Step(1f) with FixedDelta 0.02 runs 50
            // FixedUpdate and physics steps in one frame, and the only limit is the 100000-step
            // guard.
            while (fixedAcc >= FixedDelta - Eps && guard++ < 100000)
            {
                fixedAcc -= FixedDelta;
                InFixedStep = true;
                try
                {
                    foreach (var m in Scripts.ToArray())
                        if (CanUpdate(m)) Call(m, "FixedUpdate");
                    try { Physics2D.StandInStep(FixedDelta); } catch (Exception e) { LogException(e, "Physics2D"); }
                }
                finally { InFixedStep = false; }
            }
        }

        static void RunStarts()
        {
            foreach (var m in PendingStart.ToArray())
            {
                if (m.StandInDestroyed) { Host.RemoveRef(PendingStart, m); continue; }
                if (m.StandInStarted) { Host.RemoveRef(PendingStart, m); continue; }
                var go = m.StandInGameObject;
                if (!m.StandInIsEnabled || go == null || go.StandInAsset || !go.activeInHierarchy) continue;
                Host.RemoveRef(PendingStart, m);
                m.StandInStartQueued = false;
                m.StandInStarted = true;
                Call(m, "Start");
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e)
        {
            var go = m.StandInGameObject;
            if (m.StandInDestroyed || go == null || go.StandInAsset || !go.activeInHierarchy)
            {
                Write("Error: coroutine not started, '" + m.name + "' is not active in the scene");
                return null;
            }
            var co = new Coroutine { StandInOwner = m };
            co.StandInStack.Push(e);
            Coroutines.Add(co);
            Resume(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            while (!co.StandInDone)
            {
                if (co.StandInStack.Count == 0) { Finish(co); return; }
                var top = co.StandInStack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e, co.StandInOwner.GetType().Name + " coroutine");
                    Finish(co);
                    return;
                }
                if (co.StandInDone) return;
                if (!moved) { co.StandInStack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        co.StandInWaitUntil = TimeNow + w.StandInSeconds;
                        co.StandInResumeFrame = Frame + 1;
                        return;
                    case Coroutine c:
                        if (c.StandInDone) continue;
                        co.StandInWaitingFor = c;
                        c.StandInWaiters.Add(co);
                        return;
                    case IEnumerator inner:
                        co.StandInStack.Push(inner);
                        continue;
                    // Any other yielded value, such as null, is treated as a one-frame wait and
                    // resumes after the next frame's Update. Unity gives some yield instructions
                    // their own timing.
                    default:
                        co.StandInWaitUntil = 0;
                        co.StandInResumeFrame = Frame + 1;
                        return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.StandInDone = true;
            foreach (var w in co.StandInWaiters.ToArray())
                if (!w.StandInDone && w.StandInWaitingFor == co)
                {
                    w.StandInWaitingFor = null;
                    Resume(w);
                }
            co.StandInWaiters.Clear();
        }

        internal static void StopRoutines(MonoBehaviour m, Func<Coroutine, bool> which)
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co.StandInDone || !ReferenceEquals(co.StandInOwner, m) || !which(co)) continue;
                co.StandInDone = true;
                foreach (var w in co.StandInWaiters)
                    if (w.StandInWaitingFor == co) { w.StandInWaitingFor = null; w.StandInResumeFrame = Frame + 1; }
                co.StandInWaiters.Clear();
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co.StandInDone) continue;
                if (co.StandInOwner.StandInDestroyed) { co.StandInDone = true; continue; }
                if (co.StandInWaitingFor != null || Frame < co.StandInResumeFrame || TimeNow + Eps < co.StandInWaitUntil) continue;
                co.StandInWaitUntil = 0;
                Resume(co);
            }
            Coroutines.RemoveAll(c => c.StandInDone);
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour m, string method, float time, float rate)
        {
            if (m.StandInDestroyed) return;
            Invokes.Add(new InvokeEntry { Owner = m, Method = method, Due = TimeNow + Math.Max(0f, time), Rate = rate });
        }

        static void RunInvokes()
        {
            foreach (var e in Invokes.ToArray())
            {
                int guard = 0;
                while (!e.Dead && e.Due <= TimeNow + Eps && guard++ < 10000)
                {
                    if (e.Owner.StandInDestroyed) { e.Dead = true; break; }
                    if (e.Rate < 0) e.Dead = true;
                    else e.Due += e.Rate > 0 ? e.Rate : 0;
                    if (!Call(e.Owner, e.Method))
                        Write("Error: Invoke found no method " + e.Owner.GetType().Name + "." + e.Method);
                    if (e.Rate <= 0) break;
                }
            }
            Invokes.RemoveAll(e => e.Dead);
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(UnityEngine.Object o, float t)
        {
            if (o is null || o.StandInDestroyed) return;
            var go = o as GameObject ?? (o as Component)?.StandInGameObject;
            if (go != null && go.StandInAsset) { Write("Error: an asset cannot be destroyed"); return; }
            PendingDestroy.Add((o, TimeNow + Math.Max(0f, t)));
        }

        static void RunDestroys()
        {
            for (int guard = 0; guard < 1000; guard++)
            {
                var due = PendingDestroy.Where(p => p.Due <= TimeNow + Eps).ToList();
                if (due.Count == 0) break;
                PendingDestroy.RemoveAll(p => p.Due <= TimeNow + Eps);
                foreach (var p in due) DestroyNow(p.Obj);
            }
            PendingDestroy.RemoveAll(p => p.Obj.StandInDestroyed);
        }

        internal static void DestroyNow(UnityEngine.Object o)
        {
            if (o is null || o.StandInDestroyed) return;
            switch (o)
            {
                case GameObject g: DestroyGameObject(g); break;
                case Transform _: Write("Error: a Transform goes only with its object"); break;
                case Component c: DestroyComponent(c); break;
                default: o.StandInDestroyed = true; break;
            }
        }

        internal static void DestroyGameObject(GameObject g)
        {
            var all = Tree(g).ToList();
            if (!g.StandInAsset)
            {
                foreach (var x in all)
                    if (x.activeInHierarchy)
                        foreach (var c in x.StandInComponents.ToArray())
                            if (c is MonoBehaviour m && m.StandInOnEnableSent) { m.StandInOnEnableSent = false; Call(m, "OnDisable"); }
                foreach (var x in all)
                    foreach (var c in x.StandInComponents.ToArray())
                        if (c is MonoBehaviour m && m.StandInAwoken && !m.StandInDestroyed) Call(m, "OnDestroy");
            }
            var t = g.transform;
            if (t.StandInParent != null) RemoveRef(t.StandInParent.StandInChildren, t);
            t.StandInParent = null;
            foreach (var x in all)
            {
                x.StandInDestroyed = true;
                foreach (var c in x.StandInComponents)
                {
                    c.StandInDestroyed = true;
                    if (c is MonoBehaviour m) Kill(m);
                }
                Host.RemoveRef(Objects, x);
                Host.RemoveRef(Assets, x);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour m)
            {
                if (m.StandInOnEnableSent) { m.StandInOnEnableSent = false; Call(m, "OnDisable"); }
                if (m.StandInAwoken) Call(m, "OnDestroy");
                Kill(m);
            }
            c.StandInDestroyed = true;
            if (c.StandInGameObject != null) RemoveRef(c.StandInGameObject.StandInComponents, c);
        }

        internal static void Kill(MonoBehaviour m)
        {
            foreach (var co in Coroutines) if (ReferenceEquals(co.StandInOwner, m)) co.StandInDone = true;
            foreach (var e in Invokes) if (ReferenceEquals(e.Owner, m)) e.Dead = true;
            Host.RemoveRef(Scripts, m);
            Host.RemoveRef(PendingStart, m);
            m.StandInStartQueued = false;
        }

        // ---- scenes ----
        static void LoadNow(string name)
        {
            foreach (var go in Objects.ToArray())
                if (!go.StandInDestroyed && go.transform.StandInParent == null && !go.StandInKeep)
                    DestroyGameObject(go);
            PendingDestroy.RemoveAll(p => p.Obj.StandInDestroyed);
            ActiveScene = name;
            if (SceneBuilders.TryGetValue(name, out var builder))
            {
                try { Build(builder); }
                catch (Exception e) { LogException(e, "scene builder " + name); }
            }
        }
    }
}
