// Stand-in for the Unity player's frame loop: scenes, messages, coroutines, Invoke, Destroy and
// Instantiate. Engine is the stand-in's own control surface for the host (not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Code that steps by this, such as AnimatePosition, treats every frame as 1/30 s, unlike
        /// Unity, where frame length varies.
        /// </summary>
        public const float FrameStep = 1f / 30f;
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static string pendingScene;

        /// <summary>Index of the scene loaded last.</summary>
        public static int LoadedLevel { get; private set; } = -1;

        public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }
        public static void Reset()
        {
            all.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear();
            // Random is seeded with 1 on each Reset, so runs repeat, unlike Unity, whose seed
            // differs from run to run.
            pendingScene = null; LoadedLevel = -1; Time.Reset(); Input.Reset(); Physics.Reset(); Random.InitState(1);
        }

        /// <summary>Marks a host-built object and its children as a prefab: kept out of the scene.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        internal static void Register(GameObject go) { all.Add(go); }
        public static IEnumerable<GameObject> Live() { return all.Where(g => !g.destroyed && !g.isPrefab).ToList(); }
        internal static bool IsLive(Component c) { return c && !c.gameObject.isPrefab && !c.gameObject.destroyed && c.gameObject.activeSelf; }
        static bool Runs(Component c) { return IsLive(c) && (!(c is Behaviour) || ((Behaviour)c).enabled); }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name);
            return methods[(t, name)] = m;
        }
        /// <summary>Delivers a message to one component, if it has such a method.</summary>
        public static bool Send(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(c.GetType().Name + "." + message + ": " + e.InnerException); }
            return true;
        }
        /// <summary>Delivers a message to every running script of a GameObject.</summary>
        public static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.components.ToList()) if (c is MonoBehaviour && Runs(c)) Send(c, message, args);
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour) || c.gameObject.isPrefab || !c.gameObject.activeSelf) return;
            MonoBehaviour b = (MonoBehaviour)c;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && c) Send(b, "OnEnable");
        }
        internal static void Added(Component c) { if (!loading) Wake(c); }
        internal static void ActiveChanged(GameObject go)
        {
            if (loading || go.isPrefab) return;
            if (go.activeSelf) foreach (Component c in go.components.ToList()) Wake(c);
            else
            {
                coroutines.RemoveAll(r => r.owner.gameObject == go);
                foreach (Component c in go.components.ToList()) if (c is MonoBehaviour && ((Behaviour)c).enabled) Send(c, "OnDisable");
            }
            Physics.ActiveChanged(go);
            // Hidden, a renderer's object goes out of view (it comes into view at the next frame's start).
            if (!go.activeSelf && go.seen)
            {
                go.seen = false;
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour && ((Behaviour)c).enabled) Send(c, "OnBecameInvisible");
            }
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (loading || !IsLive(b)) return;
            if (b is MonoBehaviour) { if (b.enabled) Wake(b); else Send(b, "OnDisable"); }
        }

        // ---------------------------------------------------------------- scenes
        internal static void RequestLoad(string name)
        {
            if (!scenes.Any(s => s.name == name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            pendingScene = name;
        }
        /// <summary>Loads a registered scene now, as Application.LoadLevel does at the end of a frame.</summary>
        public static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.keep)) DestroyNow(go);
            all.RemoveAll(g => g.destroyed || (g.isPrefab && !g.keep));
            int before = all.Count;
            loading = true;
            try { scenes[index].build(); }
            finally { loading = false; }
            LoadedLevel = index;
            foreach (GameObject go in all.Skip(before).Where(g => !g.isPrefab).ToList())
                foreach (Component c in go.components.ToList()) Wake(c);
            if (LoadedLevel >= 0)
                foreach (GameObject go in Live()) SendToObject(go, "OnLevelWasLoaded", index);
        }

        // ---------------------------------------------------------------- the frame
        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
            // An active object with a Renderer counts as seen at once here, with no camera check;
            // Unity sends OnBecameVisible only when some camera sees it.
            foreach (GameObject go in Live().Where(g => g.active && !g.seen && g.GetComponent<Renderer>() != null))
            {
                go.seen = true;
                SendToObject(go, "OnBecameVisible");
            }
            Physics.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Send(b, "Update");
            RunCoroutines(false);
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner) Send(inv.owner, inv.method);
            }
            foreach (Component c in Live().Where(g => g.active).SelectMany(g => g.components).ToList())
            {
                (c as Animation)?.Tick(Time.deltaTime);
                (c as AudioSource)?.Tick(Time.deltaTime);
            }
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Send(b, "LateUpdate");
            GUI.Frame();
            RunCoroutines(true);
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
            all.RemoveAll(g => g.destroyed);
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
        }
        /// <summary>Every script of the live objects, in creation order.</summary>
        internal static List<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }
        /// <summary>Calls OnGUI on every running script (the GUI stand-in wraps this).</summary>
        internal static void CallOnGUI()
        {
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Runs(b)) Send(b, "OnGUI");
        }

        // ---------------------------------------------------------------- coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            while (true)
            {
                if (co.stack.Count == 0 || !co.owner || !co.owner.gameObject.activeSelf) { Finish(co); return; }
                bool more;
                try { more = co.stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogError("Coroutine " + co.name + " of " + co.owner.GetType().Name + ": " + e); Finish(co); return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = co.stack.Peek().Current;
                // Only these yields wait. Any other value resumes on the next frame here, whereas
                // Unity holds a yielded AsyncOperation until it finishes.
                if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is WaitForEndOfFrame) co.endOfFrame = true;
                else if (y is Coroutine) co.waitingFor = (Coroutine)y;
                else if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                else co.resumeAt = float.NegativeInfinity;
                co.frame = Time.frameCount;
                return;
            }
        }
        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.endOfFrame != endOfFrame || (!endOfFrame && co.frame == Time.frameCount)) continue;
                if (co.waitingFor != null && !co.waitingFor.done) continue;
                if (co.resumeAt > Time.time) continue;
                co.waitingFor = null; co.endOfFrame = false;
                Advance(co);
            }
        }
        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && (name == null || c.name == name)).ToList()) Finish(co);
        }
        internal static void Invoke(MonoBehaviour owner, string method, float delay) { invokes.Add((owner, method, Time.time + delay)); }

        // ---------------------------------------------------------------- Destroy and Instantiate
        internal static void DestroyLater(Object obj, float t) { destroys.Add((obj, t > 0 ? Time.time + t : float.NegativeInfinity)); }
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Component && !(obj is Transform))
            {
                Component c = (Component)obj;
                // A destroyed script gets OnDisable but not OnDestroy here; Unity calls OnDestroy
                // on it as well.
                if (c is MonoBehaviour && Runs(c)) Send(c, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
                Physics.Removed(c);
                return;
            }
            GameObject go = obj as GameObject ?? ((Transform)obj).gameObject;
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour && Runs(c)) { Send(c, "OnDisable"); Send(c, "OnDestroy"); }
                c.destroyed = true;
                Physics.Removed(c);
            }
            coroutines.RemoveAll(r => r.owner.gameObject == go);
            go.transform.SetParentLocal(null);
            go.destroyed = true;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { loading = wasLoading; }
            if (!loading)
                foreach (GameObject go in map.Values.OfType<GameObject>().ToList())
                {
                    foreach (Component c in go.components.ToList()) Wake(c);
                    Physics.ActiveChanged(go);
                }
            return map[original];
        }
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParentLocal(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in source.transform) CloneTree(child.gameObject, go.transform, map);
            return go;
        }
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType(Type t) { return t.Assembly == typeof(Engine).Assembly; }
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of Plugins types are copied here as well, though Unity's
                    // Instantiate leaves non-serialized script fields at their defaults.
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || engineType(t) || t.Assembly.GetName().Name == "Plugins";
                    if (!serialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            (to as IAfterClone)?.AfterClone();
        }
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            // Only Unity objects and arrays of them are remapped. A List or plain class instance
            // is shared by original and copy, where Unity's Instantiate gives the copy its own
            // serialized lists and objects.
            if (value is Object && map.TryGetValue((Object)value, out Object mapped)) return mapped;
            if (value is Array && typeof(Object).IsAssignableFrom(value.GetType().GetElementType()))
            {
                Array a = (Array)((Array)value).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            return value;
        }
    }

    /// <summary>A stand-in component whose state holds collections of its own, copied apart by Instantiate.</summary>
    internal interface IAfterClone { void AfterClone(); }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
