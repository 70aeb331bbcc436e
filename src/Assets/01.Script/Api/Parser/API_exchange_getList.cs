/*
 * Result listing exchange entries, each pairing an item (code, name, image, amount) with its COST,
 * POINT_DIV and LIMIT; the list starts empty.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;
public class API_exchange_getList : ApiParserBase {
	public class result
	{
		public List<exchangeInfo> exchangeList = new List<exchangeInfo>();
	}
	
	public class exchangeInfo
	{
		public int	EXCHANGE_CODE;
		public int	ITEM_CODE;
		public string ITEM_NAME;
		public string FILE_PATH;
		public int	AMOUNT;
		public int	POINT_DIV;
		public int	COST;
		public int	LIMIT;
	}
}
