// Stand-in for UnityEngine's Object.Instantiate (Unity engine, not available here): clones a hierarchy, copying serialized fields and remapping internal references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Clone
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_Go;
            if (src == null)
            {
                // Other Objects get a shallow memberwise copy, so their reference fields are
                // shared with the original, while Unity builds a new object and copies its
                // serialized data.
                var copy = (Object)s_MemberwiseClone.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            EngineLoop.Suspend();
            try
            {
                var root = Create(src, null, map);
                root.name = src.name + "(Clone)";
                foreach (var kv in map)
                    if (kv.Key is Component sc) CopyFields(sc, kv.Value, map);
            }
            finally { EngineLoop.Resume(); }   // Awake/OnEnable for what is active, unless inside a scene build
            return map[original];
        }

        static GameObject Create(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            g.m_Active = src.m_Active;
            if (src.m_Transform is RectTransform) g.m_Transform.ToRect();
            map[src] = g;
            map[src.m_Transform] = g.m_Transform;
            g.m_Transform.m_Parent = parent;
            parent?.m_Kids.Add(g.m_Transform);
            foreach (var c in src.m_Comps)
            {
                if (c is Transform || c.m_Dead) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (var k in src.m_Transform.m_Kids) Create(k.m_Go, g.m_Transform, map);
            return g;
        }

        // Unity's serialized fields: public or [SerializeField], not [NonSerialized], static, readonly or of an unserializable type.
        static FieldInfo[] Fields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var fs)) return fs;
                var l = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType))
                            l.Add(f);
                return s_Fields[type] = l.ToArray();
            }
        }

        static bool UserSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);

        static bool Serializable(Type t)
        {
            // Fields typed object count as serialized here and keep the same reference in the
            // copy, whereas Unity does not serialize them and leaves them as the new instance's
            // constructor set them.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(object) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Any struct outside the core library counts here, even without [Serializable], which
            // Unity requires of a custom struct before it copies it.
            if (t.IsValueType) return t.Assembly != typeof(object).Assembly || t == typeof(decimal);
            return t.IsClass && !t.IsAbstract && UserSerializable(t);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out var r) ? r : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                    return na;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(Copy(e, map, depth + 1));
                return nl;
            }
            // Engine structs (Vector3, Color...) and other plain values copy as they are.
            if (!UserSerializable(t) || t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            if (depth > 10) return null;
            // [Serializable] class or struct: a new value with its serialized fields deep-copied.
            object n = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
