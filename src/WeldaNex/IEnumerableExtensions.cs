// The game's own framework (WeldaNex): extension methods on sequences - ForEach (also with a completion action), Concat of a sequence of sequences, Do, Indexed, WrapedZip, Buffer.
using System;
using System.Collections.Generic;

namespace WeldaNex
{
	/// <summary>
	/// IEnumerableの拡張メソッド
	/// </summary>
	public static class IEnumerableExtensions
	{
		/// <summary>
		/// 添字付きの要素
		/// </summary>
		public class IndexedItem<T>
		{
			public IndexedItem(int index, T value)
			{
				Index = index;
				Value = value;
			}

			/// <summary>
			/// The setters are private, so an item keeps its index and value once built.
			/// </summary>
			public int Index { get; private set; }
			public T Value { get; private set; }
		}

		/// <summary>
		/// 二つの列の同じ位置の要素の組
		/// </summary>
		public class WrapedZipItem<TFirst, TSecond>
		{
			public WrapedZipItem(TFirst first, TSecond second)
			{
				First = first;
				Second = second;
			}

			public TFirst First { get; private set; }
			public TSecond Second { get; private set; }
		}

		/// <summary>各要素にactionを実行する</summary>
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			// Runs at once, unlike the lazy Do below.
			foreach (var item in source)
			{
				action(item);
			}
		}

		/// <summary>各要素にactionを実行し、終わったらonCompletedを実行する</summary>
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action, Action onCompleted)
		{
			source.ForEach(action);
			// onCompleted runs only after every element; if action throws, it does not run.
			onCompleted();
		}

		/// <summary>列を最後まで評価する（途中のSelectなどの処理を実行させる）</summary>
		public static void ForEach<T>(this IEnumerable<T> source)
		{
			// The empty loop pulls every element, so deferred work in the chain (such as Do's
			// action) actually runs.
			foreach (var item in source)
			{
			}
		}

		/// <summary>列の列を一つの列につなげる</summary>
		public static IEnumerable<T> Concat<T>(this IEnumerable<IEnumerable<T>> sources)
		{
			// Lazy: each inner sequence is enumerated only when the outer enumeration reaches it.
			foreach (var source in sources)
			{
				foreach (var item in source)
				{
					yield return item;
				}
			}
		}

		/// <summary>要素が取り出されるたびにactionを実行する（列はそのまま流す）</summary>
		public static IEnumerable<T> Do<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (var item in source)
			{
				// The action runs only as a consumer pulls each item, and runs again on every new
				// enumeration.
				action(item);
				yield return item;
			}
		}

		/// <summary>各要素に添字を付ける</summary>
		public static IEnumerable<IndexedItem<T>> Indexed<T>(this IEnumerable<T> source)
		{
			// The counter lives in the iterator, so it starts at 0 on each enumeration.
			int index = 0;
			foreach (var item in source)
			{
				yield return new IndexedItem<T>(index++, item);
			}
		}

		/// <summary>二つの列を短い方に合わせて組にする</summary>
		public static IEnumerable<WrapedZipItem<TFirst, TSecond>> WrapedZip<TFirst, TSecond>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second)
		{
			using (var e1 = first.GetEnumerator())
			using (var e2 = second.GetEnumerator())
			{
				// Because of &&, e2 is not advanced once e1 ends. Three items paired with two give
				// two pairs, and both enumerators are disposed when iteration stops.
				while (e1.MoveNext() && e2.MoveNext())
				{
					yield return new WrapedZipItem<TFirst, TSecond>(e1.Current, e2.Current);
				}
			}
		}

		/// <summary>count個ずつに区切る（最後は余りのみ）</summary>
		public static IEnumerable<IEnumerable<T>> Buffer<T>(this IEnumerable<T> source, int count)
		{
			var buffer = new List<T>(count);
			foreach (var item in source)
			{
				buffer.Add(item);
				if (buffer.Count >= count)
				{
					yield return buffer;
					// A new list is made instead of clearing the old one, because the yielded list
					// has been handed out and must keep its items.
					buffer = new List<T>(count);
				}
			}
			// Five items with count 2 give [a,b], [c,d] and then [e]. An empty source yields
			// nothing.
			if (buffer.Count > 0)
			{
				yield return buffer;
			}
		}
	}
}
