// Stand-in for UnityEngine.Object (engine not available here): names, ids, Instantiate (tree clone), Destroy, the "destroyed == null" rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal int id = nextId++;
        internal bool destroyed;
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return id; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object o) { return o is Object x ? x == this : (o == null && !IsAlive(this)); }
        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

        internal static bool IsAlive(Object o) { return (object)o != null && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return IsAlive(o); }

        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t) { if (IsAlive(o)) Engine.pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        /// <summary>
        /// Both overloads destroy at once and ignore allowDestroyingAssets; Unity refuses to
        /// destroy an asset unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
        public static void DestroyImmediate(Object o, bool allowDestroyingAssets) { Engine.DestroyNow(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

        public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type t)
        {
            var r = new List<Object>();
            foreach (var g in Engine.objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (t.IsInstanceOfType(g)) r.Add(g);
                foreach (var c in g.comps) if (t.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }

        // ---- cloning (Unity's serialization rule: public fields and [SerializeField] ones; references inside the tree remapped)
        static Object Clone(Object o, Vector3? pos, Quaternion? rot)
        {
            if ((object)o == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (o is GameObject g) return CloneTree(g, pos, rot, null);
            if (o is Component c)
            {
                var map = new Dictionary<Object, Object>();
                CloneTree(c.gameObject, pos, rot, map);
                return map[c];
            }
            // Any other object is copied member by member, so its reference fields point to the
            // same objects as the original's; Unity's Instantiate copies the serialized data
            // instead.
            var copy = (Object)o.MemberwiseClone();
            copy.id = nextId++;
            copy.destroyed = false;
            copy._name = o._name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject src, Vector3? pos, Quaternion? rot, Dictionary<Object, Object> map)
        {
            map = map ?? new Dictionary<Object, Object>();
            var root = CopyNode(src, map);
            root.name = src.name + "(Clone)";
            var t = root.transform;
            t.lp = pos ?? src.transform.position;
            t.lr = rot ?? src.transform.rotation;
            foreach (var kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
            foreach (var n in map.Values.OfType<GameObject>()) Engine.Register(n);
            if (root.activeInHierarchy) Engine.Activate(root);
            return root;
        }

        static GameObject CopyNode(GameObject s, Dictionary<Object, Object> map)
        {
            var d = new GameObject(s.name, false);
            d._active = s._active; d.tag = s.tag; d.layer = s.layer;
            d.inScene = true;
            map[s] = d; map[s.transform] = d.transform;
            d.transform.lp = s.transform.lp; d.transform.lr = s.transform.lr; d.transform.ls = s.transform.ls;
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var nc = d.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc)._enabled = b._enabled;
                nc.propSets = c.propSets;
                map[c] = nc;
            }
            foreach (var ch in s.transform.children)
            {
                var cd = CopyNode(ch.gameObject, map);
                cd.transform._parent = d.transform;
                d.transform.children.Add(cd.transform);
            }
            return d;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] SerializedFields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var x = t; x != null && x != typeof(Object); x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.GetCustomAttributes(false).Any(a => a.GetType().Name == "SerializeField") || EngineSideAutoProperty(f))
                        && SerializableType(f.FieldType))
                        list.Add(f);
            return fieldCache[t] = list.ToArray();
        }

        // engine-side state (stand-ins for Unity's native components, NGUI, plugins) kept in public auto-properties is copied too
        static bool EngineSideAutoProperty(FieldInfo f)
        {
            if (!f.Name.EndsWith(">k__BackingField")) return false;
            var an = f.DeclaringType.Assembly.GetName().Name;
            if (an != "UnityEngine" && an != "NGUI" && an != "Plugins") return false;
            var p = f.DeclaringType.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            return p != null;
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            if (src is Component sc && sc.propSets != null)
                foreach (var kv in sc.propSets) kv.Key.SetValue(dst, CopyValue(kv.Value, map, 0));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null reference stays null in the copy; Unity's serializer turns a null field of a
            // plain serializable class, array or list into a default instance or an empty
            // collection.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            if (depth > 7) return null;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            object n;
            // The copy takes the value's own runtime type; Unity's serializer goes by the field's
            // declared type, so a derived instance would come back as the base type there.
            try { n = Activator.CreateInstance(v.GetType(), true); }
            catch (MissingMethodException) { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType()); }
            foreach (var f in SerializedFields(v.GetType())) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
            return n;
        }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
}
