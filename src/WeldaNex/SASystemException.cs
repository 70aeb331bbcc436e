// The game's own framework (WeldaNex): the base of the framework's exceptions, carrying a numeric error code.
using System;

namespace WeldaNex
{
	/// <summary>
	/// WeldaNexの例外の基底。エラーコードを持つ
	/// </summary>
	public class SASystemException : Exception
	{
		/// <summary>
		/// システム共通のエラーコード（派生クラスは独自のERROR_CODEで置き換える）
		/// </summary>
		public enum ERROR_CODE
		{
			/// <summary>
			/// Base codes start at 10000. AssetLoadException uses 13001 onward.
			/// </summary>
			UNKNOWN = 10000,
			GET_VERSION_INFO = 10001,
		}

		/// <summary>エラーコード</summary>
		public int ErrorCode { get; private set; }

		/// <summary>
		/// A plain int lets derived enums fit. For 13006 the default message is "WeldaNex error
		/// 13006".
		/// </summary>
		public SASystemException(int errorCode)
			: base("WeldaNex error " + errorCode)
		{
			ErrorCode = errorCode;
		}

		public SASystemException(string message, int errorCode)
			: base(message)
		{
			ErrorCode = errorCode;
		}

		public SASystemException(string message, Exception inner, int errorCode)
			: base(message, inner)
		{
			ErrorCode = errorCode;
		}
	}
}
