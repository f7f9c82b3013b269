// Stand-in for the Unity engine (not Unity): the player's part. It registers and loads scenes,
// runs the lifecycle (Awake, OnEnable, Start, Update, coroutines, LateUpdate, deferred Destroy)
// at 30 frames a second, clones objects, and hands keys, pointer and application events to the
// scripts. No rendering, physics or audio output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>Where every line the engine prints goes (sounds, URLs, logs).</summary>
        public static Action<string> Output = Console.WriteLine;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool running;
        /// <summary>Set by Application.Quit: no frame runs after the one that quit.</summary>
        public static bool Quitting { get; internal set; }
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static object pendingScene;
        static readonly List<Object> destroyQueue = new List<Object>();

        public static void Print(string line) => Output(line);

        public static void RegisterScene(string name, Action build)
        {
            int at = scenes.FindIndex(s => s.name == name);
            if (at >= 0) scenes[at] = (name, build); else scenes.Add((name, build));
        }

        /// <summary>Builds the scene at once, then wakes every active component in creation order.</summary>
        public static void LoadScene(object nameOrIndex)
        {
            Quitting = false;
            LoadScene(nameOrIndex, false);
        }
        /// <summary>A script's load (Application.LoadLevel) keeps what DontDestroyOnLoad marked; the start's drops all.</summary>
        static void LoadScene(object nameOrIndex, bool keep)
        {
            // An index counts scenes in the order they were first registered, standing in for the
            // scene order Unity takes from its build settings.
            var scene = nameOrIndex is int i ? scenes[i] : scenes.First(s => s.name == (string)nameOrIndex);
            foreach (var g in SceneObjects().Where(g => g.transform.parent == null && !(keep && g.kept)).ToList()) Kill(g);
            objects.RemoveAll(g => g.destroyed);
            destroyQueue.Clear();
            pendingScene = null;
            Input.Clear();
            running = false;
            justLoaded = true;
            scene.build();
            running = true;
            foreach (var g in objects.ToList())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components.ToList()) Wake(c);
        }
        internal static void RequestLoad(object nameOrIndex) => pendingScene = nameOrIndex;
        static bool justLoaded;
        /// <summary>Runs frames until a loaded scene has had its first frame, as the player shows nothing before.</summary>
        public static void Settle() { while (justLoaded) Step(); }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed);
        static IEnumerable<MonoBehaviour> Live() =>
            SceneObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, then the end of frame.</summary>
        public static void Step()
        {
            justLoaded = false;
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            foreach (var m in Live())
                if (IsOn(m) && !m.started) { m.started = true; Call(m, "Start"); }
            foreach (var m in Live()) if (IsOn(m) && m.started) Call(m, "Update");
            foreach (var m in Live())
                if (IsOn(m))
                    foreach (var co in m.coroutines.ToList())
                        if (!co.done && Ready(co)) Advance(m, co);
            foreach (var m in Live()) if (IsOn(m) && m.started) Call(m, "LateUpdate");
            foreach (var o in destroyQueue.ToList()) Kill(o);
            destroyQueue.Clear();
            // Player preferences are written at the end of every frame here, while Unity writes
            // them only on an explicit Save or when the application quits.
            PlayerPrefs.Save();
            Input.EndFrame();
            if (pendingScene != null) LoadScene(pendingScene, true);
        }
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / Time.deltaTime); i < n && !Quitting; i++) Step();
        }

        /// <summary>Presses a key: Input.GetKeyDown sees it in the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);

        /// <summary>Sends a pointer event ("down", "up" or "exit") to the object's handlers.</summary>
        public static void Pointer(GameObject g, string kind)
        {
            var data = new PointerEventData();
            foreach (var c in g.components.ToList())
                try { Handle(c, kind, data); }
                catch (Exception e) { Report(e); }
        }
        static void Handle(Component c, string kind, PointerEventData data)
        {
            switch (kind)
            {
                case "down": (c as IPointerDownHandler)?.OnPointerDown(data); break;
                case "up": (c as IPointerUpHandler)?.OnPointerUp(data); break;
                case "exit": (c as IPointerExitHandler)?.OnPointerExit(data); break;
            }
        }

        /// <summary>Sends OnApplicationPause / OnApplicationFocus to every active script.</summary>
        public static void ApplicationEvent(string method, bool value)
        {
            foreach (var m in Live()) if (IsOn(m)) Call(m, method, value);
        }

        static bool IsOn(Behaviour b) => !b.destroyed && b.isOn;

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.isOn && b.gameObject.activeInHierarchy && !b.destroyed) { b.isOn = true; Call(b, "OnEnable"); }
        }
        static void Sleep(Component c)
        {
            if (c is MonoBehaviour m) m.StopAllCoroutines();
            if (c is Behaviour b && b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
        }
        internal static void ActivationChanged(GameObject g, bool active)
        {
            foreach (var t in Tree(g.transform, true))
                foreach (var c in t.gameObject.components.ToList())
                    if (active) Wake(c); else Sleep(c);
        }
        /// <summary>The transform and all below it, depth first; with onlyActive, none below an inactive object.</summary>
        internal static IEnumerable<Transform> Tree(Transform t, bool onlyActive)
        {
            if (onlyActive && !t.gameObject.active) yield break;
            yield return t;
            foreach (var c in t.children.ToList())
                foreach (var d in Tree(c, onlyActive)) yield return d;
        }

        internal static void Destroy(Object o, bool now)
        {
            if (o is null || o.destroyed) return;
            if (now || !running) Kill(o); else if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }
        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var t in Tree(g.transform, false).Reverse().ToList())
                    foreach (var c in t.gameObject.components.ToList()) Kill(c);
                g.transform.parent?.children.Remove(g.transform);
                foreach (var t in Tree(g.transform, false).ToList()) t.gameObject.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c.gameObject.inScene && running) { Sleep(c); if (c is Behaviour b && b.awoken) Call(c, "OnDestroy"); }
                c.destroyed = true;
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static MethodInfo Find(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(Flags | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(t, name, args)] = m;
        }
        /// <summary>Calls a message method (such as Update) by name, as Unity does, if the script has it.</summary>
        internal static void Call(Component c, string name, params object[] args)
        {
            var m = Find(c.GetType(), name, args.Length);
            if (m == null) return;
            object r;
            try { r = m.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return; }
            if (r is IEnumerator e2 && c is MonoBehaviour mb) mb.StartCoroutine(e2);
        }
        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        public static void Report(Exception e) =>
            Print($"exception: {e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()}");

        static bool Ready(Coroutine co) =>
            Time.frameCount >= co.resumeFrame && Time.time + 1e-4f >= co.waitUntil && (co.waitingOn == null || co.waitingOn.done);
        internal static void Advance(MonoBehaviour m, Coroutine co)
        {
            co.waitingOn = null;
            while (co.stack.Count > 0)
            {
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Report(x); co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                if (co.done) return;
                co.resumeFrame = Time.frameCount + 1;
                switch (e.Current)
                {
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
                    case IEnumerator inner: co.stack.Push(inner); continue;
                    case Coroutine other: co.waitingOn = other; return;
                    // Null and any other yielded value resume in the next frame after Update here;
                    // Unity waits on some yield types in their own way, such as WaitForEndOfFrame,
                    // WaitForFixedUpdate or an AsyncOperation.
                    default: return;
                }
            }
            co.done = true;
            m.coroutines.Remove(co);
        }

        /// <summary>A prefab made in code: a template outside the scene, for Instantiate to clone.</summary>
        public static GameObject Template(string name) => new GameObject(name, false);

        /// <summary>
        /// A script read from a scene or prefab has its serialized strings, lists and arrays
        /// empty rather than null, as Unity's deserialization leaves them.
        /// </summary>
        internal static void InitSerialized(Component c)
        {
            if (c.GetType().Assembly == typeof(Engine).Assembly) return;
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(Flags | BindingFlags.DeclaredOnly))
                {
                    // Only public fields are given empty values; Unity also deserializes private
                    // fields marked SerializeField, and those stay null here.
                    if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic) continue;
                    if (f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        /// <summary>Copies an object and its hierarchy with the serialized field values, as Instantiate does.</summary>
        internal static Object Clone(Object original)
        {
            var src = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            var root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (running && root.activeInHierarchy)
                foreach (var t in Tree(root.transform, true))
                    foreach (var c in t.gameObject.components.ToList()) Wake(c);
            return (Object)map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, true, src.transform is RectTransform) { tag = src.tag, active = src.active };
            map[src] = g;
            map[src.transform] = g.transform;
            src.transform.CopyTo(g.transform);
            if (src.transform is RectTransform r) ((RectTransform)g.transform).sizeDelta = r.sizeDelta;
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(Flags | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == typeof(Engine).Assembly;
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    // For script types only public fields are copied, so a private field marked
                    // SerializeField keeps its constructor value in the clone, whereas Unity's
                    // Instantiate copies it.
                    if (!engine && !f.IsPublic) continue;
                    if (engine && (t == typeof(Behaviour) || t == typeof(MonoBehaviour))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var n)) return n;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) copy.Add(Remap(x, map));
                return copy;
            }
            // Dictionaries are copied entry by entry into a new one here; Unity does not serialize
            // dictionaries, so there a clone gets whatever its field initializer makes instead.
            if (v is IDictionary d)
            {
                var copy = (IDictionary)Activator.CreateInstance(v.GetType());
                foreach (DictionaryEntry x in d) copy[x.Key] = x.Value;
                return copy;
            }
            // A module of a built-in component (such as particle emission) belongs to its copy.
            if (v.GetType().IsClass && !(v is Object) && !(v is Delegate) && v.GetType().Assembly == typeof(Engine).Assembly)
                return typeof(object).GetMethod("MemberwiseClone", Flags).Invoke(v, null);
            return v;
        }
    }
}
