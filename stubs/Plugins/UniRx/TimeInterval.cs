// Replaces UniRx for this game: a value with the time since the value before it (TimeInterval operator).
using System;

namespace UniRx
{
    public struct TimeInterval<T>
    {
        public TimeInterval(T value, TimeSpan interval)
        {
            Value = value;
            Interval = interval;
        }

        public T Value { get; private set; }
        public TimeSpan Interval { get; private set; }

        public override string ToString() { return Value + "@" + Interval; }
    }
}
