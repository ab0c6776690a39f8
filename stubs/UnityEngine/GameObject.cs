// Stand-in for UnityEngine.GameObject (engine not available here): hierarchy node holding components; activation, Find, tags, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool _active = true;
        internal bool inScene;     // false for prefab templates (Resources / asset bundles)
        internal bool keep;        // DontDestroyOnLoad
        readonly Transform _t;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool scene)
        {
            this.name = name;
            _t = new Transform();
            _t.go = this;
            comps.Add(_t);
            inScene = scene;
            if (scene) Engine.Register(this);
        }

        public Transform transform { get { return _t; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is taken as a tag here, where Unity throws for a tag that is not defined in
        /// its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is accepted, where Unity allows only layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return inScene && !destroyed && ActiveChain; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        internal bool ActiveChain { get { for (var t = _t; t != null; t = t._parent) if (!t.go._active) return false; return true; } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            Engine.ActiveChanged(this, was);
        }

        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        // ---- components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            if (t == typeof(Transform)) return _t;
            var c = AddRaw(t);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
            return c;
        }
        // Unity 4's AddComponent(string): the script class of that name (a script is found by its class name, namespace or not).
        public Component AddComponent(string className)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(className, false);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
            }
            Type s = Prefab.FindType(className);
            return s != null && typeof(Component).IsAssignableFrom(s) ? AddComponent(s) : null;
        }
        internal Component AddRaw(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb && inScene) Engine.behaviours.Add(mb);
            return c;
        }

        public Component GetComponent(Type t) { return comps.FirstOrDefault(t.IsInstanceOfType); }
        public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type); }
        public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
        public Component[] GetComponents(Type t) { return comps.Where(t.IsInstanceOfType).ToArray(); }

        internal IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (!includeInactive && !ActiveChain) yield break;
            yield return this;
            foreach (var ch in _t.children.ToArray())
                foreach (var g in ch.go.Subtree(includeInactive)) yield return g;
        }
        internal IEnumerable<GameObject> Ancestry(bool includeInactive)
        {
            for (var t = _t; t != null; t = t._parent) if (includeInactive || t.go.ActiveChain) yield return t.go;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return Subtree(includeInactive).SelectMany(g => g.comps.OfType<T>()).FirstOrDefault(); }
        public Component GetComponentInChildren(Type t) { return GetComponentsInChildren(t, false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Subtree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray(); }
        public Component[] GetComponentsInChildren(Type t) { return GetComponentsInChildren(t, false); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return Subtree(includeInactive).SelectMany(g => g.comps.Where(t.IsInstanceOfType)).ToArray(); }
        public T GetComponentInParent<T>() { return Ancestry(false).SelectMany(g => g.comps.OfType<T>()).FirstOrDefault(); }
        public Component GetComponentInParent(Type t) { return Ancestry(false).SelectMany(g => g.comps.Where(t.IsInstanceOfType)).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return Ancestry(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray(); }

        // ---- messages
        public void SendMessage(string m) { Send(new[] { this }, m, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string m, object v) { Send(new[] { this }, m, v, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string m, SendMessageOptions o) { Send(new[] { this }, m, null, o); }
        public void SendMessage(string m, object v, SendMessageOptions o) { Send(new[] { this }, m, v, o); }
        public void SendMessageUpwards(string m) { SendMessageUpwards(m, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string m, object v) { SendMessageUpwards(m, v, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string m, object v, SendMessageOptions o) { Send(Ancestry(false).ToArray(), m, v, o); }
        public void BroadcastMessage(string m) { BroadcastMessage(m, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string m, object v) { BroadcastMessage(m, v, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string m, SendMessageOptions o) { BroadcastMessage(m, null, o); }
        public void BroadcastMessage(string m, object v, SendMessageOptions o) { Send(Subtree(false).ToArray(), m, v, o); }

        static void Send(GameObject[] targets, string m, object v, SendMessageOptions o)
        {
            bool got = false;
            foreach (var g in targets)
            {
                if (!g.activeInHierarchy) continue;
                foreach (var mb in g.comps.OfType<MonoBehaviour>().ToArray())
                    if (Engine.Call(mb, m, v, true)) got = true;
            }
            if (!got && o == SendMessageOptions.RequireReceiver && targets.Length > 0)
                Debug.LogError("SendMessage " + m + " has no receiver!");
        }

        // ---- lookups
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var g in Engine.objects.ToArray())
            {
                if (g.name != parts[0] || !g.activeInHierarchy || (rooted && g._t._parent != null)) continue;
                var t = g._t;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.children.FirstOrDefault(c => c.go.name == parts[i] && c.go._active);
                if (t != null) return t.go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        /// <summary>
        /// An unknown tag just finds nothing here, where Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

        /// <summary>
        /// Unity also gives each primitive a MeshFilter and a fitting collider, the quad included;
        /// here only the plane gets a collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) { var g = new GameObject(type.ToString()); g.AddComponent<MeshRenderer>(); if (type == PrimitiveType.Plane) g.AddComponent<MeshCollider>(); return g; }   // its renderer (no mesh); a plane's collider
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }
}
