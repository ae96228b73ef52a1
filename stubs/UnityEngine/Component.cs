// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (Unity engine, not available here): component access, enabled, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_Go;
        // Engine bookkeeping: Awake done, OnEnable sent (and no OnDisable since), Start done.
        [NonSerialized] internal bool m_Awoken, m_Live, m_Started;
        [NonSerialized] internal Action m_Update;

        public Component() { }

        public GameObject gameObject => m_Go;
        public Transform transform => m_Go?.m_Transform;
        public override string name { get => m_Go?.name; set => m_Go.name = value; }

        public T GetComponent<T>() => m_Go.GetComponent<T>();
        public T[] GetComponents<T>() => m_Go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_Go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public Behaviour() { }

        // Toggling sends OnEnable/OnDisable when the object is active.
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Go == null) return;
                if (value) EngineLoop.Wake(this); else EngineLoop.Sleep(this);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_Go != null && m_Go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> m_Routines;

        public MonoBehaviour() { }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine is logged and gives null here, unlike Unity, which throws a
            // NullReferenceException.
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (m_Dead || m_Go == null || !m_Go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this) Scheduler.Stop(routine);
        }
        public static void print(object message) => Debug.Log(message);
    }
}
