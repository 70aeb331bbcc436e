/*
 * Push notice list response; pushList starts empty, and each pushInfo holds text and an int
 * notice_time.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_notice_getPushInfo : ApiParserBase
{
    public API_notice_getPushInfo()
	{
    }
    
    public class result
	{
		public List<pushInfo>		pushList = new List<pushInfo>();
	}

	public class pushInfo
	{
		public int					id;
		public string				text;
		public int					notice_time;
	}
}
