/*
 * Mix result: the produced itemCode, which is explicitly zero by default, plus success and error
 * codes.
 */
using UnityEngine;
using LitJson;

public class API_mix_execute : ApiParserBase
{
    public API_mix_execute()
	{
    }

    public class result
	{
		public int			itemCode = 0;
		public int			successFlg;
		public int			errorCode;
	}
}
