// Stand-in for Unity's UnityEngine.GameObject: components, activation, Find, scene membership.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal bool m_DontDestroy;
        [NonSerialized] Transform m_Transform;

        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            if (!asset) Engine.Register(this);
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform)) return EnsureRectTransform();
            // Unity's AddComponent also adds the components a type names in RequireComponent; here
            // only the UI types and Canvas listed below bring anything with them, a RectTransform.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            if (c is UI.Graphic || c is UI.Selectable || c is UI.ScrollRect || c is UI.LayoutGroup || c is Canvas)
                EnsureRectTransform();
            m_Components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        internal RectTransform EnsureRectTransform()
        {
            RectTransform rt = m_Transform as RectTransform;
            if (rt != null) return rt;
            rt = new RectTransform();
            rt.m_GameObject = this;
            rt.TakeOver(m_Transform);
            m_Components[m_Components.IndexOf(m_Transform)] = rt;
            m_Transform = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            object c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(m_Transform, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            GameObject go = t.m_GameObject;
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
                if (c is T) found.Add((T)(object)c);
            foreach (Transform child in t.m_Children.ToArray())
                Collect(child, includeInactive, found);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        // Calls the named method, public or not, on every script of the object: the one-parameter
        // overload that takes value, else the parameterless one; logs an error when none has it.
        public void SendMessage(string methodName, object value)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                System.Reflection.MethodInfo found = null;
                bool takesValue = false;
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && !takesValue; t = t.BaseType)
                    foreach (System.Reflection.MethodInfo m in t.GetMethods(flags))
                    {
                        if (m.Name != methodName) continue;
                        System.Reflection.ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) { found = m; takesValue = true; break; }
                        if (ps.Length == 0 && found == null) found = m;
                    }
                if (found == null) continue;
                received = true;
                object[] args = takesValue ? new[] { value } : null;
                Engine.Guard(() => found.Invoke(c, args));
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.Objects())
            {
                if (go.m_Destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i > 0 && t.m_Parent != null && t.m_Parent.name == parts[i - 1]) { t = t.m_Parent; i--; }
                if (i == 0 && (!name.StartsWith("/") || t.m_Parent == null)) return go;
            }
            return null;
        }
    }
}
