// Stand-in for UnityEngine's Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction (Unity engine, not available here), with the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done, m_EndOfFrame;
        internal object m_Wait;        // what the coroutine waits for (null: next frame)
        internal int m_Frame;          // frame of the yield
        internal double m_ResumeAt;    // WaitForSeconds: timer of this coroutine, not of the shared instance
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    // Runs coroutines in the frame phases of EngineLoop.
    static class Scheduler
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static void Clear() { foreach (var c in s_All) c.m_Done = true; s_All.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
        {
            var c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(e);
            (owner.m_Routines ??= new List<Coroutine>()).Add(c);
            s_All.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            if (c.m_Done) return;
            c.m_Done = true;
            c.m_Stack.Clear();
            c.m_Owner.m_Routines?.Remove(c);
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            if (mb.m_Routines == null) return;
            foreach (var c in mb.m_Routines.ToArray()) Stop(c);
        }

        // Advances until the coroutine yields something to wait for, or ends.
        static void Step(Coroutine c)
        {
            c.m_EndOfFrame = false;
            c.m_Wait = null;
            while (!c.m_Done)
            {
                var top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Stop(c); return; }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { Stop(c); return; }
                    continue;
                }
                object y = top.Current;
                c.m_Frame = Time.frameCount;
                if (y == null) return;
                switch (y)
                {
                    case CustomYieldInstruction _: c.m_Wait = y; return;
                    case IEnumerator n: c.m_Stack.Push(n); continue;   // nested: runs inside this coroutine
                    case WaitForEndOfFrame _: c.m_EndOfFrame = true; return;
                    case WaitForSeconds w: c.m_Wait = w; c.m_ResumeAt = Time.s_Time + w.m_Seconds; return;
                    case Coroutine _: case AsyncOperation _: c.m_Wait = y; return;
                    default: return;   // null, a boxed number, anything else: one frame
                }
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.m_Wait)
            {
                case Coroutine o: return o.m_Done;
                case CustomYieldInstruction ci:
                    (ci as WWW)?.WaitForResponse();
                    try { return !ci.keepWaiting; }
                    catch (Exception ex) { Debug.LogException(ex); Stop(c); return false; }
                case WaitForSeconds _: return Time.frameCount > c.m_Frame && Time.s_Time >= c.m_ResumeAt - 1e-6;
                case AsyncOperation a: return a.isDone;
                default: return Time.frameCount > c.m_Frame;
            }
        }

        // Phase 4 (endOfFrame false) or phase 6 (true) of a frame. Coroutines started during the pass wait for the next one.
        internal static void Tick(bool endOfFrame)
        {
            int n = s_All.Count;
            for (int i = 0; i < n; i++)
            {
                var c = s_All[i];
                if (c.m_Done || c.m_EndOfFrame != endOfFrame || (!endOfFrame && !Ready(c))) continue;
                if (!c.m_Done) Step(c);
            }
            s_All.RemoveAll(c => c.m_Done);
        }
    }
}
