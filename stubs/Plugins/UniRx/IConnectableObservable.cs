// Replaces UniRx for this game: an observable whose source runs from Connect() on (Publish, Multicast), handing on to System.Reactive's.
using System;

namespace UniRx
{
    public interface IConnectableObservable<T> : System.Reactive.Subjects.IConnectableObservable<T>
    {
    }

    class ConnectableObservable<T> : IConnectableObservable<T>
    {
        readonly System.Reactive.Subjects.IConnectableObservable<T> inner;

        public ConnectableObservable(System.Reactive.Subjects.IConnectableObservable<T> inner) { this.inner = inner; }

        public IDisposable Connect() { return inner.Connect(); }

        public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
    }
}
