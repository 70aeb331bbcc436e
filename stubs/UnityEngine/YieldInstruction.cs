// Stands in for UnityEngine.YieldInstruction and the waits a coroutine can yield.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
        // Engine types that a coroutine waits on until done (AsyncOperation, WWW, ...) override this.
        internal virtual bool KeepWaiting { get { return false; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.realtimeSinceStartupDouble + time; }
        /// <summary>
        /// Setting waitTime does nothing here, because the end time is fixed in the constructor and
        /// the wait ends 1e-9 s early. Unity reads waitTime when the wait begins.
        /// </summary>
        public float waitTime { get; set; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartupDouble < until - 1e-9; } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
}
