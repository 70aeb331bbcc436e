// Replaces UniRx for this game: its main-thread scheduler, a System.Reactive scheduler whose clock is the engine's (scaled or unscaled) time and whose work runs in MainThreadDispatcher's Update.
using System;
using System.Reactive.Concurrency;

namespace UniRx
{
    sealed class MainThreadScheduler : IScheduler, IServiceProvider, IStopwatchProvider
    {
        public static readonly MainThreadScheduler Scaled = new MainThreadScheduler(false);
        public static readonly MainThreadScheduler Unscaled = new MainThreadScheduler(true);

        static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);

        readonly bool ignoreTimeScale;

        MainThreadScheduler(bool ignoreTimeScale) { this.ignoreTimeScale = ignoreTimeScale; }

        double Seconds { get { return MainThreadDispatcher.Now(ignoreTimeScale); } }

        /// <summary>
        /// Unlike UniRx's main-thread scheduler, where Now is the wall clock, Now here is the
        /// engine clock (scaled or unscaled) counted from a fixed base, so an absolute due time is
        /// measured in game seconds.
        /// </summary>
        public DateTimeOffset Now { get { return Epoch + TimeSpan.FromSeconds(Seconds); } }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, TimeSpan.Zero, action);
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var work = new SingleAssignmentDisposable();
            var seconds = Math.Max(0.0, dueTime.TotalSeconds);
            var timer = MainThreadDispatcher.AddTimer(Seconds + seconds, ignoreTimeScale, () =>
            {
                if (!work.IsDisposed) work.Disposable = action(this, state);
            });
            return Disposable.Create(() =>
            {
                timer.Dispose();
                work.Dispose();
            });
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, dueTime - Now, action);
        }

        public IStopwatch StartStopwatch() { return new Stopwatch(this); }

        public object GetService(Type serviceType) { return serviceType == typeof(IStopwatchProvider) ? this : null; }

        sealed class Stopwatch : IStopwatch
        {
            readonly MainThreadScheduler scheduler;
            readonly double start;

            public Stopwatch(MainThreadScheduler scheduler)
            {
                this.scheduler = scheduler;
                start = scheduler.Seconds;
            }

            public TimeSpan Elapsed { get { return TimeSpan.FromSeconds(scheduler.Seconds - start); } }
        }
    }
}
