// The game's own class, missing from the first commit, written from its callers: the table of the user's database
// that records which battles the user has watched (looked up by BATTLE_ID by the watching list and the rival battle
// notification), made like SADataParser_RecordInfo.
using WeldaNex;

public sealed class AppDataParser_WatchedBattleTbl : SADBParserBase<AppDataParser_WatchedBattleTbl, AppParsedInfo_WatchedBattleInfo>
{
	public override string DBName
	{
		get { return "userdata"; }
	}

	public override string TableName
	{
		get { return "WATCHED_BATTLE_TBL"; }
	}

	public override string[] Columns
	{
		get { return new[] { "BATTLE_ID" }; }
	}
}
