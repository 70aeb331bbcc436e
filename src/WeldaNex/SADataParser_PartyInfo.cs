/*
 * Defines the party table in the userdata database and offers static helpers that build the table
 * and fill it with rows. The name properties feed SADBManager lookups and connector calls.
 * CreateTabel must run before DataInsert or newData. newData builds each row as a dictionary,
 * parses it through SAParsedInfo_PartyInfo.Convert, and writes it back out via Revert.
 */
using System;
using System.Collections.Generic;
using WeldaNex;
namespace WeldaNex
{
	public sealed class SADataParser_PartyInfo : SADBParserBase<SADataParser_PartyInfo, SAParsedInfo_PartyInfo>
	{

		public override string DBName
		{
			get { return "userdata"; }

		}

		public override string TableName
		{
			get { return "PARTY_MST_TBL"; }
		}

		public override string[] Columns
		{
			get
			{
				// Returns a new array on each call, in the same order as the keys
				// SAParsedInfo_PartyInfo.Revert produces.
				return new string[]{
					"ID",
					"NAME",
					"GUARDIANID",
					"CHRACTER_1",
					"CHRACTER_2",
					"CHRACTER_3",
					"CHRACTER_4",
					"CHRACTER_5"};
			}
		}

		/// <summary>
		/// Drops the table before creating it, so every existing party row is lost on each call.
		/// </summary>
		public static void CreateTabel()
		{
			SAConnector conn = SADBManager.Instance.GetDBInfo(SADataParser_PartyInfo.Instance.DBName).DB;
			conn.DropTable(SADataParser_PartyInfo.Instance.TableName);
			conn.CreateTable(SADataParser_PartyInfo.Instance.TableName, SADataParser_PartyInfo.Instance.Columns);
		}

		public static void DataInsert(SAParsedInfo_PartyInfo info)
		{
			SAConnector conn = SADBManager.Instance.GetDBInfo(SADataParser_PartyInfo.Instance.DBName).DB;
			// Passes false as the replace flag, unlike SAParsedInfo_PartyInfo.Insert, which lets
			// the caller choose.
			conn.Insert(SADataParser_PartyInfo.Instance.TableName, info.Revert(), false);

		}


		public static void newData()
		{
			//とりあえず3件登録
			for (int j=1;j<4;j++)
			{
				SAParsedInfo_PartyInfo info = new SAParsedInfo_PartyInfo();
				Dictionary<string, string> dbDic = new Dictionary<string, string>() {
					{"ID", j.ToString()},
					{"NAME", "TEAM_"+j},
					{"GUARDIANID", "1" },
					{"CHRACTER_1","1" },
					{"CHRACTER_2","2" },
					{"CHRACTER_3","3" },
					{"CHRACTER_4","4" },
					{"CHRACTER_5","5" },
				};
				info.Convert(dbDic);
				DataInsert(info);

			}


		}
	}
}
