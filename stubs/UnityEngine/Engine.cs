// Stand-in for the Unity engine (UnityEngine): the frame loop, messages, coroutines, destroy, Instantiate's copy, and Time, Application, PlayerPrefs, Debug, RenderSettings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // The host's part: what Unity's player does around the scripts. No script calls it.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> pending = new List<Object>();
        static readonly List<(Object o, float at)> delayed = new List<(Object, float)>();
        static int frame;
        static bool dirty;

        /// <summary>
        /// Frame itself sends behaviours only Start and Update and then steps coroutines; no
        /// LateUpdate is sent here, unlike Unity, which calls LateUpdate on enabled behaviours
        /// after every Update.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            // realtimeSinceStartup grows only by the deltaTime handed to Frame, so it is simulated
            // time, unlike Unity, where it reads a real clock that advances whether or not frames
            // run.
            Time.realtimeSinceStartup += deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            frame++;
            for (int i = 0; i < comps.Count; i++)
                if (comps[i] is MonoBehaviour m && m.on && !m.started && !m.destroyed) { m.started = true; Send(m, "Start"); }
            Physics.Step();
            for (int i = 0, n = comps.Count; i < n && i < comps.Count; i++)
                if (comps[i] is MonoBehaviour m && m.started && m.on && !m.destroyed) Send(m, "Update");
            for (int i = 0, n = routines.Count; i < n && i < routines.Count; i++)
            {
                var r = routines[i];
                if (!r.done && r.frame < frame && Time.time >= r.wake) Step(r);
            }
            routines.RemoveAll(r => r.done);
            for (int i = 0; i < delayed.Count; i++)
                if (Time.time >= delayed[i].at) { pending.Add(delayed[i].o); delayed.RemoveAt(i--); }
            for (int i = 0; i < pending.Count; i++) DestroyNow(pending[i]);
            pending.Clear();
            Compact();
        }

        public static GameObject Prefab(GameObject built)
        {
            if (built.transform.par != null) built.transform.SetParent(null);
            built.isPrefab = true;
            Walk(built);
            built.self = true;
            return built;
        }

        public static void Reset()
        {
            for (int k = 0; k < 3 && objects.Exists(g => !g.destroyed); k++)
                foreach (var g in objects.ToArray()) if (g.transform.par == null) DestroyNow(g);
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear(); comps.Clear(); routines.Clear(); pending.Clear(); delayed.Clear(); Physics.Clear();
            dirty = false; frame = 0;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.timeScale = 1f;
            Application.loadedLevel = 0;
            Random.InitState(0);
            RenderSettings.skybox = new Material();
            RenderSettings.ambientIntensity = 1f;
        }

        static void Compact()
        {
            if (!dirty) return;
            comps.RemoveAll(c => c.destroyed);
            objects.RemoveAll(g => g.destroyed);
            dirty = false;
        }

        internal static void DestroyScene()
        {
            foreach (var g in objects.ToArray()) if (g.transform.par == null && !g.isPrefab) DestroyNow(g);
        }

        internal static Component NewComponent(GameObject g, Type t)
        {
            if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) throw new ArgumentException("Cannot add component of type " + t);
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = g;
            g.comps.Add(c);
            comps.Add(c);
            return c;
        }

        internal static void Walk(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m) Refresh(m);
            foreach (var ch in g.transform.children.ToArray()) Walk(ch.go);
        }

        internal static void Refresh(MonoBehaviour m)
        {
            if (m.destroyed || m.dying) return;
            bool live = m.go.Live;
            if (live && !m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
                if (m.destroyed || m.dying) return;
                live = m.go.Live;
            }
            bool on = live && m.m_Enabled;
            if (on != m.on) { m.on = on; Send(m, on ? "OnEnable" : "OnDisable"); }
            if (!live) m.StopAllCoroutines();
        }

        sealed class Msg { public MethodInfo mi; public int n; }
        static readonly Dictionary<(Type, string), Msg> messages = new Dictionary<(Type, string), Msg>();

        internal static void Send(MonoBehaviour m, string name, object arg = null)
        {
            var key = (m.GetType(), name);
            if (!messages.TryGetValue(key, out var msg)) messages[key] = msg = Find(key.Item1, name, arg?.GetType());
            if (msg == null) return;
            try { msg.mi.Invoke(m, msg.n == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
        }

        static Msg Find(Type t, string name, Type arg)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    var p = mi.GetParameters();
                    if (p.Length == 0 || (p.Length == 1 && arg != null && p[0].ParameterType.IsAssignableFrom(arg))) return new Msg { mi = mi, n = p.Length };
                }
            return null;
        }

        internal static void LogException(Exception e) => Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n"
            + string.Join("\n", Array.FindAll((e.StackTrace ?? "").Split('\n'), l => !l.Contains(" System.Reflection."))).TrimEnd());

        internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e)
        {
            if (e == null) return null;
            if (!m.go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { e = e, owner = m };
            m.routines.Add(r);
            routines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            bool more;
            try { more = r.e.MoveNext(); }
            catch (Exception x) { LogException(x); more = false; }
            if (!more || r.done) { r.done = true; r.owner.routines.Remove(r); return; }
            r.frame = frame;
            // Only WaitForSeconds delays a coroutine here, by scaled time. Any other yielded
            // value, including a Coroutine from StartCoroutine or a WaitForEndOfFrame, resumes it
            // on the next frame, unlike Unity, where a yielded Coroutine waits until that routine
            // has finished.
            r.wake = r.e.Current is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
        }

        internal static void QueueDestroy(Object o, float t)
        {
            if ((object)o == null || o.destroyed) return;
            if (t > 0f) delayed.Add((o, Time.time + t)); else pending.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed || o.dying) return;
            dirty = true;
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                Gather(g, all);
                foreach (var x in all) x.dying = true;
                foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour m) Off(m);
                foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour m && m.awoken) Send(m, "OnDestroy");
                g.transform.par?.children.Remove(g.transform);
                g.transform.par = null;
                foreach (var x in all) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                c.dying = true;
                if (c is MonoBehaviour m) { Off(m); if (m.awoken) Send(m, "OnDestroy"); }
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Gather(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (var ch in g.transform.children) Gather(ch.go, all);
        }

        static void Off(MonoBehaviour m)
        {
            m.StopAllCoroutines();
            if (m.on) { m.on = false; Send(m, "OnDisable"); }
        }

        internal static Object Clone(Object orig, bool pose, Vector3 pos, Quaternion rot)
        {
            if ((object)orig == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = orig as GameObject ?? (orig as Component)?.go;
            if (src == null)
            {
                var a = orig is Material mat ? new Material(mat) : orig.Copy();
                a.destroyed = a.dying = false;
                a.name = orig.name + "(Clone)";
                return a;
            }
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(src, null, map);
            foreach (var kv in map) if (kv.Key is Component) CopyInto(kv.Key, kv.Value, map, 0);
            root.name = src.name + "(Clone)";
            if (pose) { root.transform.lp = pos; root.transform.lr = rot; }
            root.self = src.self;
            Walk(root);
            return orig is GameObject ? root : map[orig];
        }

        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer };
            g.self = parent != null && s.self;
            map[s] = g;
            map[s.transform] = g.transform;
            var t = g.transform;
            t.lp = s.transform.lp; t.lr = s.transform.lr; t.ls = s.transform.ls;
            if (parent != null) { t.par = parent; parent.children.Add(t); }
            foreach (var c in s.comps) if (!(c is Transform)) map[c] = NewComponent(g, c.GetType());
            foreach (var ch in s.transform.children) CopyTree(ch.go, t, map);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var a)) return a;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)) l.Add(f);
            return fieldCache[type] = l.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyInto(object s, object d, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(s.GetType())) f.SetValue(d, Value(f.GetValue(s), f.FieldType, map, depth));
        }

        static object Value(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            if (t.IsValueType || v is string) return v;
            if (t.IsArray)
            {
                var src = (Array)v; var e = t.GetElementType();
                var arr = Array.CreateInstance(e, src.Length);
                for (int i = 0; i < src.Length; i++) arr.SetValue(Value(src.GetValue(i), e, map, depth), i);
                return arr;
            }
            if (v is IList list && t.IsGenericType)
            {
                var e = t.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in list) nl.Add(Value(x, e, map, depth));
                return nl;
            }
            var vt = v.GetType();
            object n;
            try { n = Activator.CreateInstance(vt, true); } catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(vt); }
            if (depth < 10) CopyInto(v, n, map, depth + 1);
            return n;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index)
        {
            // No scene content is loaded here: the index is recorded, and every root object not
            // marked as a prefab is destroyed at once, unlike Unity, which builds the requested
            // scene's objects.
            loadedLevel = index;
            Engine.DestroyScene();
        }
    }

    public static class RenderSettings
    {
        public static Material skybox = new Material();
        public static float ambientIntensity = 1f;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
        /// <summary>
        /// Empty in this stub, so values live only in memory for the life of the process, unlike
        /// Unity, which writes PlayerPrefs to persistent storage.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to the process's standard output, and warnings and errors to its error
        /// stream, rather than to Unity's player log and Console window.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message == null ? "Null" : message.ToString());
        public static void LogWarning(object message) => Console.Error.WriteLine(message == null ? "Null" : message.ToString());
        public static void LogError(object message) => Console.Error.WriteLine(message == null ? "Null" : message.ToString());
        /// <summary>
        /// Both draw methods do nothing in this stub, unlike Unity, where they draw lines that show
        /// in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }
}
