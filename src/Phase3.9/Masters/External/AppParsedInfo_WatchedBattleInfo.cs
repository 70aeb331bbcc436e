// The game's own class, missing from the first commit, written from its callers: a battle the user has watched, a row
// of AppDataParser_WatchedBattleTbl.
using System.Collections.Generic;
using WeldaNex;

public sealed class AppParsedInfo_WatchedBattleInfo : SAParsedDataBase
{
	public int _watchedBattleID;

	public override void Convert(Dictionary<string, string> dbDic)
	{
		_watchedBattleID = int.Parse(dbDic["BATTLE_ID"]);
	}

	public override Dictionary<string, string> Revert()
	{
		return new Dictionary<string, string>() {
			{"BATTLE_ID", _watchedBattleID.ToString()},
		};
	}

	public override void Update(string targetColumn)
	{
		AppDataParser_WatchedBattleTbl.Instance.UpdateColumn(targetColumn, Revert());
	}

	public override void Insert(bool replace)
	{
		SADBManager.Instance.GetDBInfo(AppDataParser_WatchedBattleTbl.Instance.DBName).DB.Insert(AppDataParser_WatchedBattleTbl.Instance.TableName, Revert(), replace);
	}

	public void Insert()
	{
		Insert(false);
	}
}
