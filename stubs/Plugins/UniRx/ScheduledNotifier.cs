// Replaces UniRx for this game: ScheduledNotifier, an IProgress whose reports are observed as a stream (download progress).
using System;

namespace UniRx
{
    public class ScheduledNotifier<T> : IObservable<T>, IProgress<T>
    {
        readonly System.Reactive.Subjects.Subject<T> subject = new System.Reactive.Subjects.Subject<T>();

        /// <summary>
        /// Reports go straight to the subscribers on the calling thread, unlike UniRx's notifier,
        /// which can be given a scheduler to report on.
        /// </summary>
        public void Report(T value) { subject.OnNext(value); }

        public IDisposable Subscribe(IObserver<T> observer) { return subject.Subscribe(observer); }
    }
}
