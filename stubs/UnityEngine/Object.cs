// Stands in for the engine's UnityEngine.Object: names, destroyed-equals-null, Instantiate (deep copy of a GameObject
// tree with references inside the copy pointed at the copies), Destroy at the end of the frame, DestroyImmediate, finding.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] static int s_NextId;
        [NonSerialized] readonly int m_Id = ++s_NextId;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value ?? "";
        public HideFlags hideFlags { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.m_Destroyed, bn = (object)b == null || b.m_Destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && m_Destroyed;
        public override int GetHashCode() => m_Id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Clone(original, null, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, null, null, parent);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation, null);

        static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Any object that is not a GameObject or Component is copied field by field and
                // shallowly, including fields that are not serialized, unlike Unity, which copies
                // only its serialized data.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_Name = original.name + "(Clone)";
                copy.AfterMemberwiseClone();
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            root.m_Building = true;
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            Transform t = root.transform;
            if (parent != null) t.SetParent(parent, false);
            else
            {
                t.position = position ?? source.transform.position;
                t.rotation = rotation ?? source.transform.rotation;
            }
            root.m_Building = false;
            if (root.activeInHierarchy) GameObject.Activate(root);
            return map[original];
        }

        internal virtual void AfterMemberwiseClone() { }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, building: true);
            map[src] = go;
            go.tag = src.tag; go.layer = src.layer; go.m_ActiveSelf = src.activeSelf;
            foreach (Component c in src.m_Components)
            {
                Component copy = c is Transform ? (c is RectTransform ? go.ReplaceTransformWithRect() : go.transform)
                    : go.AddRaw(c.GetType());
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_Children)
                CopyTree(child.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        static readonly object Skip = new object();
        static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly != EngineAssembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = CloneValue(f.GetValue(src), map);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            // A null field of a serializable class stays null in the copy here, while Unity's
            // serializer has no null for such classes and gives a new instance in the clone.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            // Every struct is copied whole here, while Unity leaves a field whose struct type is
            // not serializable at its default in the clone.
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = CloneValue(a.GetValue(i), map); copy.SetValue(e == Skip ? null : e, i); }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = CloneValue(e, map); list.Add(c == Skip ? null : c); }
                return list;
            }
            if (t.IsSerializable && !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map);
                return copy;
            }
            return Skip;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Host.s_PendingDestroys.Add((obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.m_Destroyed = true;
        }

        // ---- Finding (components on active objects only) ----
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        /// <summary>
        /// Only GameObjects and their components are searched, so asset types such as materials or
        /// scriptable objects are never found here, unlike Unity, which also returns loaded
        /// instances of those.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }
}
