// Replaces UniRx for this game: the operators that count engine frames (MainThreadDispatcher's Update). FrameCountType is taken but every count is of Update frames.
using System;
using System.Collections.Generic;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        // 0, 1, 2, … in each Update from the next frame on.
        public static IObservable<long> EveryUpdate()
        {
            return Rx.Create<long>(observer =>
            {
                long count = 0;
                var dispatcher = MainThreadDispatcher.Instance;
                int start = UnityEngine.Time.frameCount;
                return dispatcher.update.Subscribe(_ =>
                {
                    if (UnityEngine.Time.frameCount > start) observer.OnNext(count++);
                });
            });
        }

        // 0 after dueFrameCount frames.
        public static IObservable<long> TimerFrame(int dueFrameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Rx.Create<long>(observer => MainThreadDispatcher.AddFrameTimer(dueFrameCount, () =>
            {
                observer.OnNext(0L);
                observer.OnCompleted();
            }));
        }

        public static IObservable<Unit> NextFrame(FrameCountType frameCountType = FrameCountType.Update)
        {
            return Rx.Select(TimerFrame(1, frameCountType), _ => Unit.Default);
        }

        // 0, 1, 2, … every intervalFrameCount frames.
        static IObservable<long> IntervalFrame(int intervalFrameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Rx.Create<long>(observer =>
            {
                var timer = new SerialTimer();
                long count = 0;
                Action tick = null;
                tick = () =>
                {
                    observer.OnNext(count++);
                    timer.Set(MainThreadDispatcher.AddFrameTimer(Math.Max(1, intervalFrameCount), tick));
                };
                timer.Set(MainThreadDispatcher.AddFrameTimer(Math.Max(1, intervalFrameCount), tick));
                return timer;
            });
        }

        // Each notification (values and the end) frameCount frames later.
        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Rx.Create<T>(observer =>
            {
                var pending = new CompositeDisposable();
                var subscription = source.Subscribe(
                    x => pending.Add(MainThreadDispatcher.AddFrameTimer(frameCount, () => observer.OnNext(x))),
                    ex => pending.Add(MainThreadDispatcher.AddFrameTimer(frameCount, () => observer.OnError(ex))),
                    () => pending.Add(MainThreadDispatcher.AddFrameTimer(frameCount, observer.OnCompleted)));
                return new CompositeDisposable(subscription, pending);
            });
        }

        // Subscribes to the source frameCount frames later.
        // Every frameCount frames, the latest value if one came since the last sample.
        public static IObservable<T> SampleFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Rx.Create<T>(observer =>
            {
                bool has = false;
                T latest = default(T);
                var sampler = IntervalFrame(frameCount, frameCountType).Subscribe(_ =>
                {
                    if (!has) return;
                    has = false;
                    observer.OnNext(latest);
                });
                var subscription = source.Subscribe(x =>
                {
                    latest = x;
                    has = true;
                }, observer.OnError, observer.OnCompleted);
                return new CompositeDisposable(sampler, subscription);
            });
        }

        sealed class SerialTimer : IDisposable
        {
            IDisposable current;
            bool disposed;

            public void Set(IDisposable timer)
            {
                if (disposed) timer.Dispose();
                else current = timer;
            }

            public void Dispose()
            {
                disposed = true;
                if (current != null) current.Dispose();
            }
        }
    }
}
