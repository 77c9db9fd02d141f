// Stand-in for the Unity engine: the runtime that the host (Player, tests) drives - frames, message
// calls, activation, destruction, cloning, inspector wiring and scene loading. Not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameStep = 1 / 30f;
        public static bool RealTimePacing;
        public static bool QuitRequested;
        public static IEnumerable<GameObject> AllObjects => Scene();
        public static IEnumerable<GameObject> RootObjects => Scene().Where(g => !g.transform.parent).ToList();

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static bool cloning;
        internal static int building, serial;
        internal static Stopwatch clock = Stopwatch.StartNew();
        static List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static List<Action> posted = new List<Action>();
        static List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int pendingLevel = -1;
        static List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static Dictionary<string, int> layers = new Dictionary<string, int>();
        static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        // ---- host API ----
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        public static void LoadFirstScene() => LoadNow(0, false);
        // As the device pausing or resuming the app.
        public static void Pause(bool paused) => SendAll("OnApplicationPause", paused);
        internal static void SendAll(string message, object arg) { foreach (Component c in Find(typeof(MonoBehaviour), false).ToList()) Call(c, message, arg); }
        public static void Post(Action a) { lock (posted) posted.Add(a); }

        public static void Step()
        {
            double frameStart = clock.Elapsed.TotalSeconds;
            List<Action> run;
            lock (posted) { run = posted.ToList(); posted.Clear(); }
            foreach (Action a in run) Try(a);
            Input.NextFrame();
            Time.frameCount++;
            // Every frame advances by the fixed FrameStep, scaled by timeScale for game time, even
            // when RealTimePacing holds; Unity instead measures each frame's real duration.
            Time.unscaledDeltaTime = FrameStep;
            Time.unscaledTime += FrameStep;
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            StartPass();
            float dt = Time.deltaTime;
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEach("FixedUpdate");
                Physics.Triggers();
                Resume(c => c.wait is WaitForFixedUpdate);
            }
            Time.deltaTime = dt;
            StartPass();
            ForEach("Update");
            foreach (Invocation i in invokes.ToList())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
            Resume(c => c.frame < Time.frameCount && (c.wait is WaitForSeconds w ? c.resumeAt <= Time.time : c.wait is Coroutine n ? n.done
                : c.wait is AsyncOperation o ? o.isDone : c.wait is WWW www ? www.isDone : !(c.wait is YieldInstruction)));
            foreach (GameObject g in objects.ToList()) if (g.live) foreach (Component c in g.comps.ToList()) if (!c.destroyed) c.EngineUpdate();
            StartPass();
            ForEach("LateUpdate");
            Resume(c => c.wait is WaitForEndOfFrame);
            for (List<(Object obj, float at)> due; (due = doomed.Where(d => d.at <= Time.time).ToList()).Count > 0;)
                foreach (var d in due) { doomed.Remove(d); DestroyNow(d.obj); }
            if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadNow(l, true); }
            if (RealTimePacing)
            {
                double wait = frameStart + FrameStep - clock.Elapsed.TotalSeconds;
                if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        // Frames for that much game time (unscaled, so a paused game still advances).
        public static void RunFor(float gameSeconds)
        {
            float end = Time.unscaledTime + gameSeconds;
            while (Time.unscaledTime < end - FrameStep / 2 && !QuitRequested) Step();
        }

        public static bool RunUntil(Func<bool> cond, float realSecondsLimit)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!cond() && sw.Elapsed.TotalSeconds < realSecondsLimit && !QuitRequested) Step();
            return cond();
        }

        // Tears the run down without calling the game: every object reads as destroyed afterwards.
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); scenes.Clear(); pendingOps.Clear(); layers.Clear();
            lock (posted) posted.Clear();
            pendingLevel = -1; building = 0; cloning = false; QuitRequested = false;
            Time.Reset(); Input.NextFrame(); Input.NextFrame(); PlayerPrefs.Reset(); Resources.Reset(); Application.Reset(); Physics.Reset();
            clock.Restart();
        }

        // Runs a scene builder (or a test's set-up) as a scene load does: the objects are made first,
        // then their fields are wired, then Awake/OnEnable run.
        public static void Build(Action build)
        {
            int first = serial;
            building++;
            try { build(); }
            finally { building--; }
            foreach (GameObject g in objects.Where(g => g.serial > first).ToList())
                foreach (Component c in g.comps.ToList()) Wire(c, true);
            if (building == 0) foreach (GameObject g in RootObjects) Sync(g);
        }

        // ---- scenes ----
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static bool RequestLevel(int index, AsyncOperation op)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Level couldn't be loaded: no scene builder registered"); return false; }
            pendingLevel = index;
            if (op != null) pendingOps.Add(op);
            return true;
        }
        static void LoadNow(int index, bool message)
        {
            foreach (GameObject g in RootObjects) if (!g.keep) DestroyNow(g);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].name;
            Time.levelLoadTime = Time.time;
            Build(scenes[index].build);
            if (message) SendAll("OnLevelWasLoaded", index);
            foreach (AsyncOperation op in pendingOps) op.Finish();
            pendingOps.Clear();
        }

        // ---- objects ----
        internal static IEnumerable<GameObject> Scene() => objects.Where(g => !g.destroyed && !g.transform.root.gameObject.asset);
        internal static List<GameObject> Tree(GameObject g)
        {
            List<GameObject> list = new List<GameObject> { g };
            for (int i = 0; i < list.Count; i++) foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
            return list;
        }
        internal static string Path(GameObject g) => g.transform.parent ? Path(g.transform.parent.gameObject) + "/" + g.name : g.name;
        internal static IEnumerable<Object> Find(Type type, bool inactive)
        {
            foreach (GameObject g in Scene().ToList())
            {
                if (!inactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.comps.ToList()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
        internal static IEnumerable<Component> InChildren(GameObject g, Type type, bool inactive)
        {
            if (!inactive && !g.activeSelf) yield break;
            foreach (Component c in g.comps.ToList()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (Transform t in g.transform.children.ToList()) foreach (Component c in InChildren(t.gameObject, type, inactive)) yield return c;
        }
        internal static int Layer(string name)
        {
            // An unknown layer name gets the next free index here, counting from 8 in order of
            // first use; Unity's layers are fixed in the project's settings.
            if (!layers.TryGetValue(name, out int l)) layers[name] = l = 8 + layers.Count;
            return l;
        }

        // ---- activation and messages ----
        // Brings each object of the tree in line with activeInHierarchy: Awake (once) and OnEnable
        // when it becomes active, OnDisable (and its coroutines stop) when it goes inactive.
        internal static void Sync(GameObject root)
        {
            if (building > 0) return;
            foreach (GameObject g in Tree(root))
            {
                bool now = g.activeInHierarchy;
                if (now == g.live) continue;
                g.live = now;
                foreach (Component c in g.comps.ToList())
                {
                    if (now && !g.live) break;
                    if (now) Activate(c); else Deactivate(c);
                }
            }
        }
        internal static void Activate(Component c)
        {
            if (building > 0 || c.destroyed || !c.go.live) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!(c is Behaviour b) || c.destroyed || !c.go.live) return;
            if (b.enabled && !b.enableSent) { b.enableSent = true; Call(b, "OnEnable"); }
            else if (!b.enabled && b.enableSent) { b.enableSent = false; Call(b, "OnDisable"); }
        }
        static void Deactivate(Component c)
        {
            if (c is Behaviour b && b.enableSent) { b.enableSent = false; Call(b, "OnDisable"); }
            if (c is MonoBehaviour m) StopCoroutines(m, x => true);
        }
        static void StartPass()
        {
            for (int round = 0; round < 10; round++)
            {
                List<MonoBehaviour> list = Behaviours().Where(m => !m.started).ToList();
                if (list.Count == 0) return;
                foreach (MonoBehaviour m in list) if (m.isActiveAndEnabled && !m.started && !m.destroyed) { m.started = true; Call(m, "Start"); }
            }
        }
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject g in objects.ToList()) if (g.live) foreach (Component c in g.comps.ToList()) if (c is MonoBehaviour m && m.enabled && !m.destroyed) yield return m;
        }
        static void ForEach(string message)
        {
            foreach (MonoBehaviour m in Behaviours().ToList()) if (m.started && m.isActiveAndEnabled && !m.destroyed) Call(m, message);
        }
        internal static void Send(GameObject g, string method, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in g.comps.ToList()) found |= Call(c, method, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        internal static MethodInfo Method(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).ToList();
                m = found.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? found.FirstOrDefault();
            }
            return methods[(type, name, withArg)] = m;
        }
        // Calls a message method by name, public or private; an IEnumerator result runs as a coroutine.
        internal static bool Call(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour mb) || c.destroyed) return false;
            MethodInfo m = Method(c.GetType(), name, arg != null);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    args = new[] { arg == null ? (pt.IsValueType ? Activator.CreateInstance(pt) : null) : pt.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, pt) };
                }
                // Any message that returns IEnumerator starts a coroutine here, Update, LateUpdate
                // and FixedUpdate included; Unity refuses those three as coroutines and logs a
                // script error.
                if (m.Invoke(c, args) is IEnumerator e) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
        internal static void Try(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.go || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(co);
            Advance(co);
            return co.done ? null : co; // as Unity: a coroutine done before its first yield gives null
        }
        static void Advance(Coroutine co)
        {
            co.frame = Time.frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (co.wait is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested, null) ?? new Coroutine { done = true };
        }
        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in coroutines.ToList()) if (!co.done && ready(co)) Advance(co);
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { co.done = true; coroutines.Remove(co); }
        }

        // ---- destruction ----
        internal static void Destroy(Object obj, float t)
        {
            if (Object.Alive(obj)) doomed.Add((obj, t > 0 ? Time.time + t : float.MinValue));
        }
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject g)
            {
                List<GameObject> tree = Tree(g);
                foreach (GameObject x in tree) foreach (Component c in x.comps.ToList()) Deactivate(c);
                foreach (GameObject x in tree) foreach (Component c in x.comps.ToList()) Kill(c);
                g.transform._parent?.children.Remove(g.transform);
                foreach (GameObject x in tree) { x.destroyed = true; x.live = false; objects.Remove(x); }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                Deactivate(c);
                Kill(c);
                c.go.comps.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour m) { StopCoroutines(m, x => true); invokes.RemoveAll(i => i.owner == (object)m); }
        }

        // ---- cloning ----
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // A non-GameObject original other than a Material is copied member by member, so
                // arrays, lists and objects it refers to are shared with the copy; Unity's
                // Instantiate copies the serialized data instead.
                Object copy = original is Material mat ? new Material(mat) : (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root;
            building++; cloning = true;
            try
            {
                root = CloneTree(src, map);
                foreach (var pair in map.ToList()) if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map, 0);
                root.name = src.name + "(Clone)";
                if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
            }
            finally { building--; cloning = false; }
            Sync(root);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name) { layer = src.layer, tag = src.tag, placeholder = src.placeholder, scene = src.scene };
            g.self = src.self;
            map[src] = g; map[src.transform] = g.transform;
            Transform s = src.transform, d = g.transform;
            d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
            foreach (Component c in src.comps) if (!(c is Transform) && !c.destroyed)
                {
                    Component n = g.Add(c.GetType(), false);
                    map[c] = n;
                    if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                }
            foreach (Transform child in s.children) CloneTree(child.gameObject, map).transform.SetParent(d, false);
            return g;
        }

        // Copies what Unity would serialize: for the game's types the public and [SerializeField]
        // fields, for engine/NGUI types every field; Object references inside the cloned tree are
        // remapped, arrays/lists/[Serializable] classes are copied, other fields keep their initial value.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((IsWidget(t) || Serialized(f)) && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object n) ? n : o;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    IList list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) list.Add(CopyValue(x, map, depth));
                    return list;
            }
            Type t = v.GetType();
            // Serializable class values nested more than five levels below the component are
            // shared with the original rather than copied; Unity copies serialized classes down to
            // its own depth limit.
            if (t.IsValueType || t == typeof(string) || depth > 4) return v;
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
        static bool Serialized(FieldInfo f) => f.IsPublic || f.IsDefined(typeof(SerializeField));
        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t))
                || (t.IsValueType && !t.IsGenericType && t.Assembly != typeof(object).Assembly);
        }
        // Engine and NGUI types: their own fields are copied whole and never wired.
        internal static bool IsWidget(Type t) { string a = t.Assembly.GetName().Name; return a == "UnityEngine" || a == "NGUI" || t.Namespace == "UnityEngine"; }

        // ---- inspector wiring ----
        // As a scene or prefab fills inspector fields. For a component of one of the game's types
        // (never an engine/NGUI type, so wiring goes one level deep only), each null public or
        // [SerializeField] field (not [HideInInspector]):
        //  - GameObject, or a concrete engine/NGUI component type: a new child object named after the
        //    field (holding that component);
        //  - a game MonoBehaviour type with a static Instance (a singleton): the live instance, if any;
        //    in a scene build (or an explicit Wire) also any other game type with exactly one live
        //    instance, unless the field could hold the component itself (targets, links).
        // Arrays and lists stay as they are; scene builders fill them.
        public static void Wire(Component c) => Wire(c, true);
        internal static void Wire(Component c, bool scan)
        {
            if (!Object.Alive(c) || IsWidget(c.GetType())) return;
            for (Type t = c.GetType(); t != null && !IsWidget(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type ft = f.FieldType;
                    if (!Serialized(f) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsDefined(typeof(HideInInspector)) || f.GetValue(c) != null) continue;
                    if (ft == typeof(GameObject)) f.SetValue(c, Child(c, f.Name));
                    else if (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract) continue;
                    else if (IsWidget(ft)) { GameObject g = Child(c, f.Name); f.SetValue(c, g.GetComponent(ft) ?? g.AddComponent(ft)); }
                    else if (ft.GetMember("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Length > 0 || (scan && !ft.IsInstanceOfType(c)))
                    {
                        List<Object> live = Find(ft, true).Where(x => x != c).ToList();
                        if (live.Count == 1) f.SetValue(c, live[0]);
                    }
                }
        }
        static GameObject Child(Component c, string name)
        {
            GameObject g = new GameObject(name) { layer = c.gameObject.layer, scene = true };
            g.transform.SetParent(c.transform, false);
            return g;
        }
    }
}
