// Stand-in for Spine.Unity's SkeletonAnimation (Spine's Unity component, not available here): owns the animation state and advances it each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [Serializable]
        public class AnimationData
        {
            public string name;
            public float duration;
        }

        // Stand-in extra data: the skeleton's animations and their lengths.
        [SerializeField] List<AnimationData> animations = new List<AnimationData>();
        [NonSerialized] Spine.AnimationState _state;
        [NonSerialized] Skeleton _skeleton;

        public Spine.AnimationState state => _state ??= new Spine.AnimationState(Duration);
        public Skeleton skeleton => _skeleton ??= new Skeleton();

        public void AddAnimationData(string name, float duration)
        {
            animations.RemoveAll(a => a.name == name);
            animations.Add(new AnimationData { name = name, duration = duration });
        }

        float Duration(string name)
        {
            var a = animations.Find(x => x.name == name);
            return a != null ? a.duration : 1f;
        }

        void Awake() { _ = state; _ = skeleton; }
        void Update() { state.Update(Time.deltaTime); }
    }
}
