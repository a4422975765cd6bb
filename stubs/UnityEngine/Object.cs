// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool destroyed;
        public HideFlags hideFlags { get; set; }
        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_Name ?? ""; }
        internal virtual void SetName(string value) { m_Name = value; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal Object ShallowClone() { Object o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

        public static T Instantiate<T>(T original) where T : Object { return (T)UnityHost.Clone(original, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)UnityHost.Clone(original, true, position, rotation); }
        public static void Destroy(Object obj) { if (!IsNull(obj)) UnityHost.toDestroy.Add(obj); }

        /// <summary>
        /// A child or its component passed here marks its root object to be kept. Unity instead
        /// keeps only root objects: for a child it logs a warning and keeps nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target is Component c ? c.gameObject : null);
            if (g == null) return;
            while (g.transform.parentT != null) g = g.transform.parentT.gameObject;
            g.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject g in UnityHost.objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy || ((int)g.hideFlags & UnityHost.DontSave) != 0) continue;
                if (type.IsInstanceOfType(g)) found.Add(g);
                foreach (Component c in g.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, dontDestroy;
        public Transform transform { get; internal set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub. Unity throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; }
        public int layer { get; set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform)) { }
        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            tag = "Untagged";
            transform = (Transform)Activator.CreateInstance(transformType, true);
            transform.go = this;
            components.Add(transform);
            UnityHost.objects.Add(this);
        }

        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy
        {
            get { return activeSelf_ && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            activeSelf_ = value;
            UnityHost.HierarchyChanged(this);
        }
        /// <summary>
        /// A tag that is not defined simply fails to match in this stub. Unity reports an error for
        /// such a tag.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in UnityHost.objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                Transform t = g.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parentT; i--; }
                if (i < 0 && (!rooted || t == null)) return g;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub. Unity throws for it instead.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in UnityHost.objects) if (!g.destroyed && g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return UnityHost.objects.FindAll(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
                return transform;
            }
            // Only the first type named by each RequireComponent is added here. Unity adds each of
            // the up to three types the attribute can name.
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && !rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            UnityHost.InitSerialized(c, 0);
            Attach(c);
            if (activeInHierarchy) UnityHost.Awake(c);
            return c;
        }
        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) UnityHost.behaviours.Add(mb);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.components) if (c is T t) list.Add(t);
            foreach (Transform child in g.transform.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { Send(methodName, null, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, object value) { Send(methodName, value, SendMessageOptions.RequireReceiver, 0); }
        public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, options, 0); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, options, 0); }
        public void SendMessageUpwards(string methodName) { Send(methodName, null, SendMessageOptions.RequireReceiver, 1); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Send(methodName, null, options, 1); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Send(methodName, value, options, 1); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Send(methodName, parameter, options, 2); }

        void Send(string methodName, object value, SendMessageOptions options, int mode)
        {
            List<GameObject> targets = new List<GameObject>();
            if (mode == 1) for (Transform t = transform; t != null; t = t.parentT) targets.Add(t.gameObject);
            else if (mode == 2) { foreach (Transform t in GetComponentsInChildren<Transform>()) targets.Add(t.gameObject); }
            else targets.Add(this);
            bool received = false;
            foreach (GameObject g in targets)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && UnityHost.Message(mb, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go != null ? go.transform : this as Transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        internal override string GetName() { return go != null ? go.name : base.GetName(); }
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabled_ = true;
        /// <summary>
        /// Setting this only stores the flag in this stub. Unity also calls OnEnable or OnDisable
        /// when the value changes on an active object.
        /// </summary>
        public bool enabled { get { return enabled_; } set { enabled_ = value; } }
        public bool isActiveAndEnabled { get { return enabled_ && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return UnityHost.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines() { UnityHost.StopCoroutines(this); }
    }
}
