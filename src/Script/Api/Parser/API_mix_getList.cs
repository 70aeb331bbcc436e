/*
 * Mix recipe list: each mixInfo pairs a list of required materialInfo with its possible resultInfo
 * outcomes, and every list starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_mix_getList : ApiParserBase
{
    public API_mix_getList()
	{
    }
    
    public class result
	{
		public List<mixInfo>	mix_list = new List<mixInfo>();
	}
	
	public class mixInfo
	{
		public int						MIX_CODE;
		public int						COST;
		public int						CREATE_TIME;
		public List<materialInfo>		MATERIAL_INFO = new List<materialInfo>();
		public List<resultInfo>			RESULT_INFO = new List<resultInfo>();
		/// <summary>
		/// This is a bool, unlike the int flag fields used in sibling responses.
		/// </summary>
		public bool						IS_MIX;
	}

	public class materialInfo
	{
		public int		ITEM_CODE;
		public int		AMOUNT;
		public int		COUNT;
	}

	public class resultInfo
	{
		public int		ITEM_CODE;
		public int		HIT_RATE;
		public int		AMOUNT;
	}
}
