// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and the object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        public override string ToString() => name + " (" + GetType().Name + ")";
        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        public static void DestroyObject(Object obj, float t = 0) => Engine.Destroy(obj, t);
        /// <summary>
        /// allowDestroyingAssets is ignored, so a loaded asset goes to Engine.DestroyNow like any
        /// other object; Unity refuses to destroy an asset unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type) => Engine.Find(type, false).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Find(typeof(T), false).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        [ThreadStatic] internal static GameObject adding;
        internal readonly List<Component> comps = new List<Component>();
        // self: activeSelf; live: the active state last acted on (Awake/OnEnable/OnDisable sent);
        // asset: a loaded prefab, outside the scene; keep: DontDestroyOnLoad; placeholder, scene: see GetComponent.
        internal bool self = true, live, asset, keep, placeholder, scene = Engine.building > 0;
        internal int serial = ++Engine.serial;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        internal GameObject(string name, bool asset) : this(name, new Type[0], asset) { }
        public GameObject(string name, params Type[] components) : this(name, components, false) { }
        GameObject(string name, Type[] components, bool asset)
        {
            this.name = name;
            this.asset = placeholder = asset;
            transform = (Transform)Add(typeof(Transform), false);
            Engine.objects.Add(this);
            Engine.Sync(this);
            foreach (Type t in components) AddComponent(t);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent ? transform.parent.gameObject.activeInHierarchy : !asset) && !destroyed;
        public void SetActive(bool value) { if (self == value) return; self = value; Engine.Sync(this); }
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform c in transform) c.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }
        public bool CompareTag(string t) => tag == t;

        public Component AddComponent(Type type) => Add(type, true);
        public T AddComponent<T>() where T : Component => (T)Add(typeof(T), true);
        internal Component Add(Type type, bool wire)
        {
            if (type == typeof(Transform) && transform != null) return transform;
            adding = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
            finally { adding = null; }
            c.go = this;
            comps.Add(c);
            if (wire && !Engine.cloning) Engine.Wire(c, false);
            Engine.Activate(c);
            return c;
        }

        // A placeholder prefab (or a clone of one) gets the component asked for, as the prefab would have held it;
        // an object made by a scene builder or the inspector wiring gets the engine or NGUI component asked for.
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            if ((placeholder || (scene && Engine.IsWidget(type))) && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return Add(type, true);
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => comps.OfType<T>().Where(c => Alive(c as Object)).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) { T c = Engine.InChildren(this, typeof(T), includeInactive).OfType<T>().FirstOrDefault(); return c != null || !placeholder ? c : GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Engine.InChildren(this, typeof(T), includeInactive).OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null && t.gameObject.activeInHierarchy) return c; }
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(this, methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored and every object is sent DontRequireReceiver, so
            // nothing is reported when no script takes the message, unlike Unity with
            // RequireReceiver.
            foreach (GameObject g in Engine.Tree(this).Where(g => g.activeInHierarchy).ToList()) Engine.Send(g, methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            string p = name.TrimStart('/');
            return Engine.Scene().FirstOrDefault(g => g.activeInHierarchy && (!name.Contains('/') ? g.name == name
                : Engine.Path(g) == p || name[0] != '/' && Engine.Path(g).EndsWith("/" + p)));
        }
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Scene().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        internal GameObject go = GameObject.adding;
        internal bool awoken;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, value, options);
        // Legacy shortcut properties (Unity 4).
        public Animation animation => GetComponent<Animation>();
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        internal virtual void EngineUpdate() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool enableSent;
        public bool enabled { get => _enabled; set { if (_enabled == value) return; _enabled = value; Engine.Activate(this); } }
        public bool isActiveAndEnabled => _enabled && go && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.Method(GetType(), methodName, value != null);
            return m == null ? null : Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
        }
        // By name only stops what was started by name, as in Unity.
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.method == methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == (object)this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == (object)this && i.method == methodName);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
