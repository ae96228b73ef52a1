// Stand-in for UnityEngine's Object (Unity engine, not available here): names, destroyed-equals-null, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_ids;
        [NonSerialized] string m_Name;
        [NonSerialized] internal bool m_Dead;
        [NonSerialized] readonly int m_Id = ++s_ids;   // hash code

        public Object() { }

        public virtual string name { get => m_Name; set => m_Name = value; }
        public override int GetHashCode() => m_Id;
        public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.m_Dead, bn = b is null || b.m_Dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Instantiate(original);

        // Destroyed at the end of the current (or next) frame.
        public static void Destroy(Object obj) => EngineLoop.QueueDestroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.m_Keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => EngineLoop.Find(typeof(T), false).ConvertAll(o => (T)o).ToArray();
        public static Object FindObjectOfType(Type type)
        {
            var l = EngineLoop.Find(type, true);
            return l.Count > 0 ? l[0] : null;
        }
    }
}
