// Replaces UniRx for this game: Disposable.Empty and Disposable.Create.
using System;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = new EmptyDisposable();

        public static IDisposable Create(Action disposeAction)
        {
            return new ActionDisposable(disposeAction);
        }

        class EmptyDisposable : IDisposable
        {
            public void Dispose() { }
        }

        class ActionDisposable : IDisposable
        {
            Action action;

            public ActionDisposable(Action action) { this.action = action; }

            public bool IsDisposed { get { return action == null; } }

            public void Dispose()
            {
                var a = action;
                action = null;
                if (a != null) a();
            }
        }
    }
}
