/*
 * Holds one party row as typed fields and converts it to and from the string dictionary used by
 * the database layer. Convert parses each column by its key, and Revert rebuilds a dictionary with
 * the same keys as SADataParser_PartyInfo.Columns. Update and Insert both send Revert's output
 * through that parser's singleton.
 */
using System;
using WeldaNex;
using System.Collections.Generic;

namespace WeldaNex
{
	public sealed class SAParsedInfo_PartyInfo :SAParsedDataBase
	{

		public int _id;

		public string _name;

		public int _guardianid;

		public int _chracter_1;

		public int _chracter_2;

		public int _chracter_3;

		public int _chracter_4;

		public int _chracter_5;



		public override void Convert(Dictionary<string, string> dbDic)
		{
			// A missing key throws KeyNotFoundException and a non-numeric value throws from
			// Int32.Parse, leaving the fields before the failing one already assigned.
			this._id = Int32.Parse(dbDic["ID"]);
			this._name = dbDic["NAME"];
			this._guardianid = Int32.Parse(dbDic["GUARDIANID"]);
			this._chracter_1 = Int32.Parse(dbDic["CHRACTER_1"]);
			this._chracter_2 = Int32.Parse(dbDic["CHRACTER_2"]);
			this._chracter_3 = Int32.Parse(dbDic["CHRACTER_3"]);
			this._chracter_4 = Int32.Parse(dbDic["CHRACTER_4"]);
			this._chracter_5 = Int32.Parse(dbDic["CHRACTER_5"]);
		}
		public override Dictionary<string, string> Revert()
		{
			return new Dictionary<string, string>() {
				{"ID", _id.ToString()},
				{"NAME", _name},
				{"GUARDIANID", _guardianid.ToString()},
				{"CHRACTER_1", _chracter_1.ToString() },
				{"CHRACTER_2", _chracter_2.ToString() },
				{"CHRACTER_3", _chracter_3.ToString() },
				{"CHRACTER_4", _chracter_4.ToString() },
				{"CHRACTER_5", _chracter_5.ToString() },
			};
		}

		public override void Update(string targetColumn)
		{
			// The whole row dictionary is sent, and targetColumn is only forwarded to
			// UpdateColumn.
			SADataParser_PartyInfo.Instance.UpdateColumn(targetColumn, Revert ());
		}

		public override void Insert (bool replace)
		{
			SAConnector conn = SADBManager.Instance.GetDBInfo(SADataParser_PartyInfo.Instance.DBName).DB;
			conn.Insert(SADataParser_PartyInfo.Instance.TableName, Revert(), replace);
		}
	}
}
