// The game's own framework (WeldaNex): a store of values handed between pages, by key or by type.
using System.Collections.Generic;

namespace WeldaNex
{
	/// <summary>
	/// ページ間で受け渡す値の置き場。キー（文字列）または型で出し入れする
	/// </summary>
	public class SAStackHelper
	{
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		/// <summary>
		/// The prefix keeps type keys apart from any string key that does not start with TYPE:.
		/// </summary>
		static string TypeKey<T>()
		{
			return "TYPE:" + typeof(T).FullName;
		}

		/// <summary>キーで値を置く</summary>
		public void set(string key, object value)
		{
			_values[key] = value;
		}

		/// <summary>キーで型付きの値を置く</summary>
		public void set<T>(string key, T value)
		{
			_values[key] = value;
		}

		/// <summary>型をキーに値を置く</summary>
		public void set<T>(T value)
		{
			// Keyed by the static T, so a value set as a base type is only found as that base.
			_values[TypeKey<T>()] = value;
		}

		/// <summary>キーで値を取り出す（なければnull）</summary>
		public object get(string key)
		{
			object value;
			return _values.TryGetValue(key, out value) ? value : null;
		}

		/// <summary>キーで型付きの値を取り出す（なければ既定値）</summary>
		public T get<T>(string key)
		{
			object value;
			// A wrong-typed or stored null value also gives default(T).
			return _values.TryGetValue(key, out value) && value is T ? (T)value : default(T);
		}

		/// <summary>型をキーに値を取り出す（なければ既定値）</summary>
		public T get<T>()
		{
			return get<T>(TypeKey<T>());
		}
	}
}
