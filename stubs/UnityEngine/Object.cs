// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): only the members the game calls, behaving as the game expects of Unity. The frame
// loop, messages and coroutines that these hand on to live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Object
    {
        static int s_nextId = 1;
        internal readonly int m_id = s_nextId++;
        internal bool m_destroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public HideFlags hideFlags;

        public int GetInstanceID() { return m_id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && m_destroyed); }
        public override int GetHashCode() { return m_id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyObject(Object obj) { Engine.Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// Unity refuses to destroy an asset unless allowAssets is true, but this stub ignores the
        /// flag and destroys the object either way.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowAssets) { Engine.DestroyNow(obj); }
        /// <summary>
        /// This stub does nothing, whereas Unity marks the object so that it survives the next
        /// scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, null); }

        public static Object FindObjectOfType(Type type) { return Engine.FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjectsOfType(type).ToArray(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_placeholder;   // a blank stand-in for a missing asset (see Engine)
        internal bool m_asset;         // a prefab or bundle asset: not in the scene
        internal Transform m_transform;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name, false, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool placeholder, bool asset)
        {
            this.name = name;
            m_placeholder = placeholder;
            m_asset = asset;
            m_transform = new Transform();
            m_transform.m_go = this;
            m_components.Add(m_transform);
            if (!asset) Engine.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return !m_asset && m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool isStatic;

        public void SetActive(bool value) { Engine.SetActive(this, value); }
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform c in m_transform.m_children.ToArray()) c.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
        public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            // On a placeholder, a missing concrete component is added and returned, so the caller
            // never gets null from it; Unity's GetComponent never adds a component and returns
            // null when none matches.
            if (m_placeholder && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { Type t = Engine.FindType(type); return t == null ? null : GetComponent(t); }
        public Component[] GetComponents(Type type) { return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return m_components.Where(c => !c.m_destroyed && c is T).Cast<T>().ToArray(); }
        public Component GetComponentInChildren(Type type)
        {
            foreach (GameObject g in Engine.Tree(this, false)) foreach (Component c in g.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            // a placeholder stands for the asset's whole tree: the component is on it
            return m_placeholder ? GetComponent(type) : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return Engine.Tree(this, includeInactive).SelectMany(g => g.m_components).Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (GameObject g in Engine.Tree(this, false)) any |= Engine.SendMessage(g, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = m_transform; t != null; t = t.parent) any |= Engine.SendMessage(t.gameObject, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        // a placeholder's collider is the box one NGUI widgets carry
        public Collider collider { get { Component c = GetComponents(typeof(Collider)).FirstOrDefault(); return (Collider)c ?? (m_placeholder ? AddComponent<BoxCollider>() : null); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public static GameObject Find(string name) { return Engine.Find(name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws; here any
        /// string is compared as it stands with each active object's tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Objects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Objects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
        /// <summary>
        /// Unity gives a primitive a MeshRenderer and a collider that fits its shape, but this stub
        /// adds only a MeshFilter and a plain Renderer, so the collider property returns null.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) { var g = new GameObject(type.ToString()); g.AddComponent<MeshFilter>(); g.AddComponent<Renderer>(); return g; }
    }

    public class Component : Object
    {
        internal GameObject m_go;
        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.m_transform; } }
        public override string name { get { return m_go == null ? base.name : m_go.name; } set { if (m_go == null) base.name = value; else m_go.name = value; } }
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
        public bool CompareTag(string t) { return m_go.tag == t; }

        public Component GetComponent(Type type) { return m_go.GetComponent(type); }
        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public Component GetComponent(string type) { return m_go.GetComponent(type); }
        public Component[] GetComponents(Type type) { return m_go.GetComponents(type); }
        public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return m_go.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return m_go.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_go.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_go.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object value) { m_go.BroadcastMessage(methodName, value); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { m_go.BroadcastMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_go.SendMessageUpwards(methodName, value, options); }

        public Renderer renderer { get { return m_go.renderer; } }
        public Collider collider { get { return m_go.collider; } }
        public Animation animation { get { return m_go.animation; } }
        public AudioSource audio { get { return m_go.audio; } }
        public Camera camera { get { return m_go.camera; } }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { Engine.SetEnabled(this, value); } }
        public bool isActiveAndEnabled { get { return m_enabled && m_go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator e = Engine.Call(this, methodName, value, value != null) as IEnumerator;
            return e == null ? null : Engine.StartCoroutine(this, e, methodName);
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.m_method == methodName); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.m_root == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Engine.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
