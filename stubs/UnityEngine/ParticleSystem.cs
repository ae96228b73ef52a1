// Stand-in for UnityEngine's ParticleSystem (Unity engine, not available here): play state only, no particles.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public void Play(bool withChildren = true) => Set(true, withChildren);

        void Set(bool on, bool withChildren)
        {
            if (!withChildren) { playing = on; return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = on;
        }
    }
}
