// Replaces UniRx for this game: UniRx's Subscribe overloads that the files without `using System;` call (no onError form:
// their `delegate { … }` second arguments are completions). Where System.Reactive's (class System.ObservableExtensions)
// are in scope too, those are taken: each overload here ends in an optional parameter that no caller passes, which
// makes it the worse match instead of an ambiguous one.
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

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted, Unused unused = null)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onCompleted);
        }
    }
}
