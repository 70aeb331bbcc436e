/*
 * Response shape holding only an int error code, zero until assigned.
 */
using UnityEngine;
using LitJson;

public class API_maker_setGood : ApiParserBase
{
    public API_maker_setGood()
	{
    }
    
    public class result
	{
		public int		errorCode;
	}
}
