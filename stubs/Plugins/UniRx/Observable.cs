// Replaces UniRx for this game: Observable's factories and combiners; those that need no clock hand on to System.Reactive.
using System;
using System.Collections.Generic;
using System.Linq;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return Rx.Create(subscribe);
        }

        public static IObservable<T> Return<T>(T value) { return Rx.Return(value); }

        public static IObservable<Unit> ReturnUnit() { return Rx.Return(Unit.Default); }

        public static IObservable<T> Empty<T>() { return Rx.Empty<T>(); }

        public static IObservable<T> Throw<T>(Exception error) { return Rx.Throw<T>(error); }

        public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory) { return Rx.Defer(observableFactory); }

        // Called as Observable.If(condition, then, else) and as condition.If(then, else).
        public static IObservable<T> If<T>(this bool condition, IObservable<T> thenSource, IObservable<T> elseSource)
        {
            return condition ? thenSource : elseSource;
        }

        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) { return Rx.Merge(sources); }

        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources) { return Rx.Merge(sources); }

        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] seconds)
        {
            return Rx.Merge(new[] { first }.Concat(seconds));
        }

        public static IObservable<T> Concat<T>(params IObservable<T>[] sources) { return Rx.Concat(sources); }

        public static IObservable<T> Concat<T>(this IEnumerable<IObservable<T>> sources) { return Rx.Concat(sources); }

        public static IObservable<T> Concat<T>(this IObservable<IObservable<T>> sources) { return Rx.Concat(sources); }

        public static IObservable<T> Concat<T>(this IObservable<T> first, params IObservable<T>[] seconds)
        {
            return Rx.Concat(new[] { first }.Concat(seconds));
        }

        public static IObservable<T> Amb<T>(params IObservable<T>[] sources) { return Rx.Amb(sources); }

        public static IObservable<T> Amb<T>(this IEnumerable<IObservable<T>> sources) { return Rx.Amb(sources); }

        public static IObservable<T> Amb<T>(this IObservable<T> first, IObservable<T> second) { return Rx.Amb(first, second); }

        public static IObservable<IList<T>> Zip<T>(params IObservable<T>[] sources) { return Rx.Zip(sources); }

        public static IObservable<TR> Zip<T1, T2, TR>(this IObservable<T1> first, IObservable<T2> second, Func<T1, T2, TR> resultSelector)
        {
            return Rx.Zip(first, second, resultSelector);
        }

        public static IObservable<TR> CombineLatest<T1, T2, TR>(this IObservable<T1> first, IObservable<T2> second, Func<T1, T2, TR> resultSelector)
        {
            return Rx.CombineLatest(first, second, resultSelector);
        }
    }
}
