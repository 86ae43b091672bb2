// Stand-in for the Unity engine: the scene registry, lifecycle, messages, coroutines, invokes and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly Assembly EngineAssembly = typeof(Engine).Assembly;
        const BindingFlags AllDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // every live GameObject (scene and prefab), in creation order; component lists by kind
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Scripts = new List<Component>();
        internal static readonly List<Collider> Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> Bodies = new List<Rigidbody>();
        internal static readonly List<Camera> Cameras = new List<Camera>();
        internal static readonly List<Animation> Animations = new List<Animation>();

        internal static readonly Dictionary<int, (string name, Action build)> Scenes = new Dictionary<int, (string, Action)>();
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        static readonly List<Component> pendingWake = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static int building;          // > 0 while a scene builder runs: Awake waits for the whole scene
        static bool awakeNow;         // inside Step (or a scene load's wake pass): Awake runs at creation
        static bool dirty;            // something was destroyed: compact the lists at frame end
        internal static int FrameCount;
        internal static int? PendingLevel;
        internal static string PendingLevelName;
        internal static int LoadedLevel = -1;
        internal static string LoadedLevelName = "";

        sealed class InvokeEntry { public MonoBehaviour owner; public string name; public double at; }

        static bool Immediate => awakeNow && building == 0;

        internal static bool IsScriptType(Type t) => t.Assembly != EngineAssembly;

        internal static void Log(string line) => EngineHost.Log?.Invoke(line);

        internal static void LogException(Exception e, Component where, string what)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string place = where != null ? where.GetType().Name + "." + what + " on '" + SafeName(where) + "'" : what;
            string stack = "";
            if (e.StackTrace != null)
                foreach (var line in e.StackTrace.Split('\n'))
                    if (!line.Contains("System.Reflection.") && !line.Contains("System.RuntimeMethodHandle") && !line.Contains("InvokeStub_")) stack += "\n" + line.TrimEnd('\r');
            Log("Error: exception in " + place + ": " + e.GetType().FullName + ": " + e.Message + stack);
        }
        static string SafeName(Component c) => c.go != null ? c.go.name : "?";

        // ------------------------------------------------------------------ registry
        internal static void Register(GameObject g) => Objects.Add(g);

        internal static List<GameObject> Subtree(GameObject g)
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { list.Add(t.go); foreach (var c in t.children) if (!c.destroyed) Walk(c); }
            Walk(g.tr);
            return list;
        }

        static readonly Dictionary<string, Type> typeByName = new Dictionary<string, Type>();
        internal static Type ResolveComponentType(string name)
        {
            if (typeByName.TryGetValue(name, out var cached)) return cached;
            Type found = null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    { found = t; break; }
                if (found != null) break;
            }
            if (found != null) typeByName[name] = found;
            return found;
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (g == null) throw new NullReferenceException("AddComponent on a destroyed GameObject");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component class");
                return null;
            }
            if (type == typeof(Transform)) return g.tr;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (Exception e) { LogException(e, null, "constructor of " + type.Name); return null; }
            Attach(g, c, true);
            return c;
        }

        internal static void Attach(GameObject g, Component c, bool wake)
        {
            c.go = g;
            g.comps.Add(c);
            if (IsScriptType(c.GetType())) Scripts.Add(c);
            switch (c)
            {
                case Collider col: Colliders.Add(col); break;
                case Rigidbody rb: Bodies.Add(rb); break;
                case Camera cam: Cameras.Add(cam); break;
                case Animation an: Animations.Add(an); break;
            }
            if (wake) RequestWake(new[] { c });
        }

        // ------------------------------------------------------------------ lifecycle
        internal static void RequestWake(IEnumerable<Component> cs)
        {
            // Outside Step, for example while objects are set up before the first frame, Awake
            // waits for the next frame's wake pass. Unity instead calls Awake inside AddComponent
            // or Instantiate for an active object.
            if (Immediate) foreach (var c in cs) Wake(c);
            else pendingWake.AddRange(cs);
        }

        static void FlushWake()
        {
            while (pendingWake.Count > 0)
            {
                var batch = pendingWake.ToArray();
                pendingWake.Clear();
                foreach (var c in batch) Wake(c);
            }
        }

        /// <summary>Awake (once) and OnEnable (when not yet notified) for a component of an active scene object.</summary>
        static void Wake(Component c)
        {
            var g = c.go;
            if (c.destroyed || g == null || g.destroyed || !g.InScene || !g.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                CallLifecycle(c, "Awake");
            }
            if (c.destroyed || !g.activeInHierarchy || c.enableNotified) return;
            if (c is Behaviour b && !b.enabled) return;
            c.enableNotified = true;
            CallLifecycle(c, "OnEnable");
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (b.go == null) return;
            // Disabling only clears the flag and never calls OnDisable, unlike Unity, which calls
            // OnDisable on the behaviour.
            if (b.enabled) RequestWake(new Component[] { b });
            else b.enableNotified = false;
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g == null) return;
            var sub = Subtree(g);
            var before = new bool[sub.Count];
            for (int i = 0; i < sub.Count; i++) before[i] = sub[i].activeInHierarchy;
            foreach (var x in sub) x.activeSelfFlag = value;
            var woken = new List<Component>();
            for (int i = 0; i < sub.Count; i++)
            {
                bool now = sub[i].activeInHierarchy;
                if (now && !before[i]) woken.AddRange(sub[i].comps);
                else if (!now && before[i]) Deactivated(sub[i]);
            }
            if (woken.Count > 0) RequestWake(woken);
        }

        /// <summary>
        /// No OnDisable is called here, unlike Unity, which calls it on each enabled behaviour of
        /// an object that becomes inactive; the object's coroutines are stopped, as in Unity.
        /// </summary>
        static void Deactivated(GameObject g)
        {
            foreach (var c in g.comps) c.enableNotified = false;
            foreach (var co in coroutines) if (co.owner.go == g) co.done = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> lifecycleCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>A parameterless script method by name, any access, searching the script's class hierarchy.</summary>
        static MethodInfo Lifecycle(Type type, string name)
        {
            if (lifecycleCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && IsScriptType(t) && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(AllDeclared))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == 0) { m = mi; break; }
            lifecycleCache[(type, name)] = m;
            return m;
        }

        static object CallLifecycle(Component c, string name)
        {
            var m = Lifecycle(c.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (Exception e) { LogException(e, c, name); return null; }
        }

        static bool Runnable(Component c)
        {
            if (c.destroyed || !c.awoken || c.go == null) return false;
            if (c is Behaviour b && !b.enabled) return false;
            return c.go.activeInHierarchy && c.go.InScene;
        }

        static void DoStart(Component c)
        {
            c.started = true;
            var r = CallLifecycle(c, "Start");
            if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
        }

        /// <summary>method == null: the Start pass at the beginning of a frame, for every runnable script not started yet.
        /// Otherwise calls `method` on every runnable started script (scripts woken later in the frame wait for the next one).</summary>
        static void RunPhase(string method)
        {
            var snap = Scripts.ToArray();
            foreach (var c in snap)
            {
                if (!Runnable(c)) continue;
                if (method == null) { if (!c.started) DoStart(c); }
                else if (c.started) CallLifecycle(c, method);
            }
        }

        // ------------------------------------------------------------------ messages
        static readonly Dictionary<(Type, string), MethodInfo[]> messageCache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] MessageCandidates(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && IsScriptType(t); t = t.BaseType)
                foreach (var mi in t.GetMethods(AllDeclared))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) list.Add(mi);
            ms = list.ToArray();
            messageCache[(type, name)] = ms;
            return ms;
        }

        static bool Accepts(Type p, object arg) =>
            p.IsInstanceOfType(arg) || (arg is IConvertible && !(arg is string) && (p.IsPrimitive || p.IsEnum));

        static object ConvertArg(Type p, object arg)
        {
            if (arg == null) return p.IsValueType ? Activator.CreateInstance(p) : null;
            if (p.IsInstanceOfType(arg)) return arg;
            if (p.IsEnum) return Enum.ToObject(p, Convert.ToInt64(arg, System.Globalization.CultureInfo.InvariantCulture));
            return Convert.ChangeType(arg, p, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Chooses the receiver: with a non-null argument a one-parameter method that takes it, else a
        /// parameterless one (which accepts a call that passes an argument), else a one-parameter one given null.</summary>
        static MethodInfo PickReceiver(Type type, string name, object arg, bool hasArg, out object[] args)
        {
            args = null;
            var ms = MessageCandidates(type, name);
            if (ms.Length == 0) return null;
            if (hasArg && arg != null)
                foreach (var m in ms)
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && Accepts(ps[0].ParameterType, arg)) { args = new[] { ConvertArg(ps[0].ParameterType, arg) }; return m; }
                }
            foreach (var m in ms) if (m.GetParameters().Length == 0) return m;
            var p = ms[0].GetParameters()[0].ParameterType;
            if (hasArg && arg != null)
            {
                Debug.LogError("Failed to call function " + name + " of class " + type.Name + ": the argument " + arg.GetType().Name + " does not fit " + p.Name);
                return null;
            }
            args = new[] { ConvertArg(p, null) };
            return ms[0];
        }

        static object InvokeReceiver(Component c, MethodInfo m, object[] args, bool startCoroutine)
        {
            object r;
            try { r = m.Invoke(c, args); }
            catch (Exception e) { LogException(e, c, m.Name); return null; }
            if (startCoroutine && r is IEnumerator en && c is MonoBehaviour mb) StartCoroutine(mb, en);
            return r;
        }

        /// <summary>Delivers a message to every script component of `g`; true if any had a receiver.</summary>
        internal static bool Deliver(GameObject g, string method, object arg, bool hasArg)
        {
            bool found = false;
            foreach (var c in g.comps.ToArray())
            {
                if (c.destroyed || !IsScriptType(c.GetType())) continue;
                var m = PickReceiver(c.GetType(), method, arg, hasArg, out var args);
                if (m == null) continue;
                found = true;
                InvokeReceiver(c, m, args, true);
            }
            return found;
        }

        static void NoReceiver(bool found, string method, SendMessageOptions o)
        {
            if (!found && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        internal static void SendMessage(GameObject g, string method, object arg, bool hasArg, SendMessageOptions o)
        {
            if (g == null) return;
            bool found = g.activeInHierarchy && Deliver(g, method, arg, hasArg);
            NoReceiver(found, method, o);
        }

        internal static void SendMessageUpwards(GameObject g, string method, object arg, bool hasArg, SendMessageOptions o)
        {
            if (g == null) return;
            bool found = false;
            for (var t = g.tr; t != null; t = t.parentT)
                if (!t.destroyed && t.go.activeInHierarchy) found |= Deliver(t.go, method, arg, hasArg);
            NoReceiver(found, method, o);
        }

        internal static void BroadcastMessage(GameObject g, string method, object arg, bool hasArg, SendMessageOptions o)
        {
            if (g == null) return;
            bool found = false;
            foreach (var x in Subtree(g))
                if (!x.destroyed && x.activeInHierarchy) found |= Deliver(x, method, arg, hasArg);
            NoReceiver(found, method, o);
        }

        /// <summary>Calls a method by name on one behaviour (Invoke); returns its result.</summary>
        internal static object CallByName(MonoBehaviour mb, string method, object arg, bool hasArg)
        {
            var m = PickReceiver(mb.GetType(), method, arg, hasArg, out var args);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
                return null;
            }
            return InvokeReceiver(mb, m, args, false);
        }

        // ------------------------------------------------------------------ coroutines and invokes
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { owner = mb, routine = routine };
            if (routine == null) { Debug.LogError("StartCoroutine: the routine is null"); co.done = true; return co; }
            if (mb == null || mb.go == null || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + (mb?.go?.name ?? "?") + "' is inactive or destroyed!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = FrameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e, co.owner, "coroutine"); co.done = true; return; }
            if (!more) { co.done = true; return; }
            var y = co.routine.Current;
            co.wait = y;
            if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested);
        }

        static bool Ready(Coroutine co)
        {
            if (co.lastFrame >= FrameCount) return false;
            // Any other yielded value, null included, resumes the routine on the next frame.
            // Unity's WaitForEndOfFrame and WaitForFixedUpdate differ: Unity resumes those at the
            // end of the same frame or after the next physics step.
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case WWW www: return www.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static bool OwnerAlive(MonoBehaviour mb) => !mb.destroyed && mb.go != null && !mb.go.destroyed && mb.go.activeInHierarchy;

        static void TickCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!OwnerAlive(co.owner)) { co.done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay) =>
            invokes.Add(new InvokeEntry { owner = mb, name = method, at = Time.timeD + Math.Max(0f, delay) });

        static void TickInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.timeD < inv.at) continue;
                invokes.Remove(inv);
                CallByName(inv.owner, inv.name, null, false);
            }
        }

        // ------------------------------------------------------------------ destroy and instantiate
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if ((object)obj == null || obj.destroyed) return;
            destroys.Add((obj, Time.timeD + Math.Max(0f, delay)));
        }

        static void ProcessDestroys()
        {
            if (destroys.Count == 0) return;
            var now = Time.timeD;
            var due = destroys.FindAll(d => d.at <= now + 1e-9);
            destroys.RemoveAll(d => d.at <= now + 1e-9);
            foreach (var d in due) if (!d.obj.destroyed) DestroyNow(d.obj);
        }

        /// <summary>
        /// No OnDisable or OnDestroy is called on the destroyed scripts, unlike Unity, which calls
        /// OnDestroy on each script before it goes.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            dirty = true;
            switch (obj)
            {
                case GameObject g:
                    var sub = Subtree(g);
                    g.tr.parentT?.children.Remove(g.tr);
                    g.tr.parentT = null;
                    foreach (var x in sub)
                    {
                        x.destroyed = true;
                        foreach (var c in x.comps) c.destroyed = true;
                    }
                    Objects.RemoveAll(x => x.destroyed);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    c.go?.comps.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static readonly Dictionary<Type, FieldInfo[]> cloneFields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Instance fields to copy when cloning: everything below the engine's base classes.</summary>
        static FieldInfo[] CloneFields(Type type)
        {
            if (cloneFields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(AllDeclared)) if (!f.IsLiteral) list.Add(f);
            fs = list.ToArray();
            cloneFields[type] = fs;
            return fs;
        }

        internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src;
            int index = -1;
            if (original is GameObject g) src = g;
            else if (original is Component comp) { src = comp.go; index = src.comps.IndexOf(comp); }
            else
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var created = new List<Component>();
            var root = CloneTree(src, null, created);
            root.name = src.name + "(Clone)";
            root.tr.localPos = pos ?? src.tr.position;
            root.tr.localRot = rot ?? src.tr.rotation;
            root.tr.localScl = src.tr.localScl;
            RequestWake(created);
            if (index < 0) return root;
            return index < root.comps.Count ? root.comps[index] : null;
        }

        static GameObject CloneTree(GameObject src, Transform parent, List<Component> created)
        {
            var g = new GameObject(src.name);
            g.tag = src.tag;
            g.layer = src.layer;
            g.activeSelfFlag = src.activeSelfFlag;
            g.tr.localPos = src.tr.localPos;
            g.tr.localRot = src.tr.localRot;
            g.tr.localScl = src.tr.localScl;
            g.tr.SetParentLocal(parent);
            foreach (var c in src.comps.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component nc;
                try { nc = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (Exception e) { LogException(e, null, "constructor of " + c.GetType().Name); continue; }
                // Copies every instance field, private and non-serialized ones included, and keeps
                // object references as they are. Unity's Instantiate copies only serialized fields
                // and points references into the cloned hierarchy at the clones, so here a field
                // that names one of the original's children still names the original child.
                foreach (var f in CloneFields(c.GetType())) f.SetValue(nc, f.GetValue(c));
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                nc.AfterClone();
                Attach(g, nc, false);
                created.Add(nc);
            }
            foreach (var child in src.tr.children.ToArray())
                if (!child.destroyed) CloneTree(child.go, g.tr, created);
            return g;
        }

        // ------------------------------------------------------------------ scenes and frames
        internal static void LoadScene(int index)
        {
            if (!Scenes.TryGetValue(index, out var scene)) { Debug.LogError("Level " + index + " is not registered with EngineHost.RegisterScene"); return; }
            foreach (var g in Objects.ToArray())
                if (!g.destroyed && g.tr.parentT == null && !g.isPrefabRoot) DestroyNow(g);
            Physics.ClearContacts();
            LoadedLevel = index;
            LoadedLevelName = scene.name;
            building++;
            try { scene.build?.Invoke(); }
            catch (Exception e) { LogException(e, null, "the builder of scene " + index); }
            finally { building--; }
            bool prev = awakeNow;
            awakeNow = true;
            try { if (building == 0) FlushWake(); }
            finally { awakeNow = prev; }
        }

        internal static int SceneIndex(string name)
        {
            foreach (var kv in Scenes) if (kv.Value.name == name) return kv.Key;
            return -1;
        }

        internal static void Step(int frames)
        {
            bool prev = awakeNow;
            awakeNow = true;
            try { for (int i = 0; i < frames; i++) Frame(); }
            finally { awakeNow = prev; }
        }

        static void Frame()
        {
            FrameCount++;
            Time.BeginFrame();
            Input.BeginFrame();
            Guard(FlushWake);
            Guard(() => RunPhase(null));
            // FixedUpdate and the physics step run exactly once per frame with the frame's
            // deltaTime, unlike Unity, which runs them on a fixed timestep, zero or more times per
            // frame.
            if (Time.timeScale > 0)
            {
                Guard(() => RunPhase("FixedUpdate"));
                Guard(() => Physics.Step(Time.deltaTime));
            }
            Guard(() => RunPhase("Update"));
            Guard(TickInvokes);
            Guard(TickCoroutines);
            Guard(() => Animation.TickAll(Time.deltaTime));
            Guard(() => RunPhase("LateUpdate"));
            GUI.BeginFrame();
            // OnGUI runs once per frame, unlike Unity, which calls it once per GUI event, so
            // several times in a frame.
            Guard(() => RunPhase("OnGUI"));
            Guard(ProcessDestroys);
            if (PendingLevel.HasValue || PendingLevelName != null)
            {
                int level = PendingLevel ?? SceneIndex(PendingLevelName);
                string levelName = PendingLevelName;
                PendingLevel = null;
                PendingLevelName = null;
                if (level < 0) Debug.LogError("Level '" + levelName + "' is not registered with EngineHost.RegisterScene");
                else Guard(() => LoadScene(level));
            }
            Compact();
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e, null, "the engine's frame loop"); }
        }

        static void Compact()
        {
            if (!dirty) return;
            dirty = false;
            Scripts.RemoveAll(c => c.destroyed);
            Colliders.RemoveAll(c => c.destroyed);
            Bodies.RemoveAll(c => c.destroyed);
            Cameras.RemoveAll(c => c.destroyed);
            Animations.RemoveAll(c => c.destroyed);
            pendingWake.RemoveAll(c => c.destroyed);
        }

        internal static void Reset()
        {
            foreach (var g in Objects.ToArray())
            {
                g.destroyed = true;
                foreach (var c in g.comps) c.destroyed = true;
            }
            Objects.Clear(); Scripts.Clear(); Colliders.Clear(); Bodies.Clear(); Cameras.Clear(); Animations.Clear();
            Scenes.Clear(); Prefabs.Clear();
            pendingWake.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            building = 0;
            dirty = false;
            FrameCount = 0;
            PendingLevel = null;
            PendingLevelName = null;
            LoadedLevel = -1;
            LoadedLevelName = "";
        }
    }
}
