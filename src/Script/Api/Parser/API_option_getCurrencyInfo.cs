/*
 * Currency counts response with separate free and purchased integer totals.
 */
using UnityEngine;
using LitJson;

public class API_option_getCurrencyInfo : ApiParserBase
{
    public API_option_getCurrencyInfo()
	{
    }
    
    public class result
	{
		public int		freeCnt;
		public int		purchaseCnt;
	}
}
