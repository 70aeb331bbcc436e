// Stands in for UnityEngine.Coroutine: a running coroutine of a MonoBehaviour, resumed by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, EndOfFrame, Custom, Child, Poll }

        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal int resumeFrame;
        internal double resumeTime;
        internal object waitObject;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine() { }

        internal override bool KeepWaiting { get { return !done; } }

        internal void Stop()
        {
            if (done) return;
            done = true;
            wait = Wait.None;
            Coroutines.Remove(this);
        }

        // Runs the routine up to its next yield, and records what it then waits for.
        internal void Advance()
        {
            while (!done)
            {
                bool more;
                try
                {
                    more = root.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (done) return;
                if (!more)
                {
                    Finish();
                    return;
                }
                if (SetWait(root.Current)) return;
            }
        }

        void Finish()
        {
            Stop();
            foreach (var w in waiters.ToArray())
                if (!w.done && w.wait == Wait.Child && w.waitObject == this) w.Advance();
            waiters.Clear();
        }

        // True when the routine must wait; false when it goes on at once.
        bool SetWait(object y)
        {
            waitObject = y;
            if (y == null || y is ValueType || y is string)
            {
                wait = Wait.NextFrame;
                resumeFrame = Engine.frameCount + 1;
                return true;
            }
            var seconds = y as WaitForSeconds;
            if (seconds != null)
            {
                wait = Wait.Seconds;
                resumeFrame = Engine.frameCount + 1;
                resumeTime = Engine.time + seconds.seconds;
                return true;
            }
            if (y is WaitForEndOfFrame)
            {
                wait = Wait.EndOfFrame;
                resumeFrame = Engine.phase == Engine.Phase.EndOfFrame || Engine.phase == Engine.Phase.Destroy || Engine.frameCount == 0
                    ? Engine.frameCount + 1 : Engine.frameCount;
                return true;
            }
            // Resumes in the next frame's coroutine step in this stub; Unity resumes it right
            // after the next FixedUpdate.
            if (y is WaitForFixedUpdate)
            {
                wait = Wait.NextFrame;
                resumeFrame = Engine.frameCount + 1;
                return true;
            }
            var child = y as Coroutine;
            if (child != null)
            {
                if (child.done) return false;
                wait = Wait.Child;
                child.waiters.Add(this);
                return true;
            }
            var custom = y as CustomYieldInstruction;
            if (custom != null)
            {
                if (!custom.keepWaiting) return false;
                wait = Wait.Custom;
                return true;
            }
            var instruction = y as YieldInstruction;
            if (instruction != null)
            {
                if (!instruction.KeepWaiting) return false;
                wait = Wait.Poll;
                return true;
            }
            var nested = y as IEnumerator;
            if (nested != null)
            {
                var c = Coroutines.Start(owner, nested, null);
                if (c.done) return false;
                wait = Wait.Child;
                waitObject = c;
                c.waiters.Add(this);
                return true;
            }
            wait = Wait.NextFrame;
            resumeFrame = Engine.frameCount + 1;
            return true;
        }

        // Whether the routine goes on in the coroutine step of this frame.
        internal bool ReadyInFrame()
        {
            switch (wait)
            {
                case Wait.NextFrame: return Engine.frameCount >= resumeFrame;
                case Wait.Seconds: return Engine.frameCount >= resumeFrame && Engine.time >= resumeTime - 1e-9;
                case Wait.Custom: return !((CustomYieldInstruction)waitObject).keepWaiting;
                case Wait.Poll: return !((YieldInstruction)waitObject).KeepWaiting;
                default: return false;
            }
        }
    }

    // The running coroutines, in the order they were started.
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            owner.coroutines.Add(c);
            running.Add(c);
            c.Advance();
            return c;
        }

        internal static void Remove(Coroutine c)
        {
            running.Remove(c);
            if (c.owner != null) c.owner.coroutines.Remove(c);
        }

        internal static void ResumeFrame()
        {
            foreach (var c in running.ToArray())
                if (!c.done && c.ReadyInFrame()) c.Advance();
        }

        internal static void ResumeEndOfFrame()
        {
            foreach (var c in running.ToArray())
                if (!c.done && c.wait == Coroutine.Wait.EndOfFrame && Engine.frameCount >= c.resumeFrame) c.Advance();
        }

        internal static void Clear()
        {
            foreach (var c in running.ToArray()) c.Stop();
            running.Clear();
        }
    }
}
