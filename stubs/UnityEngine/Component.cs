// Stands in for the engine's Component, Behaviour and MonoBehaviour: the lifecycle messages as the engine sends them
// (Awake, OnEnable, Start, OnDisable, OnDestroy), coroutines, GetComponent shortcuts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken, m_EnableSent;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        internal override string GetName() => m_GameObject.name;
        internal override void SetName(string value) => m_GameObject.name = value;
        public bool CompareTag(string t) => m_GameObject.CompareTag(t);

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);

        // Engine hooks for the stand-in components.
        internal virtual void EngineUpdate() { }
        internal virtual void OnEngineAwake() { }
        internal virtual bool IsEnabled => true;

        internal void Wake()
        {
            if (m_Destroyed || !m_GameObject.activeInHierarchy) return;
            if (!m_Awoken)
            {
                m_Awoken = true;
                OnEngineAwake();
                (this as MonoBehaviour)?.Call("Awake");
                if (m_Destroyed || !m_GameObject.activeInHierarchy) return;
            }
            if (IsEnabled && !m_EnableSent)
            {
                m_EnableSent = true;
                (this as MonoBehaviour)?.Call("OnEnable");
            }
        }
        internal void Sleep()
        {
            if (m_EnableSent)
            {
                m_EnableSent = false;
                (this as MonoBehaviour)?.Call("OnDisable");
            }
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
        }
        internal void Kill()
        {
            if (m_Destroyed) return;
            Sleep();
            if (m_Awoken) (this as MonoBehaviour)?.Call("OnDestroy");
            m_Destroyed = true;
            Host.s_Behaviours.Remove(this as MonoBehaviour);
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal override bool IsEnabled => m_Enabled;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Destroyed || !m_GameObject.activeInHierarchy) return;
                if (value) Wake();
                else if (m_EnableSent) { m_EnableSent = false; (this as MonoBehaviour)?.Call("OnDisable"); }
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Started;
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        protected MonoBehaviour() { Host.s_Behaviours.Add(this); }

        internal static MethodInfo Find(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length > 0)) m = mi;
            return s_Methods[(type, name)] = m;
        }
        internal bool Has(string name) => Find(GetType(), name) != null;

        // Calls a message by name; an exception is logged as the engine does, and the frame goes on.
        internal void Call(string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Find(GetType(), name);
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { hasArg ? arg : ps[0].HasDefaultValue ? ps[0].DefaultValue : null };
            try
            {
                object result = m.Invoke(this, args);
                // Any message that returns an enumerator is run as a coroutine here, Awake
                // included, while Unity does not run Awake as a coroutine.
                if (result is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Find(GetType(), methodName);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Coroutines.Start(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.m_Routine == routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.m_Method == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);
    }
}
