// Replaces LitJson for this game: the error JsonMapper raises on text that is not JSON or does not fit the type.
using System;

namespace LitJson
{
	public class JsonException : Exception
	{
		public JsonException(string message) : base(message) { }
		public JsonException(string message, Exception inner) : base(message, inner) { }
	}
}
