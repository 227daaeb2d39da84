// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, scripts and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public partial class Object
    {
        static int nextId;
        string _name = "";
        internal bool StandInDestroyed;
        internal int StandInId = ++nextId;

        public Object() { }

        public virtual string name { get => _name; set => _name = value ?? ""; }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && StandInDestroyed;
        public override int GetHashCode() => StandInId;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.StandInDestroyed, bn = b is null || b.StandInDestroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object exists) => !(exists is null) && !exists.StandInDestroyed;

        internal Object StandInShallowCopy()
        {
            var c = (Object)MemberwiseClone();
            c.StandInId = ++nextId;
            c.StandInDestroyed = false;
            return c;
        }

        public static Object Instantiate(Object original) => Host.CloneObject(original, null, false, default, default);
        public static T Instantiate<T>(T original) where T : Object => (T)Host.CloneObject(original, null, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.CloneObject(original, null, true, position, rotation);

        public static void Destroy(Object obj) => Host.ScheduleDestroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Host.ScheduleDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            go.transform.root.gameObject.StandInKeep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Host.Objects.ToArray())
            {
                if (go.StandInDestroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go.StandInComponents)
                    if (type.IsInstanceOfType(c) && !c.StandInDestroyed) return c;
            }
            return null;
        }
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> StandInComponents = new List<Component>();
        internal Transform StandInTransform;
        internal bool StandInActive = true, StandInAsset, StandInKeep;
        string _tag = "Untagged";

        public GameObject(string name) : this(name, (Type[])null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = false;
            if (components != null)
                foreach (var t in components) if (t != null && typeof(RectTransform).IsAssignableFrom(t)) rect = true;
            StandInInit(rect ? new RectTransform() : new Transform());
            if (components != null)
                foreach (var t in components)
                    if (t != null && !typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, Type transformType, bool standInClone)
        {
            this.name = name;
            StandInInit((Transform)Activator.CreateInstance(transformType, true));
        }
        void StandInInit(Transform t)
        {
            StandInTransform = t;
            t.StandInGameObject = this;
            StandInComponents.Add(t);
            Host.Objects.Add(this);
        }

        public Transform transform => StandInTransform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws a UnityException when a tag
        /// that is not defined in the project is assigned.
        /// </summary>
        public string tag { get => _tag; set => _tag = value ?? "Untagged"; }
        public bool activeSelf => StandInActive;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = StandInTransform; t != null; t = t.StandInParent)
                    if (!t.StandInGameObject.StandInActive) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (StandInActive == value || StandInDestroyed) return;
            bool was = activeInHierarchy;
            StandInActive = value;
            Host.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(StandInTransform is RectTransform)) return Host.MakeRect(this);
                return componentType.IsInstanceOfType(StandInTransform) ? StandInTransform : null;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.StandInGameObject = this;
            StandInComponents.Add(c);
            Host.FillSerialized(c);
            if (c is MonoBehaviour m && !StandInAsset) Host.Scripts.Add(m);
            try { c.StandInOnAdded(); } catch (Exception e) { Host.LogException(e, componentType.Name + ".StandInOnAdded"); }
            if (!StandInAsset && Host.BuildDepth == 0 && activeInHierarchy && c is MonoBehaviour mb) Host.WakeScript(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in StandInComponents) if (c is T t) return t;
            return default;
        }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in StandInComponents) if (c is T t) r.Add(t);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var r = new List<T>();
            Collect(this, includeInactive, r, true);
            return r.Count > 0 ? r[0] : default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var r = new List<T>();
            Collect(this, includeInactive, r, false);
            return r.ToArray();
        }
        static bool Collect<T>(GameObject go, bool inactive, List<T> r, bool first)
        {
            if (!inactive && !go.activeInHierarchy) return false;
            foreach (var c in go.StandInComponents)
                if (c is T t) { r.Add(t); if (first) return true; }
            foreach (var ch in go.StandInTransform.StandInChildren)
                if (Collect(ch.StandInGameObject, inactive, r, first) && first) return true;
            return false;
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (var go in Host.Objects.ToArray())
                    if (!go.StandInDestroyed && go.name == name && go.activeInHierarchy) return go;
                return null;
            }
            bool rootOnly = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in Host.Objects.ToArray())
            {
                if (go.StandInDestroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                var t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.StandInParent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && (!rootOnly || t.StandInParent == null)) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined simply matches nothing here and gives null, unlike Unity,
        /// which throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (var go in Host.Objects.ToArray())
                if (!go.StandInDestroyed && go._tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var r = new List<GameObject>();
            foreach (var go in Host.Objects.ToArray())
                if (!go.StandInDestroyed && go._tag == tag && go.activeInHierarchy) r.Add(go);
            return r.ToArray();
        }
    }

    public partial class Component : Object
    {
        internal GameObject StandInGameObject;

        public GameObject gameObject => StandInGameObject;
        public Transform transform => StandInGameObject?.StandInTransform;
        public string tag { get => StandInGameObject.tag; set => StandInGameObject.tag = value; }
        public override string name
        {
            get => StandInGameObject is null ? base.name : StandInGameObject.name;
            set { if (StandInGameObject is null) base.name = value; else StandInGameObject.name = value; }
        }
        public T GetComponent<T>() => StandInGameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => StandInGameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => StandInGameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => StandInGameObject.GetComponentsInChildren<T>(includeInactive);

        internal virtual void StandInAfterClone(Component original) { }
        internal virtual void StandInOnAdded() { }
        internal virtual void StandInActiveChanged(bool active) { }
    }

    public partial class Behaviour : Component
    {
        internal bool StandInIsEnabled = true;
        public bool enabled
        {
            get => StandInIsEnabled;
            set
            {
                if (StandInIsEnabled == value) return;
                StandInIsEnabled = value;
                try { StandInEnabledChanged(); } catch (Exception e) { Host.LogException(e, GetType().Name + ".enabled"); }
                if (this is MonoBehaviour m) Host.EnabledChanged(m);
            }
        }
        public bool isActiveAndEnabled => StandInIsEnabled && StandInGameObject != null && StandInGameObject.activeInHierarchy;
        internal virtual void StandInEnabledChanged() { }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool StandInAwoken, StandInStarted, StandInStartQueued, StandInOnEnableSent;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("no routine");
            return Host.StartRoutine(this, routine);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var mi = Host.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (mi == null && value == null) mi = Host.FindMethod(GetType(), methodName, 1);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                Debug.LogError("no coroutine named " + methodName);
                return null;
            }
            var e = (IEnumerator)mi.Invoke(this, mi.GetParameters().Length == 0 ? null : new[] { value });
            return Host.StartRoutine(this, e);
        }

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);

        public static void print(object message) => Debug.Log(message);
    }

    public partial class YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour StandInOwner;
        internal readonly Stack<IEnumerator> StandInStack = new Stack<IEnumerator>();
        internal double StandInWaitUntil;
        internal long StandInResumeFrame;
        internal Coroutine StandInWaitingFor;
        internal readonly List<Coroutine> StandInWaiters = new List<Coroutine>();
        internal bool StandInDone;
        internal Coroutine() { }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float StandInSeconds;
        public WaitForSeconds(float seconds) { StandInSeconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed partial class SerializeField : Attribute { }

    public abstract partial class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public partial class TooltipAttribute : PropertyAttribute
    {
        /// <summary>
        /// The tooltip text is dropped in this stub, whereas Unity keeps it in the attribute's
        /// public tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    public partial class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
