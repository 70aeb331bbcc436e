// Replaces UniRx for this game: UniRx's Subscribe overloads, for the files that do not import System.
// Where System.Reactive's (class System.ObservableExtensions) are in scope too, those are taken: each overload here
// ends in an optional parameter that no caller passes, which makes it the worse match instead of an ambiguous one.
using System;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public sealed class Unused
        {
            Unused() { }
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Unused unused = null)
        {
            return System.ObservableExtensions.Subscribe(source);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Unused unused = null)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Unused unused = null)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onError);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted, Unused unused = null)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onCompleted);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted, Unused unused = null)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onError, onCompleted);
        }
    }
}
