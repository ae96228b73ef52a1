// Stand-in for UnityEngine.Events' UnityEvent and UnityAction (Unity engine, not available here): runtime listeners plus serialized persistent calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { if (call != null) m_Calls.Add(call); }

        // Stand-in extra: a call wired as in a scene (copied and remapped by Instantiate).
        public void AddPersistentListener(Object target, string method, object argument = null) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = method, argument = argument });

        public void Invoke()
        {
            foreach (var p in m_PersistentCalls.ToArray())
            {
                if (p.target == null) continue;
                var m = Find(p.target.GetType(), p.methodName, p.argument != null);
                if (m == null) { Debug.LogError($"UnityEvent: no method {p.methodName} on {p.target.GetType().Name}"); continue; }
                var ps = m.GetParameters();
                m.Invoke(p.target, BindingFlags.DoNotWrapExceptions, null,
                    ps.Length == 0 ? null : new[] { p.argument == null || ps[0].ParameterType.IsInstanceOfType(p.argument) ? p.argument : Convert.ChangeType(p.argument, ps[0].ParameterType) }, null);
            }
            foreach (var c in m_Calls.ToArray()) c();
        }

        /// <summary>
        /// First method with this name and parameter count wins, whatever the parameter type; Unity
        /// matches the argument type too.
        /// </summary>
        static MethodInfo Find(Type t, string name, bool arg)
        {
            for (; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == (arg ? 1 : 0)) return m;
            return null;
        }
    }
}
