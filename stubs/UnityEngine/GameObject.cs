// Stand-in for UnityEngine's GameObject (Unity engine, not available here): active flags, layer, tag, components, activation messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Comps = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_Active = true, m_Asset, m_Keep, m_Pending;
        [NonSerialized] string m_Tag = "Untagged";
        /// <summary>
        /// Any int is stored with no range check, whereas Unity logs an error for a layer outside 0
        /// to 31.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            EngineLoop.Suspend();
            try
            {
                EngineLoop.Register(this);
                bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
                m_Transform = rect ? new RectTransform() : new Transform();
                Attach(m_Transform);
                foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
            finally { EngineLoop.Resume(); }
        }

        public Transform transform => m_Transform;
        /// <summary>
        /// Any string is accepted and null becomes "Untagged", whereas Unity throws a
        /// UnityException for a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public bool activeSelf => m_Active;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent) if (!t.m_Go.m_Active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            EngineLoop.HierarchyChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.m_Go = this;
            m_Comps.Add(c);
            EngineLoop.Register(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError($"AddComponent: cannot add '{type}' to '{name}'");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform.ToRect();
                return m_Transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            EngineLoop.Suspend();
            try { Attach(c); }
            finally { EngineLoop.Resume(); }
            return c;
        }

        // Match by assignability; T may be an interface.
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Comps) if (!c.m_Dead && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            Collect(this, l, false, true);
            return l.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(this, l, includeInactive, false);
            return l.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> l, bool inactive, bool self)
        {
            if (!self && !inactive && !g.activeInHierarchy) return;
            foreach (var c in g.m_Comps)
                if (!c.m_Dead && c is T t) l.Add(t);
            if (!self)
                foreach (var k in g.m_Transform.m_Kids) Collect(k.m_Go, l, inactive, false);
        }

        // Active scene objects only; "A/B" matches B whose parent is A.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var parts = name.Trim('/').Split('/');
            foreach (var g in EngineLoop.Objects())
            {
                if (!g.activeInHierarchy || g.name != parts[^1]) continue;
                var t = g.m_Transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--) { t = t.m_Parent; if (t == null || t.name != parts[i]) break; }
                if (i < 0 && (!name.StartsWith("/") || t.m_Parent == null)) return g;
            }
            return null;
        }
    }
}
