// Stand-in for UnityEngine's PlayerPrefs (Unity engine, not available here): int/float/string settings kept in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        static PlayerPrefs()
        {
            // Unlike Unity, which keeps prefs in a per-platform store such as the Windows
            // registry, this stub keeps them in one JSON file, named by the PLAYERPREFS_FILE
            // environment variable or else placed under the local application data folder.
            string env = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            FilePath = !string.IsNullOrEmpty(env) ? env
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WitchBubbleShooter", "playerprefs.json");
        }

        // Stand-in extra: the backing file. Setting it reloads the values from that file (empty when missing).
        public static string FilePath
        {
            get => path;
            set
            {
                lock (gate)
                {
                    path = value;
                    values = new Dictionary<string, object>();
                    if (!File.Exists(path)) return;
                    try
                    {
                        foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
                            values[p.Name] = p.Value.Type switch
                            {
                                JTokenType.Integer => (object)p.Value.Value<int>(),
                                JTokenType.Float => p.Value.Value<float>(),
                                _ => p.Value.ToString(),
                            };
                    }
                    catch (Exception e) { Debug.LogWarning($"PlayerPrefs: cannot read {path}: {e.Message}"); }
                }
            }
        }

        static T Get<T>(string key, T defaultValue) { lock (gate) return values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }
        static void Set(string key, object value) { lock (gate) values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        // Writes every value to FilePath, creating its folder.
        public static void Save()
        {
            lock (gate)
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }
    }
}
