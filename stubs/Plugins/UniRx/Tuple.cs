// Replaces UniRx for this game: UniRx.Tuple, a pair of values (the game names it UniRx.Tuple<T1, T2>).
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// Unlike UniRx's Tuple, this pair has equality only: it implements no IComparable or
    /// structural comparison interfaces.
    /// </summary>
    public struct Tuple<T1, T2> : IEquatable<Tuple<T1, T2>>
    {
        public Tuple(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; private set; }
        public T2 Item2 { get; private set; }

        public bool Equals(Tuple<T1, T2> other)
        {
            return EqualityComparer<T1>.Default.Equals(Item1, other.Item1) && EqualityComparer<T2>.Default.Equals(Item2, other.Item2);
        }

        public override bool Equals(object obj) { return obj is Tuple<T1, T2> && Equals((Tuple<T1, T2>)obj); }

        public override int GetHashCode()
        {
            return EqualityComparer<T1>.Default.GetHashCode(Item1) * 31 + EqualityComparer<T2>.Default.GetHashCode(Item2);
        }

        public override string ToString() { return "(" + Item1 + ", " + Item2 + ")"; }
    }
}
