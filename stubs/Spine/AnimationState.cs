// Stand-in for the Spine runtime's AnimationState, TrackEntry and Skeleton (Spine skeletal animation, not available here): tracks and queues by time, no drawing.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public float Duration { get; set; }
        // Time on the previous entry's track clock at which this queued entry takes over.
        internal float startAt;
    }

    public class Skeleton
    {
        public Skeleton() { }
    }

    public class AnimationState
    {
        readonly Func<string, float> duration;
        readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
        readonly Dictionary<int, List<TrackEntry>> queues = new Dictionary<int, List<TrackEntry>>();

        // duration: an animation's length in seconds by name (1 second when null).
        public AnimationState(Func<string, float> duration = null) { this.duration = duration ?? (_ => 1f); }

        TrackEntry Make(string name, bool loop) =>
            new TrackEntry { Loop = loop, Duration = Math.Max(0f, duration(name)) };

        List<TrackEntry> Queue(int track)
        {
            if (!queues.TryGetValue(track, out var q)) queues[track] = q = new List<TrackEntry>();
            return q;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var e = Make(animationName, loop);
            current[trackIndex] = e;
            Queue(trackIndex).Clear();
            return e;
        }

        // Queued after the last entry: a non-looping one hands over after its duration + delay, a looping one
        // at the end of the loop cycle it is in (+ delay), as Spine does for a delay of 0.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var e = Make(animationName, loop);
            var q = Queue(trackIndex);
            TrackEntry last = q.Count > 0 ? q[q.Count - 1] : GetCurrent(trackIndex);
            if (last == null) { current[trackIndex] = e; return e; }
            float d = last.Duration;
            e.startAt = delay + (last.Loop && d > 0 ? d * (1 + (int)(last.TrackTime / d)) : d);
            q.Add(e);
            return e;
        }

        public TrackEntry GetCurrent(int trackIndex) => current.TryGetValue(trackIndex, out var e) ? e : null;

        public void Update(float delta)
        {
            foreach (int track in new List<int>(current.Keys))
            {
                var e = current[track];
                e.TrackTime += delta;
                var q = Queue(track);
                while (q.Count > 0 && e.TrackTime >= q[0].startAt)
                {
                    var next = q[0];
                    q.RemoveAt(0);
                    next.TrackTime = e.TrackTime - next.startAt;
                    current[track] = e = next;
                }
            }
        }
    }
}
