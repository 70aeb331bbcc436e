// The game's own class, missing from the first commit, written from its callers: a row of the status error master
// (DataParser_ErrorStatusMaster); StatusErrorEntityBase reads each flag (0: the unit may, else it may not).
using System;
using System.Collections.Generic;
using WeldaNex;

/// <summary>
/// Each field holds one integer column of ERROR_STATUS_MST, named after that column.
/// </summary>
public sealed class ParsedInfo_ErrorStatusMaster : SAParsedDataBase
{
	public int _id;
	public int _enable_attack;
	public int _enable_crossfire;
	public int _suffer_damage;
	public int _suffer_guardian;
	public int _suffer_crossfire;
	public int _move;
	public int _move_forced;
	public int _move_exchange;
	public int _cure_damage;
	public int _cure_move;

	/// <summary>
	/// Every column must be present and must hold integer text. A missing key throws
	/// KeyNotFoundException, and text that is not a number throws FormatException.
	/// </summary>
	public override void Convert(Dictionary<string, string> dbDic)
	{
		this._id = Int32.Parse(dbDic["ID"]);
		this._enable_attack = Int32.Parse(dbDic["ENABLE_ATTACK"]);
		this._enable_crossfire = Int32.Parse(dbDic["ENABLE_CROSSFIRE"]);
		this._suffer_damage = Int32.Parse(dbDic["SUFFER_DAMAGE"]);
		this._suffer_guardian = Int32.Parse(dbDic["SUFFER_GUARDIAN"]);
		this._suffer_crossfire = Int32.Parse(dbDic["SUFFER_CROSSFIRE"]);
		this._move = Int32.Parse(dbDic["MOVE"]);
		this._move_forced = Int32.Parse(dbDic["MOVE_FORCED"]);
		this._move_exchange = Int32.Parse(dbDic["MOVE_EXCHANGE"]);
		this._cure_damage = Int32.Parse(dbDic["CURE_DAMAGE"]);
		this._cure_move = Int32.Parse(dbDic["CURE_MOVE"]);
	}

	public override Dictionary<string, string> Revert()
	{
		// Writes each field back under the same column name Convert read it from, so Update and
		// Insert store the row in the shape it was read.
		return new Dictionary<string, string>() {
			{"ID", _id.ToString()},
			{"ENABLE_ATTACK", _enable_attack.ToString()},
			{"ENABLE_CROSSFIRE", _enable_crossfire.ToString()},
			{"SUFFER_DAMAGE", _suffer_damage.ToString()},
			{"SUFFER_GUARDIAN", _suffer_guardian.ToString()},
			{"SUFFER_CROSSFIRE", _suffer_crossfire.ToString()},
			{"MOVE", _move.ToString()},
			{"MOVE_FORCED", _move_forced.ToString()},
			{"MOVE_EXCHANGE", _move_exchange.ToString()},
			{"CURE_DAMAGE", _cure_damage.ToString()},
			{"CURE_MOVE", _cure_move.ToString()},
		};
	}

	public override void Update(string targetColumn)
	{
		// Hands the whole row to the parser's UpdateColumn; only targetColumn is named as the
		// column to update.
		SADBParserBase<DataParser_ErrorStatusMaster, ParsedInfo_ErrorStatusMaster>.Instance.UpdateColumn(targetColumn, Revert());
	}

	public override void Insert(bool replace)
	{
		// Finds the connection by the parser's DBName ("applidata") and inserts into its table.
		// Replace is passed straight through to the insert.
		SAConnector conn = SADBManager.Instance.GetDBInfo(DataParser_ErrorStatusMaster.Instance.DBName).DB;
		conn.Insert(DataParser_ErrorStatusMaster.Instance.TableName, Revert(), replace);
	}
}
