/*
 * Maps one skill row between a dictionary of column names to string values and typed public
 * fields. Convert fills the fields from a row, and Revert rebuilds a row from them. Update and
 * Insert both send Revert's output on, so the fields must hold their final values before either is
 * called.
 */
using System;
using System.Collections.Generic;
using WeldaNex;
public sealed class ParsedInfo_TestSkillMaster : SAParsedDataBase
{
    public int _id;

    public string _skill_name;

    public string _skill_detail;

    public int _skill_div;

    public int _charge_count;

    public int _timing_div;

    public int _target_code;

    public int _start_count;

    public int _del_flag;

    /// <summary>
    /// Sized to five here so that Convert and Revert can use indices 0 through 4 for the columns
    /// SKILL_EFFECT_0 to SKILL_EFFECT_4.
    /// </summary>
    public int[] _skill_effect=new int[5];

    //////////////////////////////////////////////////
    /// <summary>
    /// コンバート.
    /// </summary>
    /// <param name="dbDic"></param>
    public override void Convert(Dictionary<string, string> dbDic)
    {
        // Every key must be present and every numeric value must parse as an int, or the indexer
        // or Int32.Parse throws. Fields assigned before the throw keep their new values.
        this._id = Int32.Parse(dbDic["ID"]);
        this._skill_name = dbDic["SKILL_NAME"];
        this._skill_detail = dbDic["SKILL_DETAIL"];
        this._skill_div = Int32.Parse(dbDic["SKILL_DIV"]);
        this._charge_count = Int32.Parse(dbDic["CHARGE_COUNT"]);
        this._timing_div = Int32.Parse(dbDic["TIMING_DIV"]);
        this._target_code = Int32.Parse(dbDic["TARGET_CODE"]);
        this._start_count = Int32.Parse(dbDic["START_COUNT"]);
        this._skill_effect[0] = Int32.Parse(dbDic["SKILL_EFFECT_0"]);
        this._skill_effect[1] = Int32.Parse(dbDic["SKILL_EFFECT_1"]);
        this._skill_effect[2] = Int32.Parse(dbDic["SKILL_EFFECT_2"]);
        this._skill_effect[3] = Int32.Parse(dbDic["SKILL_EFFECT_3"]);
        this._skill_effect[4] = Int32.Parse(dbDic["SKILL_EFFECT_4"]);
        this._del_flag = Int32.Parse(dbDic["DEL_FLAG"]);
    }
    public override Dictionary<string, string> Revert()
    {
        // Builds a new dictionary on each call, using the same keys that Convert reads, so
        // Convert(Revert()) restores every field. String fields go in unchanged, including null.
        return new Dictionary<string, string>() {
                {"ID", _id.ToString()},
                {"SKILL_NAME", _skill_name},
                {"SKILL_DETAIL", _skill_detail},
                {"SKILL_DIV", _skill_div.ToString()},
                {"CHARGE_COUNT", _charge_count.ToString()},
                {"TIMING_DIV", _timing_div.ToString()},
                {"TARGET_CODE", _target_code.ToString()},
                {"START_COUNT", _start_count.ToString()},
                {"SKILL_EFFECT_0", _skill_effect[0].ToString()},
                {"SKILL_EFFECT_1", _skill_effect[1].ToString()},
                {"SKILL_EFFECT_2", _skill_effect[2].ToString()},
                {"SKILL_EFFECT_3", _skill_effect[3].ToString()},
                {"SKILL_EFFECT_4", _skill_effect[4].ToString()},
                {"DEL_FLAG", _del_flag.ToString()},
        };
    }

    public override void Update(string targetColumn)
    {
        // Passes the whole row, not only targetColumn, to the parser's UpdateColumn.
        DataParser_TestSkillMaster.Instance.UpdateColumn(targetColumn, Revert());
    }

    public override void Insert(bool replace)
    {
        // Looks up the connector by the parser's DB name, then inserts into its table, passing
        // replace through unchanged.
        SAConnector conn = SADBManager.Instance.GetDBInfo(DataParser_TestSkillMaster.Instance.DBName).DB;
        conn.Insert(DataParser_TestSkillMaster.Instance.TableName, Revert(), replace);
    }
}
