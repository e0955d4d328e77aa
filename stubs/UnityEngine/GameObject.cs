// Stands in for the engine's GameObject: components, activation (Awake/OnEnable/OnDisable as the engine calls them),
// tags, SendMessage, and the list of live objects of the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static List<GameObject> s_All = new List<GameObject>();
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Building;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool building)
        {
            this.name = name;
            AddRaw(typeof(Transform));
            s_All.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)m_Components[0];
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed) return false;
                Transform p = transform.m_Parent;
                return p == null ? !m_Building : p.gameObject.activeInHierarchy;
            }
        }
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy) Propagate(this, !was);
        }

        // Awake and OnEnable on becoming active in the hierarchy; OnDisable and stopped coroutines on leaving it.
        internal static void Propagate(GameObject go, bool active)
        {
            if (active) Activate(go); else Deactivate(go);
        }
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) c.Wake();
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Activate(child.gameObject);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) c.Sleep();
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        // ---- Components ----
        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }
        internal RectTransform ReplaceTransformWithRect()
        {
            Transform old = transform;
            if (old is RectTransform r) return r;
            var rt = new RectTransform { m_GameObject = this };
            rt.TakeOver(old);
            m_Components[0] = rt;
            old.m_Destroyed = true;
            return rt;
        }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            Component c = type == typeof(RectTransform) ? ReplaceTransformWithRect()
                : typeof(Transform).IsAssignableFrom(type) ? transform : AddRaw(type);
            if (activeInHierarchy) c.Wake();
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => m_Components.Where(type.IsInstanceOfType).ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.m_Children.ToArray())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type) => Tree(false).SelectMany(g => g.GetComponents(type)).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found && found != null) return found;
            return default;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Transform || c.m_Destroyed) return;
            c.Sleep();
            c.Kill();
            m_Components.Remove(c);
        }

        internal void DestroyNow()
        {
            if (m_Destroyed) return;
            if (activeInHierarchy) Deactivate(this);
            foreach (Transform child in transform.m_Children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in m_Components.ToArray()) c.Kill();
            transform.SetParentRaw(null);
            m_Destroyed = true;
            s_All.Remove(this);
        }

        // ---- Finding ----
        public static GameObject Find(string name)
        {
            // Only an exact name of a live object in an active hierarchy matches in this stub,
            // unlike Unity, where a name containing '/' is followed as a path through the
            // hierarchy.
            return s_All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// for a tag missing from the project's tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => s_All.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        // ---- Messages: every MonoBehaviour with that method, public or not ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        /// <summary>
        /// The options argument is ignored here. With RequireReceiver, Unity logs an error when no
        /// component has the method, while this stub calls whatever it finds and reports nothing.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) mb.Call(methodName, value, value != null);
        }
    }
}
