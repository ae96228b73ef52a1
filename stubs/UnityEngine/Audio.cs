// Stand-in for UnityEngine's AudioSource and AudioClip (Unity engine, not available here): playback state timed by Time.time, silent.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] int m_Samples, m_Frequency = 44100;
        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        /// <summary>
        /// Drops channels and stream, which Unity's clip keeps; length still comes out as samples
        /// over frequency, so 88200 samples at 44100 gives 2 seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop, m_Mute, m_PlayOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }

        public void Play() { playing = m_Clip != null; startTime = Time.time; }
        public void Stop() => playing = false;

        public bool isPlaying => playing && m_Clip != null && (m_Loop || Time.time < startTime + m_Clip.length);

        void OnEnable() { if (m_PlayOnAwake && m_Clip != null) Play(); }
        void OnDisable() => Stop();
    }
}
