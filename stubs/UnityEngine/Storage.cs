// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, JsonUtility (handed on to System.Text.Json) and Application (storage and app calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public partial class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Unity derives this folder from the platform and the company and product names,
                // but here it comes from an environment variable or a fixed folder under the user
                // profile, and it is created on every read.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "kids-game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Unity opens the address in the system browser; this stub only records it on the host.
        /// </summary>
        public static void OpenURL(string url) { StandIn.Host.OpenedUrls.Add(url); }

        /// <summary>
        /// Unity closes the player; this stub only counts the call.
        /// </summary>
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
            // Every set rewrites the whole file at once, while Unity keeps changes in memory until
            // Save or quit.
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
        // The callers' data classes keep their values in public fields, so fields are included;
        // names are matched exactly, as the game's JSON files spell them.
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility leaves out.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);
    }
}
