// Replaces UniRx for this game: the operators that wait on time, handing on to System.Reactive with the engine clock's scheduler (no other thread).
using System;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        // 0 once dueTime of game time has passed.
        public static IObservable<long> Timer(TimeSpan dueTime) { return Rx.Timer(dueTime, MainThreadScheduler.Scaled); }

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) { return Rx.Delay(source, dueTime, MainThreadScheduler.Scaled); }

        public static IObservable<T> DelaySubscription<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.DelaySubscription(source, dueTime, MainThreadScheduler.Scaled);
        }

        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Timeout(source, dueTime, MainThreadScheduler.Scaled);
        }

        // The last value of each quiet spell of dueTime.
        // The first value, then nothing until dueTime has passed.
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Create<T>(observer =>
            {
                bool open = true;
                var gate = new CompositeDisposable();
                var subscription = source.Subscribe(x =>
                {
                    if (!open) return;
                    open = false;
                    observer.OnNext(x);
                    gate.Add(MainThreadDispatcher.AddTimer(MainThreadDispatcher.Now(false) + dueTime.TotalSeconds, false, () => open = true));
                }, observer.OnError, observer.OnCompleted);
                return new CompositeDisposable(subscription, gate);
            });
        }

        public static IObservable<TimeInterval<T>> TimeInterval<T>(this IObservable<T> source)
        {
            return Rx.Select(Rx.TimeInterval(source, MainThreadScheduler.Scaled), x => new TimeInterval<T>(x.Value, x.Interval));
        }

        // Subscribes again after any error, without end.
        public static IObservable<T> OnErrorRetry<T>(this IObservable<T> source) { return Rx.Retry(source); }

        // On an error of type TException: onError, then subscribe again after delay, retryCount tries in all; then the error goes on.
        public static IObservable<T> OnErrorRetry<T, TException>(this IObservable<T> source, Action<TException> onError, int retryCount, TimeSpan delay)
            where TException : Exception
        {
            return Rx.Defer(() =>
            {
                int count = 0;
                IObservable<T> self = null;
                self = Rx.Catch(source, (TException ex) =>
                {
                    onError(ex);
                    if (++count >= retryCount) return Rx.Throw<T>(ex);
                    return delay <= TimeSpan.Zero ? self : DelaySubscription(self, delay);
                });
                return self;
            });
        }

        public static IObservable<T> OnErrorRetry<T, TException>(this IObservable<T> source, Action<TException> onError, TimeSpan delay)
            where TException : Exception
        {
            return OnErrorRetry(source, onError, int.MaxValue, delay);
        }
    }
}
