// The game's own class, missing from the first commit, written from its callers: one key and value of a TableBase,
// the form in which Unity serializes a dictionary (SerializeLZSS's pairs derive from it).
using System;

namespace WeldaNex.Serialize
{
	[Serializable]
	public class KeyAndValue<TKey, TValue>
	{
		public TKey Key;
		public TValue Value;
	}
}
