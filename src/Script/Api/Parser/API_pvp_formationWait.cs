/*
 * Formation wait poll with status codes and dInfo lists for the own and opposing sides, both
 * starting empty.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public partial class API_pvp_formationWait : ApiParserBase
{
    public API_pvp_formationWait()
	{
    }
    
    public class result
	{
		public int				bStatus;
		public int				errorCd;
		public List<dInfo>		own_dInfo = new List<dInfo>();
		/// <summary>
		/// The field dInfo shares its name with the nested type; C# resolves the generic argument
		/// as the type.
		/// </summary>
		public List<dInfo>		dInfo = new List<dInfo>();
		public int				is_Enemy_Escape;
	}

	public class dInfo
	{
		public int	dID;
		public int	dOrder;
		public int	cID;
		public string cName;
		public string cIcon;
		public int	setNum;
		public int	mainFlg;
	}
}
