// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, JsonUtility and Application (storage and app calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public partial class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "kids-game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url) { StandIn.Host.OpenedUrls.Add(url); }

        public static void Quit() { StandIn.Host.QuitCount++; }
    }

    public partial class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Dictionary<string, object> _values;
        private static string _file;

        internal static void StandInReload()
        {
            _file = Path.Combine(Application.persistentDataPath, FileName);
            _values = new Dictionary<string, object>();
            try
            {
                if (!File.Exists(_file)) return;
                using (var doc = JsonDocument.Parse(File.ReadAllText(_file)))
                {
                    foreach (var p in doc.RootElement.EnumerateObject())
                    {
                        if (p.Value.ValueKind != JsonValueKind.Object) continue;
                        if (!p.Value.TryGetProperty("t", out var t) || !p.Value.TryGetProperty("v", out var v)) continue;
                        switch (t.GetString())
                        {
                            case "int": _values[p.Name] = v.GetInt32(); break;
                            case "float": _values[p.Name] = v.GetSingle(); break;
                            case "string": _values[p.Name] = v.GetString() ?? ""; break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                _values.Clear();
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null) StandInReload();
                return _values;
            }
        }

        private static void Write()
        {
            var vals = Values;
            using (var ms = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (var kv in vals)
                    {
                        w.WriteStartObject(kv.Key);
                        switch (kv.Value)
                        {
                            case int i: w.WriteString("t", "int"); w.WriteNumber("v", i); break;
                            case float f: w.WriteString("t", "float"); w.WriteNumber("v", f); break;
                            default: w.WriteString("t", "string"); w.WriteString("v", (string)kv.Value); break;
                        }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                File.WriteAllBytes(_file, ms.ToArray());
            }
        }

        private static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            Values[key] = value;
            Write();
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => key != null && Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { Set(key, value); }

        public static string GetString(string key, string defaultValue) => key != null && Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
    }

    public static partial class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using (var ms = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    WriteObject(w, obj, obj.GetType());
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object target = Create(type);
            FromJsonOverwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrWhiteSpace(json)) return;
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                Populate(doc.RootElement, objectToOverwrite);
            }
        }

        private static object Create(Type type)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            return Activator.CreateInstance(type, true);
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    yield return f;
                }
            }
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void WriteObject(Utf8JsonWriter w, object obj, Type type)
        {
            w.WriteStartObject();
            foreach (var f in Fields(type))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t == typeof(float)) { WriteFloat(w, (float)v); return; }
            if (t == typeof(double)) { double d = (double)v; if (double.IsFinite(d)) w.WriteNumberValue(d); else w.WriteNumberValue(0); return; }
            if (t == typeof(char)) { w.WriteNumberValue((int)(char)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (t == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
            if (t == typeof(decimal)) { w.WriteNumberValue((decimal)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (var e in (IEnumerable)v) WriteValue(w, e, et);
                w.WriteEndArray();
                return;
            }
            if (v == null)
            {
                try { v = Create(t); } catch (Exception) { w.WriteStartObject(); w.WriteEndObject(); return; }
            }
            WriteObject(w, v, t);
        }

        private static void WriteFloat(Utf8JsonWriter w, float f)
        {
            if (!float.IsFinite(f)) { w.WriteNumberValue(0); return; }
            w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture));
        }

        private static void Populate(JsonElement e, object target)
        {
            var map = new Dictionary<string, FieldInfo>();
            foreach (var f in Fields(target.GetType())) map[f.Name] = f;
            foreach (var p in e.EnumerateObject())
            {
                if (!map.TryGetValue(p.Name, out var f)) continue;
                if (TryRead(p.Value, f.FieldType, f.GetValue(target), out var v)) f.SetValue(target, v);
            }
        }

        private static bool TryRead(JsonElement e, Type t, object existing, out object value)
        {
            value = null;
            try
            {
                if (e.ValueKind == JsonValueKind.Null)
                {
                    if (t.IsValueType) return false;
                    value = t == typeof(string) ? "" : t.IsArray || t.IsGenericType ? Create(t) : null;
                    return true;
                }
                if (t == typeof(string))
                {
                    if (e.ValueKind == JsonValueKind.String) { value = e.GetString(); return true; }
                    if (e.ValueKind == JsonValueKind.Number || e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) { value = e.GetRawText(); return true; }
                    return false;
                }
                if (t == typeof(bool))
                {
                    if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) { value = e.GetBoolean(); return true; }
                    if (e.ValueKind == JsonValueKind.Number) { value = e.GetDouble() != 0; return true; }
                    return false;
                }
                if (t.IsEnum)
                {
                    if (e.ValueKind == JsonValueKind.Number) { value = Enum.ToObject(t, e.GetInt64()); return true; }
                    if (e.ValueKind == JsonValueKind.String && Enum.TryParse(t, e.GetString(), out var ev)) { value = ev; return true; }
                    return false;
                }
                if (t.IsPrimitive || t == typeof(decimal))
                {
                    double d;
                    if (e.ValueKind == JsonValueKind.Number) d = e.GetDouble();
                    else if (e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) { }
                    else return false;
                    if (t == typeof(float)) value = (float)d;
                    else if (t == typeof(double)) value = d;
                    else if (t == typeof(decimal)) value = (decimal)d;
                    else if (t == typeof(char)) value = (char)(int)d;
                    else value = Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
                    return true;
                }
                if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    if (e.ValueKind != JsonValueKind.Array) return false;
                    Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                    foreach (var item in e.EnumerateArray())
                    {
                        if (TryRead(item, et, null, out var iv)) list.Add(iv);
                        else list.Add(et.IsValueType ? Activator.CreateInstance(et) : (et == typeof(string) ? "" : null));
                    }
                    if (t.IsArray)
                    {
                        var arr = Array.CreateInstance(et, list.Count);
                        list.CopyTo(arr, 0);
                        value = arr;
                    }
                    else value = list;
                    return true;
                }
                if (e.ValueKind != JsonValueKind.Object) return false;
                object target = existing ?? Create(t);
                Populate(e, target);
                value = target;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
