/*
 * Holds an otherText string, a flat list of ticketInfo entries with name, owned count and path,
 * and a list of tabInfo where each tab carries its own otherText and item list. result.otherText
 * and tabInfo.otherText are independent fields, and every list starts empty.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_user_getTicketList : ApiParserBase
{
	public class result
	{
		public string otherText;
		public List<ticketInfo> ticketInfoList = new List<ticketInfo>();
		public List<tabInfo> tabList = new List<tabInfo>();
	}

	public class ticketInfo
	{
		public string itemName;
		public int ownerCount;
		public string filePath;
	}

	public class tabInfo
	{
		public int tabDiv;
		public string tabName;
		public string otherText;
		public List<API_common.itemInfo> itemList = new List<API_common.itemInfo>();
	}
}
