// Replaces UniRx for this game: the clock-free operators that the game chains, handing on to System.Reactive.
using System;
using System.Collections.Generic;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) { return Rx.Select(source, selector); }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.Where(source, predicate); }

        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector) { return Rx.SelectMany(source, selector); }

        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, IObservable<TR> other) { return Rx.SelectMany(source, other); }

        public static IObservable<TR> SelectMany<T, TC, TR>(this IObservable<T> source, Func<T, IObservable<TC>> collectionSelector, Func<T, TC, TR> resultSelector)
        {
            return Rx.SelectMany(source, collectionSelector, resultSelector);
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) { return Rx.Do(source, onNext); }

        public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError) { return Rx.Do(source, _ => { }, onError); }

        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted) { return Rx.Do(source, _ => { }, onCompleted); }

        // Runs the action as each observer subscribes, before the source is subscribed.
        public static IObservable<T> DoOnSubscribe<T>(this IObservable<T> source, Action onSubscribe)
        {
            return Rx.Defer(() =>
            {
                onSubscribe();
                return source;
            });
        }

        // Runs the action when a subscription is disposed before the source ended.
        public static IObservable<T> DoOnCancel<T>(this IObservable<T> source, Action onCancel)
        {
            return Rx.Create<T>(observer =>
            {
                bool ended = false;
                var subscription = source.Subscribe(
                    x => observer.OnNext(x),
                    ex => { ended = true; observer.OnError(ex); },
                    () => { ended = true; observer.OnCompleted(); });
                return Disposable.Create(() =>
                {
                    subscription.Dispose();
                    if (!ended) onCancel();
                });
            });
        }

        public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction) { return Rx.Finally(source, finallyAction); }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count) { return Rx.Take(source, count); }

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) { return Rx.Skip(source, count); }

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.TakeWhile(source, predicate); }

        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) { return Rx.TakeUntil(source, other); }

        // UniRx's First/Last are operators (Rx's *Async), not blocking calls.
        public static IObservable<T> First<T>(this IObservable<T> source) { return Rx.FirstAsync(source); }

        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.FirstAsync(source, predicate); }

        public static IObservable<T> FirstOrDefault<T>(this IObservable<T> source) { return Rx.FirstOrDefaultAsync(source); }

        public static IObservable<T> FirstOrDefault<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.FirstOrDefaultAsync(source, predicate); }

        public static IObservable<T> Last<T>(this IObservable<T> source) { return Rx.LastAsync(source); }

        public static IObservable<T> LastOrDefault<T>(this IObservable<T> source) { return Rx.LastOrDefaultAsync(source); }

        public static IObservable<T> DefaultIfEmpty<T>(this IObservable<T> source) { return Rx.DefaultIfEmpty(source); }

        public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler)
            where TException : Exception
        {
            return Rx.Catch(source, errorHandler);
        }

        public static IObservable<T> Repeat<T>(this IObservable<T> source) { return Rx.Repeat(source); }

        public static IObservable<T> Scan<T>(this IObservable<T> source, Func<T, T, T> accumulator) { return Rx.Scan(source, accumulator); }

        public static IObservable<T> AsObservable<T>(this IObservable<T> source) { return Rx.AsObservable(source); }

        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) { return Rx.Select(source, _ => Unit.Default); }

        public static IObservable<T[]> ToArray<T>(this IObservable<T> source) { return Rx.ToArray(source); }

        // Gives the items at once as it is subscribed, as UniRx does where no trampoline of its own runs (System.Reactive's
        // would queue them behind the subscription under way, e.g. inside an API answer's callback).
        public static IObservable<T> ToObservable<T>(this IEnumerable<T> source) { return Rx.ToObservable(source, System.Reactive.Concurrency.ImmediateScheduler.Instance); }



        // Runs the action on each value; gives one Unit when the source completes.
        public static IObservable<Unit> ForEachAsync<T>(this IObservable<T> source, Action<T> onNext)
        {
            return Rx.Create<Unit>(observer => source.Subscribe(
                x =>
                {
                    try { onNext(x); }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                },
                observer.OnError,
                () =>
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }));
        }

        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source) { return new ConnectableObservable<T>(Rx.Publish(source)); }

        public static IConnectableObservable<T> Multicast<T>(this IObservable<T> source, ISubject<T> subject) { return new ConnectableObservable<T>(Rx.Multicast(source, subject)); }

        public static IObservable<T> RefCount<T>(this IConnectableObservable<T> source) { return Rx.RefCount(source); }

        public static IObservable<T> Share<T>(this IObservable<T> source) { return Rx.RefCount(Rx.Publish(source)); }

        /// <summary>
        /// The source subscription is not kept and its errors are dropped, so disposing the
        /// property completes its subscribers but leaves the source subscribed; UniRx's
        /// ToReactiveProperty keeps that subscription and disposes it with the property.
        /// </summary>
        public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source)
        {
            var property = new ReactiveProperty<T>();
            source.Subscribe(x => property.Value = x, _ => { }, () => { });
            return property;
        }
    }
}
