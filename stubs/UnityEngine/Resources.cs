// Stand-in for UnityEngine's Resources and AsyncOperation (Unity engine, not available here): assets registered by path, text assets from a disk folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }

    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> s_Assets = new List<KeyValuePair<string, Object>>();

        // Stand-in extra: disk directory that Load<TextAsset>(path) falls back to ({folder}/{path}.json or .txt).
        public static string folder;

        // Stand-in extra: serves asset under path (e.g. "Systems/GameSystem").
        public static void Register(string path, Object asset)
        {
            if (asset != null && string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(path);
            s_Assets.Add(new KeyValuePair<string, Object>(path.Trim('/'), asset));
        }

        internal static void Clear() => s_Assets.Clear();

        static Object As(Object o, Type t) =>
            t.IsInstanceOfType(o) ? o : o is GameObject g && typeof(Component).IsAssignableFrom(t) ? g.GetComponent(t) : null;

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            path = path.Trim('/');
            for (int i = s_Assets.Count - 1; i >= 0; i--)
                if (s_Assets[i].Key == path && As(s_Assets[i].Value, type) is Object o) return o;
            if (folder != null && type.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in new[] { ".json", ".txt" })
                {
                    string f = Path.Combine(folder, path + ext);
                    if (!File.Exists(f)) continue;
                    var a = new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
                    Register(path, a);
                    return a;
                }
            return null;
        }

        // Registered assets of type T directly inside dir (one level), in registration order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = path.Trim('/');
            var l = new List<T>();
            foreach (var kv in s_Assets)
            {
                string k = kv.Key;
                bool inDir = dir.Length == 0 ? k.IndexOf('/') < 0 : k.StartsWith(dir + "/") && k.IndexOf('/', dir.Length + 1) < 0;
                if (inDir && As(kv.Value, typeof(T)) is T t && !l.Contains(t)) l.Add(t);
            }
            return l.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
