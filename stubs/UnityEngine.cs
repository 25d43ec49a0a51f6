// Stand-in for the Unity engine (UnityEngine, SceneManagement, Video, SocialPlatforms, Events):
// it runs the game's scripts on a game-time frame loop and draws nothing. Only the members the
// game calls are here, with Unity's meaning; Engine is the host's handle on the loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: scene building, the frame loop, timers.</summary>
    public static class Engine
    {
        /// <summary>While true, new GameObjects are dormant assets (prefabs, or a scene being built).</summary>
        public static bool Building;
        /// <summary>Builds the named scene; set by the host.</summary>
        public static Action<string> SceneBuilder;
        public static Action QuitHandler;
        public static Action<string> UrlHandler;
        public static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static readonly List<GameObject> Live = new List<GameObject>();
        internal static readonly List<Timer> Timers = new List<Timer>();
        internal static readonly List<Object> DestroyQueue = new List<Object>();
        static string pendingScene;

        internal class Timer
        {
            public float at, repeat;
            public MonoBehaviour owner;
            public string name;
            public Func<bool> step; // for tweens and coroutines: true when done
            public Action action;
            public bool dead;
        }

        /// <summary>Wakes a dormant hierarchy built by the host: Awake and OnEnable, as a scene load does.</summary>
        public static void Wake(GameObject root)
        {
            foreach (var go in root.Hierarchy()) go.asset = false;
            root.RunAwake();
        }

        /// <summary>The live objects at the top of the hierarchy.</summary>
        public static List<GameObject> Roots() { return Live.Where(g => !g.destroyed && !g.asset && g.transform.parent == null).ToList(); }

        public static void LoadScene(string name)
        {
            pendingScene = name;
            if (!inFrame) FlushScene();
        }

        static bool inFrame;

        static void FlushScene()
        {
            while (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (var go in Live.ToArray())
                    if (go.transform.parent == null && !go.keep && !go.asset) Object.DestroyNow(go);
                Timers.RemoveAll(t => t.owner != null && !t.owner);
                SceneBuilder?.Invoke(name);
            }
        }

        internal static void Schedule(float delay, Action action, MonoBehaviour owner = null, string name = null, float repeat = -1)
        {
            Timers.Add(new Timer { at = Time.time + delay, action = action, owner = owner, name = name, repeat = repeat });
        }

        internal static void AddStepper(Func<bool> step, MonoBehaviour owner)
        {
            Timers.Add(new Timer { step = step, owner = owner, at = Time.time });
        }

        /// <summary>One frame of dt game seconds: Start, Update, timers, coroutines and tweens, then destroys.</summary>
        public static void Frame(float dt)
        {
            inFrame = true;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var mb in AllBehaviours())
                if (!mb.started && mb.isActiveAndEnabled && !Doomed(mb)) { mb.started = true; mb.Send("Start"); }
            foreach (var mb in AllBehaviours())
                if (mb.started && mb.isActiveAndEnabled && !Doomed(mb)) mb.Send("Update");
            foreach (var t in Timers.ToArray())
            {
                if (t.dead) continue;
                if (t.owner != null && !t.owner) { t.dead = true; continue; }
                if (t.step != null)
                {
                    if (t.owner != null && !t.owner.gameObject.activeInHierarchy) { t.dead = true; continue; }
                    bool done;
                    try { done = t.step(); }
                    catch (Exception e) { Debug.LogError(e); done = true; }
                    if (done) t.dead = true;
                    continue;
                }
                if (Time.time + 1e-4f < t.at) continue;
                if (t.repeat > 0) t.at += t.repeat; else t.dead = true;
                try { t.action(); } catch (Exception e) { Debug.LogError(e); }
            }
            Timers.RemoveAll(t => t.dead);
            EndOfFrame();
            inFrame = false;
            FlushScene();
        }

        static bool Doomed(Component c)
        {
            if (c.doomed) return true;
            for (var t = c.transform; t != null; t = t.parent) if (t.gameObject.doomed) return true;
            return false;
        }

        static void EndOfFrame()
        {
            while (DestroyQueue.Count > 0)
            {
                var list = DestroyQueue.ToArray();
                DestroyQueue.Clear();
                foreach (var o in list) Object.DestroyNow(o);
            }
        }

        /// <summary>The application is closing: every live behaviour hears OnApplicationQuit, once.</summary>
        public static void Quit()
        {
            if (quit) return;
            quit = true;
            foreach (var mb in AllBehaviours()) if (mb.awoke) mb.Send("OnApplicationQuit");
        }
        static bool quit;

        internal static IEnumerable<MonoBehaviour> AllBehaviours()
        {
            foreach (var go in Live.ToArray())
                if (!go.destroyed)
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour mb) yield return mb;
        }
    }

    public class Object
    {
        internal bool destroyed;
        string objName;
        public virtual string name { get { return objName; } set { objName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Only the name is returned here; Unity's Object.ToString also appends the type in
        /// parentheses, such as "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { if (obj) { obj.doomed = true; Engine.DestroyQueue.Add(obj); } }
        /// <summary>Set by Destroy: the object goes at frame end, and gets no Start or Update before then.</summary>
        internal bool doomed;
        public static void Destroy(Object obj, float t) { if (obj) Engine.Schedule(t, () => Destroy(obj)); }
        public static void DestroyImmediate(Object obj) { DestroyNow(obj); }
        /// <summary>
        /// Any object is accepted and its topmost ancestor is kept; Unity keeps only root
        /// GameObjects and, for a child, logs a warning and keeps nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) { var t = go.transform; while (t.parent != null) t = t.parent; t.gameObject.keep = true; }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)CloneObject(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)CloneObject(original, parent); }
        /// <summary>
        /// worldPositionStays is ignored: the clone always keeps its local values under the new
        /// parent, whereas Unity, when it is true, keeps the original's world position instead.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)CloneObject(original, parent); }
        /// <summary>
        /// rotation is ignored here; Unity gives the clone that rotation as well as the position.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var o = (T)CloneObject(original, null);
            var go = o as GameObject ?? (o as Component).gameObject;
            go.transform.position = position;
            return o;
        }

        static Object CloneObject(Object original, Transform parent)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            // An Object that is neither a GameObject nor a Component, such as a Material or
            // TextAsset, comes back as the same instance here; Unity's Instantiate returns a new
            // copy.
            if (srcGo == null) return original;
            var map = new Dictionary<object, object>();
            var clone = srcGo.CloneTree(map, parent);
            foreach (var kv in map)
                if (kv.Value is Component c && !(c is Transform)) RemapFields(c, map);
            clone.name = srcGo.name + "(Clone)";
            if (clone.activeInHierarchy) clone.RunAwake();
            return original is GameObject ? clone : (Object)map[original];
        }

        static void RemapFields(object target, Dictionary<object, object> map)
        {
            for (var t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.FieldType.IsPrimitive || f.FieldType == typeof(string)) continue;
                    var v = f.GetValue(target);
                    var nv = Remap(v, map);
                    if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
                }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
            // Arrays of primitives, and objects of any class other than Object, arrays and List,
            // stay shared between original and clone; Unity deep-copies serialized arrays and
            // serializable classes.
            if (v is Array a && !a.GetType().GetElementType().IsPrimitive)
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v) nl.Add(Remap(e, map));
                return nl;
            }
            return v;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Engine.Live)
                if (!go.destroyed && go.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(go)) return go;
                    foreach (var c in go.components) if (type.IsInstanceOfType(c)) return c;
                }
            return null;
        }

        internal virtual void AfterClone() { }
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.AfterClone(); return o; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, keep, awake;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            asset = Engine.Building;
            // Every GameObject gets a RectTransform here, even outside a canvas; in Unity a new
            // GameObject has a plain Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Live.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || asset) return false;
                for (var t = transform; t != null; t = t.parent) if (!t.gameObject.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            if (!value) foreach (var mb in MonoBehavioursBelow(true)) if (was && mb.enabled && mb.awoke && mb.gameObject.activeInHierarchy) mb.Send("OnDisable");
            active = value;
            if (value && activeInHierarchy) RunAwake();
        }

        /// <summary>Awake (once) and OnEnable for every behaviour now active below this object.</summary>
        internal void RunAwake()
        {
            foreach (var mb in MonoBehavioursBelow(false))
            {
                if (!mb.gameObject.activeInHierarchy || mb.destroyed) continue;
                if (!mb.awoke) { mb.awoke = true; mb.Send("Awake"); }
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.Send("OnEnable");
            }
        }

        List<MonoBehaviour> MonoBehavioursBelow(bool all)
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in Hierarchy())
                if (all || go.active)
                    foreach (var c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.Hierarchy()) yield return g;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var go in Hierarchy())
                if (includeInactive || go.activeInHierarchy || asset)
                {
                    var c = go.GetComponent(typeof(T));
                    if (c != null) return (T)(object)c;
                }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (var go in Hierarchy())
                if (includeInactive || go.activeInHierarchy || asset)
                    foreach (var c in go.components) if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        /// <summary>
        /// Parents are searched whether active or not; Unity's GetComponentInParent returns only
        /// components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.awoke = true;
                mb.Send("Awake");
                if (mb.enabled && !mb.destroyed) mb.Send("OnEnable");
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoke && activeInHierarchy)
            {
                if (mb.enabled) mb.Send("OnDisable");
                mb.Send("OnDestroy");
            }
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            bool wasActive = activeInHierarchy;
            foreach (var go in Hierarchy().Reverse().ToArray())
            {
                foreach (var c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoke && wasActive && go.activeInHierarchy && mb.enabled) mb.Send("OnDisable");
                }
            }
            foreach (var go in Hierarchy().Reverse().ToArray())
            {
                foreach (var c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoke) mb.Send("OnDestroy");
                    c.destroyed = true;
                }
                go.destroyed = true;
                Engine.Live.Remove(go);
            }
            if (transform.parent != null) transform.parent.children.Remove(transform);
        }

        internal GameObject CloneTree(Dictionary<object, object> map, Transform parent)
        {
            // A clone made while a scene is being built stays dormant until the scene wakes.
            var go = new GameObject(name);
            go.active = active;
            map[this] = go;
            var src = transform;
            var dst = go.transform;
            map[src] = dst;
            dst.CopyFrom(src);
            if (parent != null) dst.SetParent(parent, false);
            foreach (var c in components)
            {
                if (c is Transform || c.destroyed) continue;
                // Every field, including private unserialized ones, is copied as it stands;
                // Unity's Instantiate copies only serialized fields and leaves the rest at their
                // initial values.
                var nc = (Component)c.ShallowCopy();
                nc.gameObject = go;
                nc.destroyed = false;
                if (nc is MonoBehaviour mb) { mb.awoke = false; mb.started = false; }
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.children.ToArray())
                child.gameObject.CloneTree(map, dst);
            return go;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                var root = Engine.Live.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
                if (root == null) return null;
                var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            foreach (var go in Engine.Live)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public void SendMessage(string method) { SendMessage(method, null); }
        /// <summary>
        /// A message that no behaviour implements is dropped silently; Unity's default
        /// RequireReceiver option logs an error instead.
        /// </summary>
        public void SendMessage(string method, object arg)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb) mb.Send(method, arg);
        }
    }

    public class Component : Object
    {
        GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string method) { go.SendMessage(method); }
        public void SendMessage(string method, object arg) { go.SendMessage(method, arg); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoke && gameObject != null && gameObject.activeInHierarchy)
                {
                    mb.Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal Engine.Timer timer;
        internal IEnumerator routine;
        internal bool done;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoke, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        List<Coroutine> routines = new List<Coroutine>();

        internal override void AfterClone() { routines = new List<Coroutine>(); }

        internal static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                         .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message method by name, as Unity does (any access level).</summary>
        internal object Send(string name, object arg = null)
        {
            if (destroyed) return null;
            var m = Find(GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            try
            {
                var r = m.Invoke(this, args);
                if (r is IEnumerator e) StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogError(GetType().Name + "." + name + ": " + e.InnerException); return null; }
        }

        /// <summary>
        /// On an inactive GameObject the body still runs up to its first yield and the rest is
        /// dropped at the next frame; Unity refuses to start it and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine };
            routines.Add(co);
            float waitUntil = -1;
            Coroutine waitingFor = null;
            IEnumerator inner = null;
            Func<bool> step = () =>
            {
                if (co.done) return true;
                if (waitUntil >= 0 && Time.time + 1e-4f < waitUntil) return false;
                if (waitingFor != null && !waitingFor.done) return false;
                waitUntil = -1; waitingFor = null;
                if (inner != null)
                {
                    if (inner.MoveNext()) return Handle(inner.Current);
                    inner = null;
                }
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); more = false; }
                if (!more) { co.done = true; routines.Remove(co); return true; }
                return Handle(routine.Current);
            };
            bool Handle(object y)
            {
                if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                else if (y is Coroutine c) waitingFor = c;
                else if (y is IEnumerator ie) waitingFor = StartCoroutine(ie);
                return false;
            }
            // The body runs at once up to its first yield, as in Unity.
            step();
            // A routine started during Start or Update is stepped again in that same frame's timer
            // pass, so a yield of null there lasts no frame; in Unity it resumes on the next
            // frame.
            if (!co.done) Engine.AddStepper(() => co.done || step(), this);
            return co;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Find(GetType(), methodName);
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            var co = StartCoroutine(e);
            co.timer = new Engine.Timer { name = methodName };
            return co;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var co in routines.ToArray()) if (co.timer != null && co.timer.name == methodName) { co.done = true; routines.Remove(co); }
        }
        public void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; routines.Remove(co); } }
        public void StopCoroutine(IEnumerator routine) { foreach (var co in routines.ToArray()) if (co.routine == routine) { co.done = true; routines.Remove(co); } }

        public void Invoke(string methodName, float time) { Engine.Schedule(time, () => Send(methodName), this, methodName); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Schedule(time, () => Send(methodName), this, methodName, repeatRate); }
        public void CancelInvoke(string methodName) { foreach (var t in Engine.Timers) if (t.owner == this && t.name == methodName) t.dead = true; }
        public void CancelInvoke() { foreach (var t in Engine.Timers) if (t.owner == this && t.name != null) t.dead = true; }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition; localScale = t.localScale; localRotation = t.localRotation;
            if (this is RectTransform r && t is RectTransform s)
            {
                r.sizeDelta = s.sizeDelta; r.anchorMin = s.anchorMin; r.anchorMax = s.anchorMax; r.pivot = s.pivot;
                r.offsetMin = s.offsetMin; r.offsetMax = s.offsetMax;
            }
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
            // Only the change from inactive to active is handled: an object moved under an
            // inactive parent gets no OnDisable here, which Unity sends.
            if (!wasActive && gameObject.activeInHierarchy) gameObject.RunAwake();
        }

        /// <summary>
        /// Parent rotation and scale play no part: a child at local (1,0,0) under a parent at
        /// (5,0,0) scaled by 2 is at (6,0,0) here and at (7,0,0) in Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }
        /// <summary>
        /// World rotation is just the local one here; Unity composes it with every parent's
        /// rotation.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin, offsetMax;
        /// <summary>
        /// anchoredPosition is the plain local position here; in Unity it is measured from the
        /// anchors, so the two differ when the anchors lie away from the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get { return new Vector2(localPosition.x, localPosition.y); } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        /// <summary>
        /// The rect is centred whatever the pivot; Unity puts its corner at minus pivot times size,
        /// so a 100 by 100 rect with pivot (0,0) starts at (0,0) there and at (-50,-50) here.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1f;
    }

    public static class Debug
    {
        public static TextWriter Output = Console.Error;
        public static void Log(object message) { Output.WriteLine(message); }
        public static void LogError(object message) { Output.WriteLine("error: " + message); }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer, WindowsEditor, OSXEditor }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static void OpenURL(string url) { Engine.UrlHandler?.Invoke(url); }
        public static void Quit() { Engine.Quit(); Engine.QuitHandler?.Invoke(); }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public enum KeyCode { None, Escape, Return, Space }

    public static class Input
    {
        public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        public static bool MouseHeld;
        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        /// <summary>
        /// The button number is ignored: any button reads as held while MouseHeld is set, unlike
        /// Unity, which tracks each button.
        /// </summary>
        public static bool GetMouseButton(int button) { return MouseHeld; }
    }

    /// <summary>Kept in a JSON file under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> store;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Store
        {
            get
            {
                if (store == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return store;
            }
        }
        static void Put(string key, object v) { Store[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void SetString(string key, string value) { Put(key, value); }
        public static void SetInt(string key, int value) { Put(key, value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def)
        {
            return Store.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def)
        {
            return Store.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : def;
        }
        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static void DeleteAll() { Store.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Store));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
        /// <summary>
        /// These are the text re-encoded as UTF-8, not the raw file, so a binary .bytes asset that
        /// is not valid UTF-8 comes back altered; Unity gives the file's raw bytes.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    /// <summary>Text assets from the copied Resources folder, prefabs the host registers, blank art otherwise.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (Engine.Registered.TryGetValue(path, out var o) && type.IsInstanceOfType(o)) return o;
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".json", ".txt", ".csv", ".bytes" })
                {
                    var file = Path.Combine(Engine.ResourcesPath, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                return null;
            }
            // A Sprite, AudioClip or Texture2D comes back blank for any path, even one with no
            // asset; Unity returns null when nothing is found.
            if (type == typeof(Sprite)) return new Sprite { name = Path.GetFileName(path) };
            if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
            if (type == typeof(Texture2D)) return new Texture2D(2, 2) { name = Path.GetFileName(path) };
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }

    /// <summary>Public and [SerializeField] fields, as Unity's serializer sees them.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
            // GetFields does not return private fields declared in base classes, so a
            // [SerializeField] private field of a parent class is left out; Unity's serializer
            // includes it.
            foreach (var f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (f.GetCustomAttribute<SerializeField>() == null) continue;
                var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        /// <summary>
        /// pretty is ignored and the output is never indented; Unity indents it when pretty is
        /// true.
        /// </summary>
        public static string ToJson(object obj, bool pretty) { return ToJson(obj); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
        public Vector3 eulerAngles;
        /// <summary>
        /// Only the angles are kept, while x, y, z and w stay at identity; Unity computes them from
        /// the angles.
        /// </summary>
        public static Quaternion Euler(Vector3 e) { return new Quaternion { w = 1, eulerAngles = e }; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color blue { get { return new Color(0, 0, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
        /// <summary>
        /// No clamping, and truncation instead of rounding: 0.5 gives 127 here and 128 in Unity,
        /// which clamps each channel to 0..1 and rounds.
        /// </summary>
        public static implicit operator Color32(Color c) { return new Color32((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255)); }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int f) { return Math.Abs(f); }
        public static float Clamp01(float t) { return t < 0 ? 0 : t > 1 ? 1 : t; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float InverseLerp(float a, float b, float v) { return a == b ? 0 : Clamp01((v - a) / (b - a)); }
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
    }

    public static class Random
    {
        public static System.Random Source = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : Source.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)Source.NextDouble() * (max - min); }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture?.name }; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { RGB24, RGBA32, ARGB32 }

    public class Texture2D : Texture
    {
        byte[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new byte[width * height * 3]; }
        /// <summary>
        /// The format and mip flag are ignored; in Unity the format decides the channels, such as
        /// alpha for RGBA32.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Nothing is read, so pixels stay as they were; Unity copies them from the active render
        /// target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>
        /// The data is kept undecoded, the size stays unchanged and true is returned for any input;
        /// Unity decodes PNG or JPG data, resizes the texture to match and returns false for data
        /// it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data) { pixels = data; return true; }
        /// <summary>A valid PNG of the texture's size (blank, since nothing is drawn).</summary>
        public byte[] EncodeToPNG()
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            void Chunk(string type, byte[] data)
            {
                var len = BitConverter.GetBytes(data.Length); Array.Reverse(len); ms.Write(len);
                var td = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
                ms.Write(td);
                var crc = BitConverter.GetBytes(Crc(td)); Array.Reverse(crc); ms.Write(crc);
            }
            var ihdr = new List<byte>();
            foreach (var v in new[] { width, height }) { var b = BitConverter.GetBytes(v); Array.Reverse(b); ihdr.AddRange(b); }
            ihdr.AddRange(new byte[] { 8, 2, 0, 0, 0 });
            Chunk("IHDR", ihdr.ToArray());
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(new byte[width * 3]); }
            var z = new MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            Chunk("IDAT", z.ToArray());
            Chunk("IEND", new byte[0]);
            return ms.ToArray();
        }
        static uint Crc(byte[] data)
        {
            uint c = 0xffffffff;
            foreach (var b in data) { c ^= b; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1; }
            return c ^ 0xffffffff;
        }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Records the states played; clips and their events are not run (the host sends those).</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public List<string> Played = new List<string>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal override void AfterClone()
        {
            Played = new List<string>();
            parameters = new Dictionary<string, object>();
        }
        public void Play(string stateName) { Played.Add(stateName); }
        public void Play(string stateName, int layer) { Play(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void Rebind() { }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>Records what is played; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f, spatialBlend;
        public bool isPlaying { get; private set; }
        public static readonly List<string> History = new List<string>();
        /// <summary>
        /// isPlaying stays true until Stop or Pause; in Unity it turns false once a non-looping
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; History.Add(clip != null ? clip.name : "(none)"); }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
    }

    public enum GradientMode { Blend, Fixed }
    public class Gradient { public GradientMode mode; }
    public enum LineAlignment { View, TransformZ }
    public enum MotionVectorGenerationMode { Camera, Object, ForceNoMotion }

    public class LineRenderer : Behaviour
    {
        public Material material;
        public float startWidth, endWidth;
        public LineAlignment alignment;
        public int numCapVertices, numCornerVertices;
        public Color startColor, endColor;
        public bool useWorldSpace = true;
        public Gradient colorGradient = new Gradient();
        public MotionVectorGenerationMode motionVectorGenerationMode;
        Vector3[] points = new Vector3[0];
        internal override void AfterClone() { points = (Vector3[])points.Clone(); }
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 p) { points[index] = p; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        static Camera mainCamera;
        /// <summary>
        /// A camera is made when none is set; Unity returns null when no enabled camera is tagged
        /// MainCamera.
        /// </summary>
        public static Camera main { get { if (mainCamera == null) mainCamera = new GameObject("Main Camera").AddComponent<Camera>(); return mainCamera; } }
        /// <summary>
        /// Returns the point unchanged; Unity maps screen pixels to world space through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }

    /// <summary>No outside network: a request finishes at once with an error unless the host set a handler.</summary>
    public class WWW : IDisposable
    {
        public static Func<string, byte[]> Fetch;
        public string url;
        public byte[] bytes;
        public string error;
        public WWW(string url)
        {
            this.url = url;
            try { bytes = Fetch?.Invoke(url); } catch (Exception e) { error = e.Message; }
            if (bytes == null && error == null) error = "no connection";
        }
        /// <summary>
        /// The form is ignored and the request is the same as a plain one by URL; Unity's WWW sends
        /// a POST with the form.
        /// </summary>
        public WWW(string url, WWWForm form) : this(url) { }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (bytes != null) t.LoadImage(bytes); return t; } }
        public void Dispose() { }
    }

    public class WWWForm
    {
        public readonly Dictionary<string, byte[]> Fields = new Dictionary<string, byte[]>();
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { Fields[fieldName] = contents; }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active = new SocialPlatforms.LocalPlatform();
        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string id { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    /// <summary>The platform before any other is activated: nobody signs in.</summary>
    public class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public void Authenticate(Action<bool> callback) { callback(false); }
        public bool authenticated { get { return false; } }
        public string id { get { return "0"; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        /// <summary>
        /// The mode is ignored, so Additive replaces the scene as Single does; Unity keeps the
        /// loaded scenes in Additive mode.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName); }
    }
}

namespace UnityEngine.Video
{
    /// <summary>Plays a clip of `length` game seconds, then raises loopPointReached.</summary>
    public class VideoPlayer : Behaviour
    {
        public float length = 3f;
        public float playbackSpeed = 1f;
        public bool isPlaying { get; private set; }
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public void Play()
        {
            isPlaying = true;
            Engine.Schedule(length / (playbackSpeed <= 0 ? 1 : playbackSpeed), () =>
            {
                if (!this) return;
                isPlaying = false;
                loopPointReached?.Invoke(this);
            });
        }
        /// <summary>
        /// The finish scheduled by Play is not cancelled, so loopPointReached still fires after
        /// Stop, and each extra Play raises it once more; in Unity a stopped video raises no loop
        /// point.
        /// </summary>
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

}

namespace UnityEngine.Networking { public class UnityWebRequest { } }
namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)] public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
