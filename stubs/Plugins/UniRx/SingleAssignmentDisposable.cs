// Replaces UniRx for this game: a disposable set once, disposed at once if set after Dispose (used inside the replacement).
using System;

namespace UniRx
{
    /// <summary>
    /// Internal here, unlike UniRx, where it is public.
    /// </summary>
    sealed class SingleAssignmentDisposable : IDisposable
    {
        IDisposable current;
        bool assigned;

        public bool IsDisposed { get; private set; }

        public IDisposable Disposable
        {
            get { return current; }
            set
            {
                if (assigned) throw new InvalidOperationException("Disposable is already set");
                assigned = true;
                if (IsDisposed)
                {
                    if (value != null) value.Dispose();
                    return;
                }
                current = value;
            }
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            var old = current;
            current = null;
            if (old != null) old.Dispose();
        }
    }
}
