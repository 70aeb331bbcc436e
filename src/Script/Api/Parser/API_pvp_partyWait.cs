/*
 * Party wait poll: status codes, a polling value and a dInfo list that starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public partial class API_pvp_partyWait : ApiParserBase
{
    public API_pvp_partyWait()
	{
    }
    
    public class result
	{
		public int				bStatus;
		public int				errorCd;
		public List<dInfo>		dInfo = new List<dInfo>();
		public int				polling;
	}

	/// <summary>
	/// This has the same fields as API_pvp_formationWait.dInfo but is a distinct type, so a list of
	/// one cannot be assigned to the other.
	/// </summary>
	public class dInfo
	{
		public int		dID;
		public int		dOrder;
		public int		cID;
		public string	cName;
		public string	cIcon;
		public int		setNum;
		public int		mainFlg;
	}
}
