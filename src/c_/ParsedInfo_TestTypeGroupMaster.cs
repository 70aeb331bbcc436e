/*
 * Converts a four-column type-group row between a string dictionary and typed fields. It writes
 * the row back through the matching parser singleton or its database connector.
 */
using System;
using System.Collections.Generic;
using WeldaNex;

public sealed class ParsedInfo_TestTypeGroupMaster : SAParsedDataBase
{
    public int _id;
    public string _detail;
    public int _unit_type_code;
    public int _del_flag;

    //////////////////////////////////////////////////
    /// <summary>
    /// コンバート.
    /// </summary>
    /// <param name="dbDic"></param>
    public override void Convert(Dictionary<string, string> dbDic)
    {
        // A missing key or non-numeric value throws partway through, leaving the earlier fields
        // already changed.
        this._id = Int32.Parse(dbDic["ID"]);
        this._detail = dbDic["DETAIL"];
        this._unit_type_code = Int32.Parse(dbDic["UNIT_TYPE_CODE"]);
        this._del_flag = Int32.Parse(dbDic["DEL_FLAG"]);
    }
    public override Dictionary<string, string> Revert()
    {
        // Uses the same keys as Convert, so Convert(Revert()) restores the fields.
        return new Dictionary<string, string>() {
                {"ID", _id.ToString()},
                {"DETAIL", _detail},
                {"UNIT_TYPE_CODE", _unit_type_code.ToString()},
                {"DEL_FLAG", _del_flag.ToString()},
        };
    }

    public override void Update(string targetColumn)
    {
        DataParser_TestTypeGroupMaster.Instance.UpdateColumn(targetColumn, Revert());
    }
    public override void Insert(bool replace)
    {
        // Inserts into the parser's table, forwarding replace unchanged.
        SAConnector conn = SADBManager.Instance.GetDBInfo(DataParser_TestTypeGroupMaster.Instance.DBName).DB;
        conn.Insert(DataParser_TestTypeGroupMaster.Instance.TableName, Revert(), replace);
    }
}
