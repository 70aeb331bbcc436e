// Replaces UniRx for this game: BehaviorSubject (keeps the last value, gives it to each new subscriber), handing on to System.Reactive's.
using System;

namespace UniRx
{
    public sealed class BehaviorSubject<T> : ISubject<T>, IDisposable
    {
        readonly System.Reactive.Subjects.BehaviorSubject<T> inner;

        public BehaviorSubject(T defaultValue) { inner = new System.Reactive.Subjects.BehaviorSubject<T>(defaultValue); }

        public T Value { get { return inner.Value; } }
        public bool HasObservers { get { return inner.HasObservers; } }

        public void OnNext(T value) { inner.OnNext(value); }
        public void OnError(Exception error) { inner.OnError(error); }
        public void OnCompleted() { inner.OnCompleted(); }
        public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
        public void Dispose() { inner.Dispose(); }
    }
}
