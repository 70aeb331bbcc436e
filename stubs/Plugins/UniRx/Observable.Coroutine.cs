// Replaces UniRx for this game: coroutines as observables and observables as coroutines, run by MainThreadDispatcher on the engine's frame loop.
using System;
using System.Collections;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        // Runs the coroutine on the dispatcher; one Unit when it ends. Disposing stops it.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return Rx.Create<Unit>(observer =>
            {
                var cancel = new SingleAssignmentDisposable();
                MainThreadDispatcher.StartCoroutine(RunCoroutine(coroutine(), observer, cancel));
                return cancel;
            });
        }

        static IEnumerator RunCoroutine(IEnumerator routine, IObserver<Unit> observer, SingleAssignmentDisposable cancel)
        {
            while (true)
            {
                if (cancel.IsDisposed) yield break;
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception ex)
                {
                    if (!cancel.IsDisposed) observer.OnError(ex);
                    yield break;
                }
                if (!more) break;
                yield return routine.Current;
            }
            if (cancel.IsDisposed) yield break;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        // A coroutine step that waits (yield null each frame) until the source ends; an error is thrown on unless onError takes it.
        public static IEnumerator ToAwaitableEnumerator<T>(this IObservable<T> source, Action<T> onResult = null, Action<Exception> onError = null)
        {
            bool done = false;
            bool hasValue = false;
            T last = default(T);
            Exception error = null;
            using (source.Subscribe(x => { hasValue = true; last = x; }, ex => { error = ex; done = true; }, () => done = true))
            {
                while (!done) yield return null;
            }
            if (error != null)
            {
                if (onError == null) throw error;
                onError(error);
                yield break;
            }
            if (hasValue && onResult != null) onResult(last);
        }
    }
}
