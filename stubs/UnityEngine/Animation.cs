// Stand-in for UnityEngine's legacy Animation, AnimationClip and AnimationState (Unity engine, not available here): named clips timed by Time.time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        [SerializeField] float m_Length;
        public WrapMode wrapMode;
        public AnimationClip(string name, float length) { this.name = name; m_Length = length; }
        public float length => m_Length;
    }

    public class AnimationState { }

    public class Animation : Behaviour
    {
        [Serializable]
        class Entry { public string name; public AnimationClip clip; }

        [SerializeField] List<Entry> m_Clips = new List<Entry>();
        [SerializeField] AnimationClip m_Clip;
        [NonSerialized] Entry current;
        [NonSerialized] float startTime;
        [NonSerialized] Queue<Entry> queued = new Queue<Entry>();

        public AnimationClip clip { get => m_Clip; set => m_Clip = value; }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_Clips.RemoveAll(e => e.name == newName);
            m_Clips.Add(new Entry { name = newName, clip = clip });
        }
        public AnimationClip GetClip(string name) => Find(name)?.clip;
        Entry Find(string name) => m_Clips.Find(e => e.name == name);

        public bool Play() => m_Clip != null && Play(Find(m_Clip.name) ?? new Entry { name = m_Clip.name, clip = m_Clip });
        public bool Play(string name) => Play(Find(name));
        bool Play(Entry e)
        {
            if (e == null) return false;
            queued.Clear();
            current = e;
            startTime = Time.time;
            return true;
        }
        /// <summary>
        /// This switches at once with no blend, while Unity fades over 0.3 seconds by default.
        /// </summary>
        public void CrossFade(string name) => Play(name);
        // Plays after the current clip ends (at once when nothing plays).
        public AnimationState CrossFadeQueued(string name)
        {
            var e = Find(name);
            if (e == null) return null;
            if (isPlaying) queued.Enqueue(e); else Play(e);
            // Returns a new empty state that controls nothing, while Unity returns the state of
            // the queued copy of the clip.
            return new AnimationState();
        }
        public void Stop() { current = null; queued.Clear(); }

        bool Loops(Entry e)
        {
            var w = e.clip != null ? e.clip.wrapMode : WrapMode.Default;
            return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever;
        }
        float Length(Entry e) => e.clip != null ? e.clip.length : 0f;

        // Moves through queued clips whose predecessor has ended by now.
        void Advance()
        {
            while (current != null && !Loops(current) && Time.time >= startTime + Length(current) && queued.Count > 0)
            {
                startTime += Length(current);
                current = queued.Dequeue();
            }
        }
        public bool isPlaying
        {
            get
            {
                Advance();
                return current != null && (Loops(current) || Time.time < startTime + Length(current));
            }
        }

        /// <summary>
        /// Plays the default clip on every enable, with no playAutomatically setting as Unity has.
        /// </summary>
        void OnEnable() => Play();
        void OnDisable() => Stop();
    }
}
