/*
 * Result of the library list. Normal and limited entries come in separate lists, each with its own
 * OwnerInfo tally of owner, discover and total counts. Each LibInfo wraps a shared
 * API_common.charaInfo with a number and flags.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;

//図鑑リスト特殊API root.library.getList
public class API_library_getList : ApiParserBase {
	public class result
	{
		public OwnerInfo NormalOwnerInfo;
		public OwnerInfo LimitedOwnerInfo;
		public List<LibInfo> LibList = new List<LibInfo>();
		public List<LibInfo> LimitedLibList = new List<LibInfo>();
	}
	
	public class LibInfo
	{
		public API_common.charaInfo charaInfo;
		public int LIBRARY_NUMBER;
		public int LIMITED_FLG;
		public int GET_DIV;
	}
	
	public class OwnerInfo
	{
		public int owner;
		public int discover;
		public int total;
	}
}
