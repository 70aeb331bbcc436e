/*
 * Battle report response: a success flag, a limit date string and an API_common errorInfo.
 */
using UnityEngine;
using LitJson;

public class API_pvp_reportBattle : ApiParserBase
{
    public API_pvp_reportBattle()
	{
    }
    
    public class result
	{
		public int		SuccessFlg;
		public string	LimitDate;

		public API_common.errorInfo ErrorInfo;
	}
}
