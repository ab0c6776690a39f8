// Stand-in for UnityEngine.AssetBundle and its requests (engine not available here). The bundle bytes (the decrypted file) are
// UTF-8 text holding prefab descriptions (format in Prefab.cs), each under a line "== <assetName>" or "== <assetName> : <Type>".
// A section loaded as TextAsset gives its raw text; a section with no description lines, or a name not in the bundle, loads as
// a blank placeholder of that type (or of the asked type).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, List<string>> sections = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            var ab = new AssetBundle { name = "AssetBundle" };
            List<string> cur = null;
            foreach (var raw in Encoding.UTF8.GetString(binary ?? new byte[0]).TrimStart('\uFEFF').Split('\n'))
            {
                var line = raw.TrimEnd('\r');
                if (line.StartsWith("== "))
                {
                    var head = line.Substring(3).Split(':');
                    var n = head[0].Trim();
                    ab.sections[n] = cur = new List<string>();
                    if (head.Length > 1) ab.types[n] = head[1].Trim();
                }
                else cur?.Add(line);
            }
            return new AssetBundleCreateRequest { assetBundle = ab, isDone = true };
        }

        public Object Load(string name) { return Load(name, null); }
        public Object Load(string name, Type type)
        {
            if (type == null || type == typeof(Object))
                type = types.TryGetValue(name, out var tn) ? Prefab.FindType(tn) ?? typeof(GameObject) : typeof(Object);
            string key = name + "|" + type.FullName;
            if (loaded.TryGetValue(key, out var o) && IsAlive(o)) return o;
            sections.TryGetValue(name, out var lines);
            if (type == typeof(TextAsset)) o = new TextAsset(Encoding.UTF8.GetBytes(string.Join("\n", lines ?? new List<string>()))) { name = name };
            else if (lines != null && lines.Exists(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#")) && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
                o = Resources.Pick(Prefab.Build(name, lines, "bundle " + name), type);
            else o = Prefab.Blank(type, name);
            return loaded[key] = o;
        }
        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type), isDone = true }; }
        public bool Contains(string name) { return sections.ContainsKey(name); }
        public Object mainAsset { get { return sections.Count > 0 ? Load(sections.Keys.First()) : null; } }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in loaded.Values) Engine.DestroyNow(o is Component c ? c.gameObject : o);
            loaded.Clear();
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }
}
