/*
 * Builds integer and element sequences lazily: unbounded counters, random streams and repeats that
 * callers must cap, plus finite versions made with Take or by delegating to Enumerable. Overloads
 * without a Random share one default instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WeldaNex
{
    public static class EnumerableGenerator
    {
        static Random defaultRandom = SAUtility.GetThreadSafeRandom();

        /// <summary>
        /// Yields 0, 1, 2 and so on; past int.MaxValue the unchecked increment wraps to
        /// int.MinValue.
        /// </summary>
        public static IEnumerable<int> Infinite()
        {
            int count = 0;
            while (true)
                yield return count++;
        }

        public static IEnumerable<int> InfiniteRandom()
        {
            return InfiniteRandom(defaultRandom);
        }
        /// <summary>
        /// As this is an iterator, the null check runs on the first MoveNext, not when the method
        /// is called.
        /// </summary>
        public static IEnumerable<int> InfiniteRandom(Random random)
        {
            if (random == null)
                throw new ArgumentNullException("random");

            // Values range from 0 to int.MaxValue minus 1, since the upper bound of Next is
            // exclusive.
            while (true)
                yield return random.Next(0, int.MaxValue);
        }
        public static IEnumerable<int> InfiniteRandom(int max)
        {
            return InfiniteRandom(max, defaultRandom);
        }
        public static IEnumerable<int> InfiniteRandom(int max, Random random)
        {
            if (random == null)
                throw new ArgumentNullException("random");

            // Values lie in 0 to max minus 1; a negative max throws only once enumeration starts.
            while (true)
                yield return random.Next(max);
        }
        public static IEnumerable<int> InfiniteRandom(int min, int max)
        {
            return InfiniteRandom(min, max, defaultRandom);
        }
        public static IEnumerable<int> InfiniteRandom(int min, int max, Random random)
        {
            if (random == null)
                throw new ArgumentNullException("random");

            // min is inclusive and max exclusive, e.g. min 1 and max 7 give dice rolls 1 to 6.
            while (true)
                yield return random.Next(min, max);
        }

        /// <summary>
        /// Take bounds the infinite stream, and a count of zero or less yields nothing; e.g.
        /// Random(10, 3) resolves to the max-and-count overload and gives three values from 0 to 9.
        /// </summary>
        public static IEnumerable<int> Random(int count)
        {
            return InfiniteRandom().Take(count);
        }
        public static IEnumerable<int> Random(int count, Random random)
        {
            return InfiniteRandom(random).Take(count);
        }
        public static IEnumerable<int> Random(int max, int count)
        {
            return InfiniteRandom(max).Take(count);
        }
        public static IEnumerable<int> Random(int max, int count, Random random)
        {
            return InfiniteRandom(max, random).Take(count);
        }
        public static IEnumerable<int> Random(int min, int max, int count)
        {
            return InfiniteRandom(min, max).Take(count);
        }
        public static IEnumerable<int> Random(int min, int max, int count, Random random)
        {
            return InfiniteRandom(min, max, random).Take(count);
        }

        public static IEnumerable<int> Range(int start, int count)
        {
            return Enumerable.Range(start, count);
        }
        public static IEnumerable<int> Range(int count)
        {
            return Range(0, count);
        }

        public static IEnumerable<T> Repeat<T>(T element)
        {
            while (true)
                yield return element;
        }
        public static IEnumerable<T> Repeat<T>(T element, int count)
        {
            return Enumerable.Repeat(element, count);
        }

        public static IEnumerable<T> Return<T>(T element)
        {
            yield return element;
        }
        /// <summary>
        /// Returns the array itself, so later changes to it show in the sequence.
        /// </summary>
        public static IEnumerable<T> Return<T>(params T[] elements)
        {
            return elements;
        }

        public static IEnumerable<T> Empty<T>()
        {
            return Enumerable.Empty<T>();
        }

    }
}
