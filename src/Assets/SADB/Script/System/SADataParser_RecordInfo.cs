/*
 * Stores key/value records in RECORD_TBL of the userdata database. The reader takes its query
 * helpers from SADBParserBase, and SAParsedInfo_RecordInfo converts rows and writes itself back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WeldaNex
{
	public sealed class SADataParser_RecordInfo : SADBParserBase<SADataParser_RecordInfo, SAParsedInfo_RecordInfo>
	{
		public override string DBName {
			get { return "userdata"; }
		}

		public override string TableName {
			get { return "RECORD_TBL"; }
		}

		public override string[] Columns {
			get { return new[] { "RECORD_KEY", "RECORD_VALUE" }; }
		}
	}

	public sealed class SAParsedInfo_RecordInfo : SAParsedDataBase
	{
		public string _key;
		public string _value;

		public override void Convert(Dictionary<string, string> dbDic)
		{
			_key = dbDic["RECORD_KEY"];
			_value = dbDic["RECORD_VALUE"];
		}

		public override Dictionary<string, string> Revert()
		{
			return new Dictionary<string, string>() {
				{"RECORD_KEY", _key},
				{"RECORD_VALUE", _value}
			};
		}

		/// <summary>
		/// targetColumn picks the WHERE column; both columns are rewritten from this record.
		/// </summary>
		public override void Update(string targetColumn)
		{
			SADataParser_RecordInfo.Instance.UpdateColumn(targetColumn, Revert());
		}

		/// <summary>
		/// With replace true this issues REPLACE INTO, otherwise a plain INSERT.
		/// </summary>
		public override void Insert(bool replace)
		{
			SADBManager.Instance.GetDBInfo(SADataParser_RecordInfo.Instance.DBName).DB.Insert(SADataParser_RecordInfo.Instance.TableName, Revert(), replace);
		}
	}
}
