// Stand-in for the Unity player loop (engine not available here): object registry, lifecycle messages, coroutines, Invoke,
// end-of-frame Destroy and LoadLevel, plus the hooks the start program and tests use (Frame, Click, input, Dump).
// Frame order: time, input, FixedUpdate, Start (pending), Update, Invoke timers, coroutines, LateUpdate,
// WaitForEndOfFrame coroutines, Destroy (due), LoadLevel (pending).
// Dump lines: "name [Comp, ~DisabledComp] "text"" indented two spaces per level; "(inactive)" marks activeSelf == false; UI widget state
// follows the text: sprite=NAME, fill=F (below 1), value=F (slider, bar), on/off (toggle), input="TEXT".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        static string dataPath, persistentPath, streamingPath;
        public static string DataPath { get { return dataPath ?? (dataPath = FindUp("data")); } set { dataPath = value; } }
        public static string PersistentDataPath
        {
            get { return persistentPath ?? (persistentPath = Path.Combine(Path.GetTempPath(), "unity-persistent")); }
            set { persistentPath = value; PlayerPrefs.Reload(); }
        }
        public static string StreamingAssetsPath { get { return streamingPath ?? Path.Combine(DataPath, "StreamingAssets"); } set { streamingPath = value; } }
        public static Func<string, bool> SceneLoader;
        public static float FrameDeltaTime = 1f / 30f;
        public static string SceneName { get { return levelName; } }
        public static TextWriter LogWriter = Console.Error;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static List<Invoker> invokes = new List<Invoker>();
        internal sealed class Invoker { public MonoBehaviour owner; public string method; public float at, rate; }
        internal static float time, deltaTime, unscaledDeltaTime, realtime, timeScale = 1f, fixedDeltaTime = 0.02f;
        internal static int frameCount, tick;
        internal static string pendingLevel, levelName = "";

        static string FindUp(string dir)
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, dir))) return Path.Combine(d.FullName, dir);
            return Path.Combine(Directory.GetCurrentDirectory(), dir);
        }

        // ---- frame loop
        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static bool RunUntil(Func<bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++) { if (cond()) return true; Frame(); }
            return cond();
        }
        public static void Frame()
        {
            WWW.WaitInFlight(FrameDeltaTime);
            frameCount++;
            tick = frameCount * 2;
            unscaledDeltaTime = FrameDeltaTime;
            deltaTime = FrameDeltaTime * timeScale;
            time += deltaTime;
            realtime += FrameDeltaTime;
            Input.BeginFrame();

            var all = behaviours.ToArray();
            foreach (var mb in all) if (mb.started && Runs(mb)) Call(mb, "FixedUpdate", null, false);
            foreach (var mb in all) if (!mb.started && mb.awoken && Runs(mb)) { mb.started = true; Call(mb, "Start", null, false); }
            foreach (var mb in all) if (mb.started && Runs(mb)) Call(mb, "Update", null, false);
            foreach (var inv in invokes.ToArray())
            {
                if (!Object.IsAlive(inv.owner)) { invokes.Remove(inv); continue; }
                if (!inv.owner.go.activeInHierarchy || time < inv.at) continue;
                if (inv.rate > 0f) inv.at += inv.rate; else invokes.Remove(inv);
                Call(inv.owner, inv.method, null, false);
            }
            StepCoroutines(false);
            foreach (var mb in all) if (mb.started && Runs(mb)) Call(mb, "LateUpdate", null, false);
            tick = frameCount * 2 + 1;
            StepCoroutines(true);

            foreach (var kv in pendingDestroy.Where(kv => kv.Value <= time).ToList()) { pendingDestroy.Remove(kv); DestroyNow(kv.Key); }
            if (pendingLevel != null)
            {
                var name = pendingLevel;
                foreach (var g in objects.Where(g => g.transform._parent == null && !g.keep).ToList()) DestroyNow(g);
                levelName = name;
                bool ok = SceneLoader != null && SceneLoader(name);
                pendingLevel = null;
                if (!ok) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            }
        }
        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb._enabled && mb.go.activeInHierarchy; }

        // ---- registry and activation
        internal static void Register(GameObject g) { if (!objects.Contains(g)) objects.Add(g); }
        internal static void RegisterTree(GameObject g)
        {
            foreach (var n in g.Subtree(true).ToList())
            {
                n.inScene = true; Register(n);
                foreach (var mb in n.comps.OfType<MonoBehaviour>()) if (!behaviours.Contains(mb)) behaviours.Add(mb);
            }
        }
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
            if (mb._enabled && !mb.enabledState && !mb.destroyed && mb.go.activeInHierarchy) { mb.enabledState = true; Call(mb, "OnEnable", null, false); }
        }
        internal static void Activate(GameObject g)
        {
            foreach (var mb in g.comps.OfType<MonoBehaviour>().ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (!mb.destroyed) Wake(mb);
            }
            foreach (var ch in g.transform.children.ToArray()) if (ch.go._active && ch.go.activeInHierarchy) Activate(ch.go);
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (var mb in g.comps.OfType<MonoBehaviour>().ToArray())
            {
                StopCoroutines(mb);
                Disable(mb);
            }
            foreach (var ch in g.transform.children.ToArray()) if (ch.go._active) Deactivate(ch.go);
        }
        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (!was && now) Activate(g); else if (was && !now) Deactivate(g);
        }
        internal static void Enable(MonoBehaviour mb) { Wake(mb); }
        internal static void Disable(MonoBehaviour mb) { if (mb.enabledState) { mb.enabledState = false; Call(mb, "OnDisable", null, false); } }

        internal static void DestroyNow(Object o)
        {
            if (!Object.IsAlive(o)) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                var nodes = g.Subtree(true).ToList();
                foreach (var n in nodes)
                    foreach (var mb in n.comps.OfType<MonoBehaviour>().ToArray()) if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null, false);
                foreach (var n in nodes)
                {
                    foreach (var c in n.comps) Forget(c);
                    n.destroyed = true;
                    objects.Remove(n);
                }
                g.transform._parent?.children.Remove(g.transform);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { Disable(mb); if (mb.awoken) Call(mb, "OnDestroy", null, false); }
                Forget(c);
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }
        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == (object)mb);
                behaviours.Remove(mb);
            }
        }

        // ---- messages (found by reflection, private ones too, cached per type)
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            var key = (t, name, argc);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var x = t; x != null && m == null && x != typeof(MonoBehaviour); x = x.BaseType)
            {
                var ms = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(mi => mi.Name == name && !mi.IsGenericMethodDefinition).ToList();
                m = ms.FirstOrDefault(mi => mi.GetParameters().Length == argc) ?? ms.FirstOrDefault(mi => mi.GetParameters().Length == 0);
            }
            return methods[key] = m;
        }
        internal static bool Call(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            var m = FindMethod(mb.GetType(), name, withArg && arg != null ? 1 : 0);
            if (m == null && withArg && arg == null) m = FindMethod(mb.GetType(), name, 1);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                if (arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) { Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": wrong argument type"); return true; }
                args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            }
            else if (ps.Length > 1) return false;
            try
            {
                if (m.Invoke(mb, args) is IEnumerator e && Object.IsAlive(mb)) StartCoroutine(mb, e, name);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            return true;
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string method)
        {
            var c = new Coroutine { owner = mb, root = e, method = method };
            if (e == null || !mb.go.activeInHierarchy)
            {
                if (e != null) Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                c.done = true;
                return c;
            }
            c.stack.Push(e);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour mb) { foreach (var c in coroutines) if (c.owner == (object)mb) c.done = true; }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (!Object.IsAlive(c.owner) || !c.owner.go.activeInHierarchy) { c.done = true; return; }
                var e = c.stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                var y = e.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.wait = y;
                c.stepFrame = tick;
                if (y is WaitForSeconds w) c.waitUntil = time + w.seconds;
                return;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.stepFrame >= tick) continue;
                bool ready;
                var y = c.wait;
                if (endOfFrame) ready = y is WaitForEndOfFrame;
                else if (y is WaitForEndOfFrame) ready = false;
                else if (y is WaitForSeconds) ready = time >= c.waitUntil;
                else if (y is WWW www) ready = www.isDone;
                else if (y is AsyncOperation op) ready = op.isDone;
                else if (y is Coroutine other) ready = other.done;
                else ready = true;
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- hooks for the start program and tests
        public static void Reset()
        {
            foreach (var g in objects.Where(g => g.transform._parent == null).ToList())
            {
                try { DestroyNow(g); } catch (Exception ex) { Debug.LogException(ex); }
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); invokes.Clear();
            time = deltaTime = unscaledDeltaTime = realtime = 0f; timeScale = 1f; frameCount = 0; tick = 0;
            pendingLevel = null; levelName = "";
            Resources.ClearCache();
            Input.Reset();
            Application.logHandler = null;
            PlayerPrefs.Reload();
        }

        // The object at a path from a scene root; where several share the path (a hidden dialog and a shown one of the same
        // name), the active one, as a player can touch only what is shown.
        public static GameObject FindPath(string path)
        {
            var parts = path.Trim('/').Split('/');
            var found = new List<GameObject>();
            foreach (var g in objects.ToArray()) if (g.transform._parent == null && g.name == parts[0]) FindAll(g.transform, parts, 1, found);
            return found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
        }
        static void FindAll(Transform t, string[] parts, int i, List<GameObject> found)
        {
            if (i == parts.Length) { found.Add(t.go); return; }
            foreach (var c in t.children.ToArray()) if (c.go.name == parts[i]) FindAll(c, parts, i + 1, found);
        }

        public static void Click(GameObject g)
        {
            g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        // An NGUI drag on the object: pressed, moved by delta (screen pixels) over a frame, let go; no click follows a drag.
        public static void Drag(GameObject g, Vector2 delta)
        {
            g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            Frame();
            if (!Object.IsAlive(g)) return;
            g.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
            Frame();
            if (Object.IsAlive(g)) g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        }
        public static void SetMouse(Vector3 position, bool down) { Input.mouseTarget = position; Input.mouseTargetDown = down; }
        public static void SetTouch(Vector2 position, bool down) { Input.touchTarget = position; Input.touchTargetDown = down; SetMouse(position, down); }   // a touch is also the mouse (Unity's simulateMouseWithTouches)
        public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }

        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (var g in objects.Where(g => g.transform._parent == null).ToList()) Dump(sb, g, 0);
            return sb.ToString();
        }
        // A field or property that the UI library's class (assembly NGUI) of that name declares, read for the dump; null for other classes.
        static object UiMember(Component c, string type, string name)
        {
            try
            {
                var m = c.GetType().GetMember(name, BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x => x.DeclaringType.Name == type && x.DeclaringType.Assembly.GetName().Name == "NGUI");
                return m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.GetValue(c) : m is FieldInfo f ? f.GetValue(c) : null;
            }
            catch (Exception) { return null; }
        }
        static void Dump(StringBuilder sb, GameObject g, int depth)
        {
            sb.Append(' ', depth * 2).Append(g.name);
            if (!g._active) sb.Append(" (inactive)");
            var cs = g.comps.Where(c => !(c is Transform)).ToList();
            if (cs.Count > 0) sb.Append(" [").Append(string.Join(", ", cs.Select(c => (c is Behaviour b && !b._enabled ? "~" : "") + c.GetType().Name))).Append(']');
            foreach (var c in cs)
            {
                var t = c.GetType();
                var p = t.GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
                var f = t.GetField("text", BindingFlags.Public | BindingFlags.Instance);
                object v = null;
                try { v = p != null && p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0 ? p.GetValue(c) : f != null && f.FieldType == typeof(string) ? f.GetValue(c) : null; }
                catch (Exception) { }
                if (v is string s && s.Length > 0) sb.Append(" \"").Append(s.Replace("\n", "\\n")).Append('"');
                // The UI library's widget state: a sprite's name and fill, a slider's or gauge's value, a toggle's state, an input's value.
                if (UiMember(c, "UISprite", "spriteName") is string sn && sn.Length > 0) sb.Append(" sprite=").Append(sn);
                if (UiMember(c, "UISprite", "fillAmount") is float fa && fa < 1f) sb.Append(" fill=").Append(fa.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                var uv = UiMember(c, "UIProgressBar", "value") ?? UiMember(c, "UIToggle", "value") ?? UiMember(c, "UIInput", "value");
                if (uv is float fv) sb.Append(" value=").Append(fv.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                else if (uv is bool bv) sb.Append(bv ? " on" : " off");
                else if (uv is string iv) sb.Append(" input=\"").Append(iv.Replace("\n", "\\n")).Append('"');
            }
            sb.Append('\n');
            foreach (var ch in g.transform.children.ToArray()) Dump(sb, ch.go, depth + 1);
        }
    }
}
