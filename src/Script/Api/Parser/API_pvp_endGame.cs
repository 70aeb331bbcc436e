/*
 * PvP result screen data. result nests AwardInfo with before and after GradeInfo,
 * OfficialGameRankInfo with before and after RankInfo, and TournamentInfo, alongside talk lines
 * and battle user info from API_common. Each before and after pair holds two snapshots of the same
 * shape.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_pvp_endGame : ApiParserBase
{
    public API_pvp_endGame()
	{
    }
    public class result
	{
		public int					errorCd;
		public List<API_common.talkInfo>	talkList = new List<API_common.talkInfo>();
		public API_common.userInfo	battleUserInfo;
		public string				arenaName;
		public int					mascotId;
		public string				mascotName;
		public int					pvpDiv;
		/// <summary>
		/// awardInfo, rankInfo and tournamentInfo have no initializer, so each is null unless the
		/// response fills it.
		/// </summary>
		public AwardInfo			awardInfo;
		public OfficialGameRankInfo	rankInfo;
		public TournamentInfo		tournamentInfo;
		public int					winningStreakNum;
		public int					replayId;
		public int					isMaxFollow;
		public int					displayDisabledDiv;
	}
	
	public class OfficialGameRankInfo
	{
		public RankInfo		beforeRankInfo;
		public RankInfo		afterRankInfo;
		public string		otherText;
		public int			rankChangeState;
		public string		helpText;
	}
	
	public class TournamentInfo
	{
		public string		tournamntFilePath;
		public string		medalRankName;
		public string		medalRankUpdateTimeText;
		public string		otherText;
	}

	public class RankInfo
	{
		public string		rankFilePath;
		public string		nextRankName;
		/// <summary>
		/// minRankRate and maxRankRate give a range for each rank snapshot; nothing here checks
		/// that min is at most max.
		/// </summary>
		public int			minRankRate;
		public int			maxRankRate;
	}
	
	public class AwardInfo
	{
		public GradeInfo		beforeGradeInfo;
		public GradeInfo		afterGradeInfo;
		public int				beforeVm;
		public int				afterVm;
		public int				beforeRaing;
		public int				afterRating;
		public int				isWinOnTheCase;
		public int				isSuccession;
		public int				isRivalBattle;
		/// <summary>
		/// This stays null unless set, so check it before reading itemName or itemFilePath.
		/// </summary>
		public AwardItemInfo	awardItemInfo = null;
		public int				isMaxGrade;
	}
	
	public class GradeInfo
	{
		public string		gradeName;
		public int			minGradeVm;
		public int			maxGradeVm;
	}

	public class AwardItemInfo
	{
		public string		itemFilePath;
		public string		itemName;
		public int			itemAcquisitionNum;
	}
}
