// Stand-in for UnityEngine's Animator and AnimatorStateInfo (Unity engine, not available here): named states with lengths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        public float length { get; internal set; }
        public bool IsName(string name) => this.name != null && this.name == name;
    }

    public class Animator : Behaviour
    {
        [Serializable]
        class State { public string name; public float length; }

        [SerializeField] List<State> m_States = new List<State>();
        [NonSerialized] State current;

        // Stand-in extra: declares a state; the first one added is the default state.
        public void AddState(string name, float length)
        {
            m_States.RemoveAll(s => s.name == name);
            m_States.Add(new State { name = name, length = length });
        }

        public void Play(string stateName) => Play(stateName, 0);
        // No play time is kept here, so normalizedTime changes nothing that is reported.
        public void Play(string stateName, int layer, float normalizedTime) => Play(stateName, layer);
        public void Play(string stateName, int layer)
        {
            var s = m_States.Find(x => x.name == stateName);
            if (s == null) { Debug.LogWarning($"Animator.Play: state '{stateName}' not found on {name}"); return; }
            current = s;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var s = current ?? (m_States.Count > 0 ? m_States[0] : null);
            if (s == null) return default;
            return new AnimatorStateInfo { name = s.name, length = s.length };
        }
    }
}
