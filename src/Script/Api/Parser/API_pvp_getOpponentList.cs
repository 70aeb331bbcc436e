/*
 * Opponent list response: status codes, mCd and mName, a list of opponentUserInfo and an optional
 * tipsInfo. The tipsInfo holds a TALK_DATA_LIST of tipsData entries, each with talk text and yes
 * and no button texts and answers.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_pvp_getOpponentList : ApiParserBase
{
    public API_pvp_getOpponentList()
	{
    }
    
    public class result
	{
		public int					bStatus;
		public int					errorCd;
		public int					mCd;
		public string				mName;
		public List<opponentUserInfo> opponentUserInfo = new List<opponentUserInfo>();
		/// <summary>
		/// This is explicitly null, so check it before reading TALK_DATA_LIST.
		/// </summary>
		public tipsInfo				tipsInfo = null;
	}

	public class opponentUserInfo
	{
		public int					bID;
		public int					uid;
		public string				uName;
		public string				uIcon;
	}

	public class tipsInfo
	{
		public string					NAVI_NAME;
		public string					NAVI_FILE_PATH;
		public string					MATCHING_SUCCESS_TEXT;

		public List<tipsData>		TALK_DATA_LIST = new List<tipsData>();
	}

	public class tipsData
	{
		public string					TALK_TEXT;
		/// <summary>
		/// This is an int, unlike the string fields around it.
		/// </summary>
		public int					WAITING_TIME_ELAPSED;
		public string					YES_BUTTON_TEXT;
		public string					NO_BUTTON_TEXT;
		public string					YES_ANSWER_TEXT;
		public string					NO_ANSWER_TEXT;
	}
}
