/*
 * Response shape for saving an edit: an error code and a stage code.
 */
using UnityEngine;
using LitJson;

public class API_maker_setEditInfo : ApiParserBase
{
    public API_maker_setEditInfo()
	{
    }
    
    public class result
	{
		public int		errorCode;
		public int		STAGE_CODE;
	}
}
