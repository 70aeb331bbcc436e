// Replaces UniRx for this game: Subject, handing on to System.Reactive's.
using System;

namespace UniRx
{
    public sealed class Subject<T> : ISubject<T>, IDisposable
    {
        readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();

        public bool HasObservers { get { return inner.HasObservers; } }

        public void OnNext(T value) { inner.OnNext(value); }
        public void OnError(Exception error) { inner.OnError(error); }
        public void OnCompleted() { inner.OnCompleted(); }
        public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
        public void Dispose() { inner.Dispose(); }
    }
}
