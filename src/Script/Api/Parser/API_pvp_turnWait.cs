/*
 * Turn wait poll: error and status codes, remaining time, and give_up and polling values.
 */
using UnityEngine;
using LitJson;

public class API_pvp_turnWait : ApiParserBase
{
    public API_pvp_turnWait()
	{
    }
    
    public class result
	{
		public int						errorCd;
		public int						bStatus;
		public int						remainTime;
		public int						give_up;
		public int						polling;
	}
}
