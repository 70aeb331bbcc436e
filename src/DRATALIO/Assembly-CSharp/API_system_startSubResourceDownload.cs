/*
 * Holds an int error code and one tipsInfo, which names a navigator with an image path and lists
 * tipsData entries. Each entry has talk text, a tips code, yes/no button and answer texts, and an
 * elapsed-time int. tipsInfo stays null until assigned.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_system_startSubResourceDownload : ApiParserBase
{
	public class result
	{
		public int errorCode;
		public tipsInfo tipsInfo;
	}

	public class tipsInfo
	{
		public string NAVI_NAME;
		public string NAVI_FILE_PATH;
		public List<tipsData> TALK_DATA_LIST = new List<tipsData>();
	}

	public class tipsData
	{
		public string TALK_TEXT;
		public int TIPS_CODE;
		public string YES_BUTTON_TEXT;
		public string NO_BUTTON_TEXT;
		public string YES_ANSWER_TEXT;
		public string NO_ANSWER_TEXT;
		public int WAITING_TIME_ELAPSED;
	}
}
