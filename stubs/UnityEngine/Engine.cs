// The stand-in engine's core: the host's side (scenes, assets, frames, input, printing) and the
// lifecycle of objects, messages, coroutines and timers, in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static int Frame { get; private set; }
        public static readonly List<string> Log = new List<string>();
        public static Action<string> Output;
        public static Action HostInput;
        public static readonly Dictionary<string, object> AndroidAnswers = new Dictionary<string, object>();
        public static readonly List<string> GuiDrawn = new List<string>();

        internal static bool makingAsset, loading, quit;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<KeyValuePair<string, Object>> resources = new List<KeyValuePair<string, Object>>();
        internal static readonly Dictionary<GameObject, Rect> screenRects = new Dictionary<GameObject, Rect>();
        internal static string activeScene = "", pendingScene;
        internal static readonly List<string> guiClicks = new List<string>();
        static List<string> guiFrame = new List<string>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Timer { public MonoBehaviour owner; public string method; public double due; }

        public static void Print(string message)
        {
            string line = "frame " + Frame + ": " + message;
            Log.Add(line);
            Output?.Invoke(line);
        }

        // Destroys every object and clears every store, as a fresh start of the app.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); timers.Clear(); doomed.Clear();
            scenes.Clear(); resources.Clear(); screenRects.Clear(); AndroidAnswers.Clear();
            Log.Clear(); GuiDrawn.Clear(); guiClicks.Clear(); guiFrame.Clear();
            Physics.pairs.Clear();
            // Saved PlayerPrefs are wiped as well, while a real Unity app keeps them across
            // launches.
            PlayerPrefs.DeleteAll();
            Input.Clear();
            Time.Reset();
            // The random generator restarts from seed 1 on every reset, so runs repeat exactly;
            // Unity picks a different seed at each launch.
            Random.InitState(1);
            Frame = 0; activeScene = ""; pendingScene = null; quit = false;
        }

        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

        public static GameObject Prefab(string name, Transform parent = null)
        {
            makingAsset = true;
            GameObject go = new GameObject(name);
            makingAsset = false;
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static void AddResource(string path, Object asset) => resources.Add(new KeyValuePair<string, Object>(path.TrimEnd('/'), asset));
        public static void SetScreenRect(GameObject uiElement, Rect screenRect) => screenRects[uiElement] = screenRect;
        public static bool Quit => quit;

        // An unknown scene name is reported and changes nothing.
        internal static bool InBuild(string name)
        {
            if (!scenes.ContainsKey(name)) Print("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return scenes.ContainsKey(name);
        }

        // Loads a scene at once (the first one); LoadScene inside a frame waits for its end.
        public static void LoadSceneNow(string name)
        {
            if (!InBuild(name)) return;
            foreach (GameObject g in objects.ToList()) if (g.transform.parent == null && !g.keep) DestroyNow(g);
            // Host-registered resources last for one scene only; in Unity, assets under Resources
            // stay loadable whatever scene is open.
            resources.Clear();
            screenRects.Clear();
            Physics.pairs.Clear();
            activeScene = name;
            int first = objects.Count;
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            List<GameObject> created = objects.Skip(first).ToList();
            foreach (GameObject g in created) g.live = true;
            Print("scene " + name + " loaded");
            foreach (GameObject g in created) if (g.activeInHierarchy) Awaken(g);
        }

        // One frame of 1/60 s: input, Start, physics, Update, coroutines and timers, LateUpdate, OnGUI,
        // then the end of frame (deferred Destroy, input flags, pending scene load).
        public static void Step()
        {
            Frame++;
            Time.Advance();
            HostInput?.Invoke();
            guiFrame = new List<string>();
            foreach (Behaviour b in Behaviours()) if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            // Physics steps once per frame here, before Update; Unity runs FixedUpdate and its
            // physics zero or more times per frame on its own fixed timestep.
            Physics.Step();
            Broadcast("Update");
            RunCoroutines();
            RunTimers();
            Broadcast("LateUpdate");
            // OnGUI runs once per frame here; Unity calls it at least twice, once for the layout
            // event and once for the repaint event, plus once for each input event.
            Broadcast("OnGUI");
            GuiDrawn.Clear();
            GuiDrawn.AddRange(guiFrame);
            guiClicks.Clear();
            foreach (var d in doomed.ToList()) if (d.Value <= Time.timeAsDouble + 1e-9) { doomed.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadSceneNow(s); }
        }

        // A frame message reaches the started, enabled behaviours of active objects.
        static void Broadcast(string message)
        {
            foreach (Behaviour b in Behaviours()) if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, message);
        }

        internal static void Gui(string entry) => guiFrame.Add(entry);

        public static IEnumerable<GameObject> Live() => objects.Where(g => g.live && !g.destroyed).ToList();
        static List<Behaviour> Behaviours() => Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();

        internal static void Register(GameObject g)
        {
            if (g.isAsset) return;
            objects.Add(g);
            g.live = !loading;
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject g = c.gameObject;
            if (c is Behaviour b && g.live && g.activeInHierarchy) AwakenOne(b);
        }

        static void Awaken(GameObject g)
        {
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) AwakenOne(b);
        }

        static void AwakenOne(Behaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "OnEnable");
        }

        // Each object of a hierarchy with whether it is active now, to compare after a change.
        internal static List<KeyValuePair<GameObject, bool>> Activity(Transform root) =>
            root.Hierarchy().Select(t => new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.activeInHierarchy)).ToList();

        internal static void ActivityChanged(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var g in before) if (g.Value != g.Key.activeInHierarchy) ActiveChanged(g.Key, !g.Value);
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (!g.live) return;
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
            {
                if (nowActive)
                {
                    if (!b.awoken) AwakenOne(b);
                    else if (b.enabled) Call(b, "OnEnable");
                }
                else if (b.awoken)
                {
                    if (b.enabled) Call(b, "OnDisable");
                    if (b is MonoBehaviour m) StopCoroutines(m);
                }
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            }
            return methods[(type, name)] = m;
        }

        // Calls a message by name, private ones too; an exception is printed and the frame goes on.
        internal static object Call(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return null;
            try
            {
                object r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e && c is MonoBehaviour mb && (name == "Start" || name.StartsWith("On"))) { StartCoroutine(mb, e); return null; }
                return r;
            }
            catch (TargetInvocationException ex)
            {
                Exception inner = ex.InnerException ?? ex;
                Print("exception in " + c.GetType().Name + "." + name + ": " + inner.GetType().Name + ": " + inner.Message);
                return null;
            }
        }

        // Collision and trigger messages reach disabled components too.
        internal static void PhysicsMessage(GameObject g, string name, object arg)
        {
            if (!g.destroyed && g.activeInHierarchy) foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) if (b.awoken) Call(b, name, arg);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            if (routine == null) { c.done = true; return c; }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex)
            {
                Print("exception in " + c.owner.GetType().Name + " coroutine: " + ex.GetType().Name + ": " + ex.Message);
                more = false;
            }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            c.resumeFrame = Frame + 1;
            c.resumeTime = 0;
            c.waitFor = null;
            // A yielded WaitForSeconds resumes on the first frame whose time has reached the wait.
            // Any value not handled below, null included, resumes on the next frame, whereas Unity
            // resumes WaitForEndOfFrame later in the same frame.
            if (y is WaitForSeconds w) c.resumeTime = Time.timeAsDouble + w.seconds - 1e-9;
            else if (y is Coroutine inner) c.waitFor = inner;
            else if (y is IEnumerator nested) c.waitFor = StartCoroutine(c.owner, nested);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || Frame < c.resumeFrame || Time.timeAsDouble < c.resumeTime) continue;
                if (c.waitFor != null && !c.waitFor.done) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == owner) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) =>
            timers.Add(new Timer { owner = owner, method = method, due = Time.timeAsDouble + time - 1e-9 });

        static void RunTimers()
        {
            foreach (Timer t in timers.OrderBy(t => t.due).ToList())
            {
                if (t.owner.destroyed) { timers.Remove(t); continue; }
                if (t.due > Time.timeAsDouble) continue;
                timers.Remove(t);
                if (t.owner.gameObject.activeInHierarchy) Call(t.owner, t.method);
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj) doomed.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + t));
        }

        // Destroying calls OnDisable then OnDestroy, children first.
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = g.activeInHierarchy;
                foreach (Component c in g.components.ToList()) DestroyComponent(c, active);
                g.transform.parent?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is Behaviour b && b.awoken && c.gameObject.live)
            {
                if (active && b.enabled) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // Instantiate: clones the hierarchy, copies the serialized fields, points inner references at the clones.
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject root = CloneObject(source, map);
            loading = wasLoading;
            root.name = source.name + "(Clone)";
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation; }
            foreach (var pair in map) if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            List<GameObject> all = root.transform.Hierarchy().Select(t => t.gameObject).ToList();
            if (!loading)
            {
                foreach (GameObject g in all) g.live = true;
                foreach (GameObject g in all) if (g.activeInHierarchy) Awaken(g);
            }
            return original is Component ? map[original] : root;
        }

        static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, activeSelfValue = src.activeSelfValue };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CloneObject(child.gameObject, map);
                cg.transform.SetParent(g.transform, false);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) copy.Add(CopyValue(e, map));
                return copy;
            }
            // A struct is returned as it stands, so object references inside it still point at the
            // original hierarchy; Unity's Instantiate also remaps references held in serializable
            // structs.
            if (t.IsClass && t != typeof(string) && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t))
            {
                object copy = Activator.CreateInstance(t);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
