// Stand-in host (not a Unity type): Instantiate's deep clone and the serializer's field rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace StandIn
{
    public static partial class Host
    {
        const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubAssembly = typeof(UnityEngine.Object).Assembly;

        internal static UnityEngine.Object CloneObject(UnityEngine.Object original, Transform parent, bool place, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("nothing to clone");
            var srcGo = original as GameObject ?? (original as Component)?.StandInGameObject;
            if (srcGo is null)
            {
                var copy = original.StandInShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component Src, Component Dst)>();
            GameObject root;
            BuildDepth++;
            try
            {
                root = CloneTree(srcGo, map, pairs);
                root.name = srcGo.name + "(Clone)";
                foreach (var (s, d) in pairs) CopyComponent(s, d, map);
                foreach (var (s, d) in pairs)
                {
                    try { d.StandInAfterClone(s); } catch (Exception e) { LogException(e, d.GetType().Name + ".StandInAfterClone"); }
                }
                var t = root.transform;
                if (parent != null) { t.StandInParent = parent; parent.StandInChildren.Add(t); }
                if (place) { t.position = pos; t.rotation = rot; }
            }
            finally { BuildDepth--; }
            // While an outer Host.Build is running, BuildDepth is above zero, so the clone's Awake
            // and OnEnable wait until that Build ends. In Unity, Instantiate calls Awake on an
            // active clone before it returns.
            if (BuildDepth == 0 && root.activeInHierarchy) WakePending(root);
            return (UnityEngine.Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.transform.GetType(), true);
            go.tag = src.tag;
            go.layer = src.layer;
            go.StandInActive = src.StandInActive;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            foreach (var c in src.StandInComponents.ToArray())
            {
                if (c is Transform || c.StandInDestroyed) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.StandInGameObject = go;
                go.StandInComponents.Add(d);
                if (d is MonoBehaviour m) Scripts.Add(m);
                map[c] = d;
                try { d.StandInOnAdded(); } catch (Exception e) { LogException(e, d.GetType().Name + ".StandInOnAdded"); }
                pairs.Add((c, d));
            }
            foreach (var ch in src.transform.StandInChildren.ToArray())
            {
                var cc = CloneTree(ch.StandInGameObject, map, pairs);
                cc.transform.StandInParent = go.transform;
                go.transform.StandInChildren.Add(cc.transform);
            }
            return go;
        }

        static bool IsEngineBase(Type t) =>
            t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Transform)
            || t == typeof(UnityEngine.Object) || t == typeof(object);

        static void CopyComponent(Component s, Component d, Dictionary<object, object> map)
        {
            if (s is Transform st)
            {
                var dt = (Transform)d;
                dt.StandInLocalPos = st.StandInLocalPos;
                dt.StandInLocalRot = st.StandInLocalRot;
                dt.StandInLocalScale = st.StandInLocalScale;
            }
            if (s is Behaviour sb) ((Behaviour)d).StandInIsEnabled = sb.StandInIsEnabled;
            for (var t = s.GetType(); !IsEngineBase(t); t = t.BaseType)
                CopyFields(t, s, d, map, 0);
        }

        static void CopyFields(Type t, object s, object d, Dictionary<object, object> map, int depth)
        {
            bool all = t.Assembly == stubAssembly;
            foreach (var f in t.GetFields(FieldFlags))
            {
                if (f.IsLiteral || (!all && !IsSerialized(f))) continue;
                f.SetValue(d, CopyValue(f.GetValue(s), map, all, depth));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool all, int depth)
        {
            switch (v)
            {
                case null: return null;
                case UnityEngine.Object o: return map.TryGetValue(o, out var r) ? r : o;
                case string _: return v;
                case Delegate _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, all, depth), i);
                    return na;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum) return v;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v) nl.Add(CopyValue(x, map, all, depth));
                return nl;
            }
            if (all && v is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) nd[CopyValue(e.Key, map, all, depth)] = CopyValue(e.Value, map, all, depth);
                return nd;
            }
            if (depth < 8 && IsSerializableClass(type))
            {
                var n = type.IsValueType ? RuntimeHelpers.GetUninitializedObject(type) : NewInstance(type);
                for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                    CopyFields(t, v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        static object NewInstance(Type t)
        {
            try { if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) return Activator.CreateInstance(t, true); }
            catch (Exception) { }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static bool IsSerializableClass(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
            && !(t.Namespace ?? "").StartsWith("System") && !typeof(UnityEngine.Object).IsAssignableFrom(t);

        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && ((int)f.Attributes & 0x80) == 0
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType, 0);

        static bool IsSerializableType(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return depth == 0 && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && IsSerializableType(t.GetGenericArguments()[0], 1);
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            return IsSerializableClass(t);
        }

        // As Unity's serializer: a new script's serialized strings, arrays, Lists and [Serializable] classes are never null.
        internal static void FillSerialized(object o, int depth = 0)
        {
            for (var t = o.GetType(); !IsEngineBase(t) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(FieldFlags))
                {
                    if (f.IsLiteral || !IsSerialized(f) || f.FieldType.IsValueType || f.GetValue(o) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (depth < 7 && IsSerializableClass(ft))
                    {
                        var n = NewInstance(ft);
                        FillSerialized(n, depth + 1);
                        f.SetValue(o, n);
                    }
                }
        }
    }
}
