// The game's own framework (WeldaNex): the application-wide store of values handed between screens, by key or by type.
namespace WeldaNex
{
	/// <summary>
	/// アプリ全体で画面をまたいで値を受け渡す置き場（AppManagerが起動時に追加する）
	/// </summary>
	public class SAStackManager : SAManagerBase<SAStackManager>
	{
		/// <summary>
		/// Static, so one store serves the whole app. Nothing removes entries, so a value stays
		/// until its key is set again.
		/// </summary>
		static readonly SAStackHelper _stack = new SAStackHelper();

		/// <summary>キーで値を置く</summary>
		public static void set(string key, object value)
		{
			_stack.set(key, value);
		}

		/// <summary>型をキーに値を置く</summary>
		public static void set<T>(T value)
		{
			_stack.set<T>(value);
		}

		/// <summary>キーで値を取り出す（なければnull）</summary>
		public static object get(string key)
		{
			return _stack.get(key);
		}

		/// <summary>型をキーに値を取り出す</summary>
		public static T get<T>()
		{
			return _stack.get<T>();
		}
	}
}
