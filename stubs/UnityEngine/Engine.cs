// Stand-in of Unity's player loop: scene loading, Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnDisable/OnDestroy,
// coroutines, Invoke, end-of-frame Destroy and the copy made by Instantiate. The host (the example) drives it
// with RegisterScene, LoadScene and Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<GameObject> created = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Timer> timers = new List<Timer>();
        internal static bool loading;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        static bool inFrame;
        static double fixedAccum;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Timer { public float time; public Action action; public MonoBehaviour owner; }

        public static IEnumerable<GameObject> Roots => roots;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// Destroys every object and clears time, input, logs' listeners and PlayerPrefs' cache (read again from the save folder).
        public static void Reset()
        {
            foreach (var g in AllObjects(true).ToList()) Kill(g);
            roots.Clear(); created.Clear(); toDestroy.Clear(); coroutines.Clear(); timers.Clear();
            pendingScene = null; fixedAccum = 0;
            Time.Reset();
            Input.Clear();
            // Random restarts from the fixed seed 1 after every reset, unlike Unity, which seeds
            // it differently on each run.
            Random.InitState(1);
            RenderSettings.Reset();
            Application.Reset();
            PlayerPrefs.Load();
        }

        public static void LoadScene(string name)
        {
            // Called outside a frame, the scene is replaced before this returns, and called inside
            // one, it is replaced at the end of that frame; Unity's SceneManager.LoadScene
            // completes on the next frame instead.
            if (inFrame) { pendingScene = name; return; }
            foreach (var g in AllObjects(true).ToList()) Kill(g);
            roots.Clear(); created.Clear(); coroutines.Clear(); timers.Clear();
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (var g in created.ToList())
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToList()) Wake(c);
        }

        public static void Frame()
        {
            inFrame = true;
            Time.Advance();
            StartAll();
            fixedAccum += Time.deltaTime;
            while (fixedAccum >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.inFixed = true;
                Physics.Step();
                foreach (var b in Behaviours()) if (Live(b)) Call(b, "FixedUpdate");
                Physics.Triggers();
                Time.inFixed = false;
            }
            foreach (var b in Behaviours()) if (Live(b)) { StartOne(b); Call(b, "Update"); }
            foreach (var t in timers.ToList())
                if (t.time <= Time.time && timers.Remove(t) && (t.owner == null || t.owner)) t.action();
            foreach (var c in coroutines.ToList()) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var b in Behaviours()) if (Live(b)) Call(b, "LateUpdate");
            foreach (var o in toDestroy.ToList()) Kill(o);
            toDestroy.Clear();
            Input.Clear();
            inFrame = false;
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        static void StartAll() { foreach (var b in Behaviours()) if (Live(b)) StartOne(b); }
        static void StartOne(MonoBehaviour b) { if (!b.started) { b.started = true; Call(b, "Start"); } }
        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours() =>
            ActiveComponents().OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled).ToList();

        internal static IEnumerable<GameObject> AllObjects(bool inactive)
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                if (g.destroyed || (!inactive && !g.active)) continue;
                yield return g;
                for (int i = g.transform.children.Count - 1; i >= 0; i--) stack.Push(g.transform.children[i].gameObject);
            }
        }

        internal static IEnumerable<Component> ActiveComponents() =>
            AllObjects(false).SelectMany(g => g.components.ToList()).Where(c => !c.destroyed);

        /// An object by its path from a root: names split by '/', "name[N]" for the N-th sibling of that name.
        public static GameObject FindPath(string path, bool inactive)
        {
            IEnumerable<Transform> level = roots.Where(r => !r.destroyed).Select(r => r.transform);
            GameObject found = null;
            foreach (var part in path.Split('/'))
            {
                string n = part; int idx = 0;
                int b = part.IndexOf('[');
                if (b > 0 && part.EndsWith("]")) { n = part.Substring(0, b); idx = int.Parse(part.Substring(b + 1, part.Length - b - 2)); }
                var t = level.Where(x => x.name == n && !x.destroyed && (inactive || x.gameObject.active)).ElementAtOrDefault(idx);
                if (t == null) return null;
                found = t.gameObject;
                level = t.children;
            }
            return found;
        }

        public static string PathOf(GameObject g)
        {
            var t = g.transform;
            var sibs = t.parent == null ? roots.Where(r => !r.destroyed).Select(r => r.transform) : t.parent.children.Where(c => !c.destroyed);
            var same = sibs.Where(s => s.name == g.name).ToList();
            string part = same.Count > 1 ? $"{g.name}[{same.IndexOf(t)}]" : g.name;
            return t.parent == null ? part : PathOf(t.parent.gameObject) + "/" + part;
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour m && !m.awoken && !m.destroyed)
            {
                m.awoken = true;
                Call(m, "Awake");
                if (m.enabled && !m.destroyed) Call(m, "OnEnable");
            }
        }

        internal static void Activate(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToList())
                if (c is MonoBehaviour m) { if (!m.awoken) Wake(m); else if (m.enabled) Call(m, "OnEnable"); }
            foreach (var ch in g.transform.children.ToList()) if (ch.gameObject.active) Activate(ch.gameObject);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToList())
                if (c is MonoBehaviour m && m.awoken && m.enabled) { Call(m, "OnDisable"); foreach (var co in coroutines) if (co.owner == m) co.done = true; }
            foreach (var ch in g.transform.children.ToList()) if (ch.gameObject.active) Deactivate(ch.gameObject);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var ch in g.transform.children.ToList()) Kill(ch.gameObject);
                foreach (var c in g.components.ToList()) { Leave(c); c.destroyed = true; }
                g.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform); else roots.Remove(g);
            }
            else if (o is Component c)
            {
                Leave(c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        /// A woken behaviour that goes is disabled (if it was live) and told it is destroyed.
        static void Leave(Component c)
        {
            if (c is MonoBehaviour m && m.awoken)
            {
                if (Live(m)) Call(m, "OnDisable");
                Call(m, "OnDestroy");
            }
        }

        static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var mi)) return mi;
            for (var x = t; x != null && mi == null; x = x.BaseType)
                mi = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
            return methods[(t, name)] = mi;
        }

        /// Sends a Unity message: calls the method of that name on the behaviour, if it has one.
        public static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var mi = Find(b.GetType(), name);
            if (mi == null) return;
            try
            {
                var r = mi.Invoke(b, mi.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        internal static void Delay(float t, Action a, MonoBehaviour owner = null) =>
            timers.Add(new Timer { time = Time.time + t, action = a, owner = owner });

        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
                if (c.wait != null) { if (!c.wait()) return; c.wait = null; }
                var e = c.stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                int frame = Time.frameCount;
                switch (e.Current)
                {
                    case WaitForSeconds w: float end = Time.time + w.seconds; c.wait = () => Time.time >= end; return;
                    case Coroutine co: c.wait = () => co.done; return;
                    case IEnumerator ie: c.stack.Push(ie); continue;
                    // Any other yielded value, null included, resumes on the next frame's
                    // coroutine pass; Unity resumes WaitForEndOfFrame at the end of the same frame
                    // and WaitForFixedUpdate after the next FixedUpdate.
                    default: c.wait = () => Time.frameCount > frame; return;
                }
            }
        }

        internal static Object Clone(Object original)
        {
            var map = new Dictionary<Object, Object>();
            var src = original is Component oc ? oc.gameObject : (GameObject)original;
            var copy = CopyTree(src, map, null);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
            if (!loading) Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            if (src.transform is RectTransform) g.AddComponent<RectTransform>();
            if (parent != null) g.transform.SetParent(parent, false);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var ch in src.transform.children.ToList()) CopyTree(ch.gameObject, map, g.transform);
            return g;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is GameObject) return;
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    var ft = f.FieldType;
                    if (ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(List<>)) continue;
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // The copy gets a new empty UnityEvent, so it loses the persistent listeners that
                // Unity's Instantiate carries over to the copy.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(Map(x, map));
                    return nl;
                // Any other value is shared by reference, so a field holding a serializable class,
                // or such an element of a list or array, points to the same instance in the
                // original and the copy; Unity gives the copy its own instance.
                default: return v;
            }
        }
    }
}
