// Stand-in for UnityEngine.Resources and TextAsset (engine not available here): prefabs from <DataPath>/prefabs/<path>.txt
// (see Prefab.cs), text assets from <DataPath>/<path>.bytes|.txt|.json, any other asset as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void ClearCache() { cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            type = type ?? typeof(Object);
            bool obj = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = path + "|" + (obj ? "" : type.FullName);
            if (!cache.TryGetValue(key, out var o) || !Object.IsAlive(o)) o = cache[key] = Find(path, obj ? typeof(Object) : type);
            return obj && o is GameObject g ? Pick(g, type) : o;
        }

        static Object Find(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset)) return ReadText(path, name);
            if (type == typeof(Object))
            {
                var desc = Path.Combine(Engine.DataPath, "prefabs", path + ".txt");
                if (File.Exists(desc)) return Prefab.Build(name, File.ReadAllLines(desc), desc);
                var t = ReadText(path, name);
                if (t != null) return t;
            }
            // For a path with no matching file this stub still builds an object through
            // Prefab.Blank, whereas Unity's Resources.Load returns null.
            return Prefab.Blank(type, name);
        }

        internal static Object Pick(GameObject g, Type type)
        {
            return typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : g;   // a prefab asked as a component type
        }

        static TextAsset ReadText(string path, string name)
        {
            foreach (var ext in new[] { ".bytes", ".txt", ".json" })
            {
                var f = Path.Combine(Engine.DataPath, path + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = name };
            }
            return null;
        }

        /// <summary>
        /// This unloads nothing and returns an operation that is already done; Unity frees
        /// unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
        /// <summary>
        /// The body is empty, so nothing is released, while Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] data) { this.data = data ?? new byte[0]; }
        public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0f; } }
    }
}
