// Replaces UniRx for this game: ReactiveProperty, a value that notifies its subscribers when it changes.
using System;
using System.Collections.Generic;

namespace UniRx
{
    [Serializable]
    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        T value;

        [NonSerialized]
        System.Reactive.Subjects.Subject<T> subject;

        [NonSerialized]
        bool disposed;

        public ReactiveProperty() { }

        public ReactiveProperty(T initialValue) { value = initialValue; }

        // Setting an equal value notifies no one.
        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                SetValueAndForceNotify(value);
            }
        }

        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            if (subject != null && !disposed) subject.OnNext(value);
        }

        // A new subscriber gets the current value at once.
        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (disposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            if (subject == null) subject = new System.Reactive.Subjects.Subject<T>();
            var subscription = subject.Subscribe(observer);
            observer.OnNext(value);
            return subscription;
        }

        // Completes the subscribers.
        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (subject != null) subject.OnCompleted();
        }

        public override string ToString() { return value == null ? "(null)" : value.ToString(); }
    }
}
