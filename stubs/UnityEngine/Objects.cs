// Stand-in for the Unity engine: the object model (Object, Component, Behaviour, MonoBehaviour, GameObject) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int nextId;
        internal int instanceId = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value ?? ""; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && destroyed;
        }
        public override int GetHashCode() => instanceId;
        internal Object ShallowCopy()
        {
            var o = (Object)MemberwiseClone();
            o.instanceId = ++nextId;
            return o;
        }
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);
        public static void DestroyObject(Object obj) => Engine.ScheduleDestroy(obj, 0f);

        public static Object Instantiate(Object original) => Engine.Instantiate(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Instantiate(original, position, rotation);
    }

    public class Component : Object
    {
        internal GameObject go;
        // lifecycle state kept by the engine (never copied by Instantiate)
        internal bool awoken, started, enableNotified;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }

        public Rigidbody rigidbody => go?.rigidbody;
        public Collider collider => go?.collider;
        public AudioSource audio => go?.audio;
        public GUITexture guiTexture => go?.guiTexture;
        public GUIText guiText => go?.guiText;
        public ParticleEmitter particleEmitter => go?.particleEmitter;

        public Component GetComponent(Type type) => go?.GetComponent(type);
        public Component GetComponent(string type) => go?.GetComponent(type);
        public T GetComponent<T>() => go != null ? go.GetComponent<T>() : default(T);
        public Component GetComponentInChildren(Type type) => go?.GetComponentInChildren(type);
        public bool CompareTag(string t) => go != null && go.CompareTag(t);

        public void SendMessage(string m, SendMessageOptions o) => go?.SendMessage(m, o);
        public void SendMessageUpwards(string m, object v, SendMessageOptions o) => go?.SendMessageUpwards(m, v, o);
        public void BroadcastMessage(string m, object v) => go?.BroadcastMessage(m, v);

        /// <summary>Called after Instantiate copied the fields, to un-share engine-held collections.</summary>
        internal virtual void AfterClone() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Engine.OnEnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeSelfFlag = true;
        internal bool isPrefabRoot;
        string tagValue = "Untagged";

        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            if (register) Engine.Register(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public Rigidbody rigidbody => Find<Rigidbody>();
        public Collider collider => Find<Collider>();
        public AudioSource audio => Find<AudioSource>();
        public Animation animation => Find<Animation>();
        public GUITexture guiTexture => Find<GUITexture>();
        public GUIText guiText => Find<GUIText>();
        public ParticleEmitter particleEmitter => Find<ParticleEmitter>();

        T Find<T>() where T : Component
        {
            foreach (var c in comps) if (c is T t && !c.destroyed) return t;
            return null;
        }

        public string tag { get => tagValue; set => tagValue = value ?? "Untagged"; }
        /// <summary>
        /// Any string is compared here with no check that the tag exists, unlike Unity, which
        /// reports an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) => tagValue == t;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = tr; t != null; t = t.parentT) if (!t.go.activeSelfFlag) return false;
                return true;
            }
        }
        public void SetActiveRecursively(bool state) => Engine.SetActive(this, state);

        /// <summary>In the scene: alive and not under a prefab root.</summary>
        internal bool InScene
        {
            get
            {
                if (destroyed) return false;
                var t = tr;
                while (t.parentT != null) t = t.parentT;
                return !t.go.isPrefabRoot;
            }
        }

        // ---- components
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);
        public Component AddComponent(string className)
        {
            var t = Engine.ResolveComponentType(className);
            if (t == null) { Debug.LogError("AddComponent: no component class named '" + className + "'"); return null; }
            return Engine.AddComponent(this, t);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in comps) if (!c.destroyed && c.GetType().Name == type) return c;
            foreach (var c in comps) if (!c.destroyed && c.GetType().FullName == type) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (var c in comps) if (!c.destroyed && c is T t) return t;
            return default(T);
        }
        public Component GetComponentInChildren(Type type)
        {
            foreach (var g in Engine.Subtree(this))
            {
                if (!g.activeInHierarchy) continue;
                var c = g.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- lookup
        public static GameObject Find(string name)
        {
            foreach (var g in Engine.Objects)
                if (!g.destroyed && g.name == name && g.activeInHierarchy && g.InScene) return g;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null or an empty array in this stub, unlike Unity, which
        /// throws; FindWithTag and FindGameObjectsWithTag behave the same way.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var g in Engine.Objects)
                if (!g.destroyed && g.tagValue == tag && g.activeInHierarchy && g.InScene) return g;
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var g in Engine.Objects)
                if (!g.destroyed && g.tagValue == tag && g.activeInHierarchy && g.InScene) list.Add(g);
            return list.ToArray();
        }

        // ---- messages
        public void SendMessage(string m) => Engine.SendMessage(this, m, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string m, object v) => Engine.SendMessage(this, m, v, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string m, object v, SendMessageOptions o) => Engine.SendMessage(this, m, v, true, o);
        public void SendMessage(string m, SendMessageOptions o) => Engine.SendMessage(this, m, null, false, o);
        public void SendMessageUpwards(string m, object v, SendMessageOptions o) => Engine.SendMessageUpwards(this, m, v, true, o);
        public void BroadcastMessage(string m) => Engine.BroadcastMessage(this, m, null, false, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string m, object v) => Engine.BroadcastMessage(this, m, v, true, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string m, SendMessageOptions o) => Engine.BroadcastMessage(this, m, null, false, o);
    }

    // ---- yield instructions
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;          // what the last step yielded
        internal float resumeAt;       // for WaitForSeconds
        internal int lastFrame = -1;   // frame of the last step
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
