// Replaces UniRx for this game: a bag of disposables disposed together.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        /// <summary>
        /// No lock guards this list, unlike UniRx's CompositeDisposable, which locks around each
        /// change, so adds, removes and disposal from several threads at once can race here.
        /// </summary>
        readonly List<IDisposable> items = new List<IDisposable>();

        public CompositeDisposable() { }

        public CompositeDisposable(params IDisposable[] disposables) { items.AddRange(disposables); }

        public CompositeDisposable(IEnumerable<IDisposable> disposables) { items.AddRange(disposables); }

        public bool IsDisposed { get; private set; }

        public int Count { get { return items.Count; } }

        public bool IsReadOnly { get { return false; } }

        // Added after Dispose: disposed at once.
        public void Add(IDisposable item)
        {
            if (item == null) throw new ArgumentNullException("item");
            if (IsDisposed) item.Dispose();
            else items.Add(item);
        }

        // Removes and disposes the item.
        public bool Remove(IDisposable item)
        {
            if (!items.Remove(item)) return false;
            item.Dispose();
            return true;
        }

        // Disposes every item and stays usable.
        public void Clear()
        {
            var copy = items.ToArray();
            items.Clear();
            foreach (var d in copy) d.Dispose();
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Clear();
        }

        public bool Contains(IDisposable item) { return items.Contains(item); }

        public void CopyTo(IDisposable[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }

        public IEnumerator<IDisposable> GetEnumerator() { return new List<IDisposable>(items).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
