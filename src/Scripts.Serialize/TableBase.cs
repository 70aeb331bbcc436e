// The game's own class, missing from the first commit, written from its callers: a dictionary that Unity can
// serialize, kept as a list of key-value pairs (SerializeLZSSArray fills GetTable(), then Apply() writes the pairs;
// after loading, GetTable() is rebuilt from the pairs).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WeldaNex.Serialize
{
	[Serializable]
	public class TableBase<TKey, TValue, TPair> where TPair : KeyAndValue<TKey, TValue>, new()
	{
		[SerializeField]
		private List<TPair> list = new List<TPair>();

		private Dictionary<TKey, TValue> table;

		public Dictionary<TKey, TValue> GetTable()
		{
			if (table == null)
			{
				table = new Dictionary<TKey, TValue>();
				foreach (TPair pair in list)
				{
					table[pair.Key] = pair.Value;
				}
			}
			return table;
		}

		public void Apply()
		{
			list.Clear();
			foreach (KeyValuePair<TKey, TValue> entry in GetTable())
			{
				list.Add(new TPair { Key = entry.Key, Value = entry.Value });
			}
		}
	}
}
