/*
 * Response shape holding only an error code, an int that defaults to zero.
 */
using UnityEngine;
using LitJson;

public class API_maker_setFavorite : ApiParserBase
{
    public API_maker_setFavorite()
	{
    }
    
    public class result
	{
		public int		errorCode;
	}
}
