// The game's own class, missing from the first commit, written from its callers: the data of the battle about to start
// (kind, battle ID, stage, deck, the server's battle info), which the pages build and keep under a key ("BATTLEINFO")
// on SAStackManager for the battle scene (MGManager.BattleData) to read back.
using System.Collections.Generic;
using WeldaNex;

public class Competition_Data
{
	/// <summary>The kind of battle; its number is the "battle_div" the battle APIs are called with.</summary>
	public enum BattleType
	{
		Quest = 1,
		PvP = 2,
		Watching = 3,
		StageMaker,
		Tutorial,
		Novice,
		Capture,
		StrategistMastery,
	}

	/// <summary>"battle_div" of a battle looked at from outside (UIPageWatching_Main sends 3 to watch).</summary>
	public enum BattlePattern
	{
		Watching = 3,
	}

	public BattleType BTType { get; private set; }
	public int BTID { get; private set; }
	public Dictionary<int, int> ChrDic { get; private set; }

	public API_battle_getBattleInfo.result BattleInfo { get; set; }
	public API_pvp_formationWait.result EnemyFormationInfo { get; set; }
	public SelectStageInfo StageInfo { get; set; }
	public int MapCode { get; set; }
	public int AreaID { get; set; }
	public bool IsArenaBattle { get; set; }
	public bool IsOwner { get; set; }
	public bool IsQuestRetry { get; set; }
	public bool IsFirstStage { get; set; }

	public Competition_Data()
	{
		ChrDic = new Dictionary<int, int>();
	}

	public void SetBattleType(BattleType type)
	{
		BTType = type;
	}

	public void SetBattleID(int battleID)
	{
		BTID = battleID;
	}

	/// <summary>Deck order -> position of each character that goes into the battle.</summary>
	public void SetCharacter(Dictionary<int, int> chrDic, int leaderIndex = -1)
	{
		ChrDic = new Dictionary<int, int>(chrDic);
	}

	public void Save(string key)
	{
		SAStackManager.set(key, this);
	}

	public static Competition_Data GetData(string key)
	{
		return SAStackManager.get(key) as Competition_Data;
	}
}
