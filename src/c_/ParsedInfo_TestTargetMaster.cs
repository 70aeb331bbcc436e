/*
 * Maps one target row between a dictionary of column names to string values and typed public
 * fields, in both directions. Update and Insert send a fresh Revert snapshot of all ten columns to
 * the parser singleton or to its database connector.
 */
using System;
using System.Collections.Generic;
using WeldaNex;
public sealed class ParsedInfo_TestTargetMaster : SAParsedDataBase
{
    public int _id;

    public string _detail;

    public int _test_code;

    public int _target_div;

    public int _target_count;

    public int _target_area_div;

    public int _sort_div;

    public int _unit_type_group_code;

    public int _extention_value;

    public int _del_flag;

    //////////////////////////////////////////////////
    /// <summary>
    /// コンバート.
    /// </summary>
    /// <param name="dbDic"></param>
    public override void Convert(Dictionary<string, string> dbDic)
    {
        // Throws on any missing key or non-integer value. Fields assigned before the failing line
        // stay overwritten, so a failed Convert leaves a mix of old and new values.
        this._id = Int32.Parse(dbDic["ID"]);
        this._detail = dbDic["DETAIL"];
        this._test_code = Int32.Parse(dbDic["TEST_CODE"]);
        this._target_div = Int32.Parse(dbDic["TARGET_DIV"]);
        this._target_count = Int32.Parse(dbDic["TARGET_COUNT"]);
        this._target_area_div = Int32.Parse(dbDic["TARGET_AREA_DIV"]);
        this._sort_div = Int32.Parse(dbDic["SORT_DIV"]);
        this._unit_type_group_code = Int32.Parse(dbDic["UNIT_TYPE_GROUP_CODE"]);
        this._extention_value = Int32.Parse(dbDic["EXTENTION_VALUE"]);
        this._del_flag = Int32.Parse(dbDic["DEL_FLAG"]);
    }
    public override Dictionary<string, string> Revert()
    {
        // Keys match the ones Convert reads, so the values round-trip. DETAIL is stored as the raw
        // string, with no conversion.
        return new Dictionary<string, string>() {
                {"ID", _id.ToString()},
                {"DETAIL", _detail},
                {"TEST_CODE", _test_code.ToString()},
                {"TARGET_DIV", _target_div.ToString()},
                {"TARGET_COUNT", _target_count.ToString()},
                {"TARGET_AREA_DIV", _target_area_div.ToString()},
                {"SORT_DIV", _sort_div.ToString()},
                {"UNIT_TYPE_GROUP_CODE", _unit_type_group_code.ToString()},
                {"EXTENTION_VALUE", _extention_value.ToString()},
                {"DEL_FLAG", _del_flag.ToString()},
        };
    }
    public override void Update(string targetColumn)
    {
        // Sends the full row, not only the named column.
        DataParser_TestTargetMaster.Instance.UpdateColumn(targetColumn, Revert());
    }
    public override void Insert(bool replace)
    {
        // Resolves the connector by the parser's DBName, then inserts into its TableName,
        // forwarding replace as given.
        SAConnector conn = SADBManager.Instance.GetDBInfo(DataParser_TestTargetMaster.Instance.DBName).DB;
        conn.Insert(DataParser_TestTargetMaster.Instance.TableName, Revert(), replace);
    }
}
