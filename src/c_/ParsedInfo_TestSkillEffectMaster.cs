// The game's own code, missing from the first commit, written from its callers: one row of the test skill effect
// master (SkillUtility.getSkillEffectInfoFromApplidataDB turns it into an API_common.skillEffectInfo), laid out as
// ParsedInfo_TestSkillMaster lays out a skill.
using System;
using System.Collections.Generic;
using WeldaNex;

public sealed class ParsedInfo_TestSkillEffectMaster : SAParsedDataBase
{
    public int _id;

    public int _skill_effect_div;

    public int _end_timing_div;

    public int _end_count;

    public int _skill_target_code;

    public int _reference_target_code;

    public int _add_damage;

    public int _damage_ratio;

    public int _hit_count;

    /// <summary>
    /// Holds PARAM_1 to PARAM_5, with index i standing for column PARAM_(i+1).
    /// </summary>
    public int[] _param = new int[5];

    public int _del_flag;

    /// <summary>
    /// Each column must be present and hold integer text, or the parse throws KeyNotFoundException
    /// or FormatException.
    /// </summary>
    public override void Convert(Dictionary<string, string> dbDic)
    {
        this._id = Int32.Parse(dbDic["ID"]);
        this._skill_effect_div = Int32.Parse(dbDic["SKILL_EFFECT_DIV"]);
        this._end_timing_div = Int32.Parse(dbDic["END_TIMING_DIV"]);
        this._end_count = Int32.Parse(dbDic["END_COUNT"]);
        this._skill_target_code = Int32.Parse(dbDic["SKILL_TARGET_CODE"]);
        this._reference_target_code = Int32.Parse(dbDic["REFERENCE_TARGET_CODE"]);
        this._add_damage = Int32.Parse(dbDic["ADD_DAMAGE"]);
        this._damage_ratio = Int32.Parse(dbDic["DAMAGE_RATIO"]);
        this._hit_count = Int32.Parse(dbDic["HIT_COUNT"]);
        for (int i = 0; i < this._param.Length; i++)
        {
            // The brackets around i + 1 are needed. For i = 0 they give "PARAM_1", while "PARAM_"
            // + i + 1 would join the digits as text and give "PARAM_01". For i = 4 the key is
            // "PARAM_5".
            this._param[i] = Int32.Parse(dbDic["PARAM_" + (i + 1)]);
        }
        this._del_flag = Int32.Parse(dbDic["DEL_FLAG"]);
    }

    public override Dictionary<string, string> Revert()
    {
        // Revert names indexes 0 to 4 directly, unlike Convert, which loops to _param.Length. The
        // array must therefore keep five entries, or Revert will throw IndexOutOfRangeException.
        return new Dictionary<string, string>() {
                {"ID", _id.ToString()},
                {"SKILL_EFFECT_DIV", _skill_effect_div.ToString()},
                {"END_TIMING_DIV", _end_timing_div.ToString()},
                {"END_COUNT", _end_count.ToString()},
                {"SKILL_TARGET_CODE", _skill_target_code.ToString()},
                {"REFERENCE_TARGET_CODE", _reference_target_code.ToString()},
                {"ADD_DAMAGE", _add_damage.ToString()},
                {"DAMAGE_RATIO", _damage_ratio.ToString()},
                {"HIT_COUNT", _hit_count.ToString()},
                {"PARAM_1", _param[0].ToString()},
                {"PARAM_2", _param[1].ToString()},
                {"PARAM_3", _param[2].ToString()},
                {"PARAM_4", _param[3].ToString()},
                {"PARAM_5", _param[4].ToString()},
                {"DEL_FLAG", _del_flag.ToString()},
        };
    }

    public override void Update(string targetColumn)
    {
        // The parser's UpdateColumn gets the full reverted row together with the name of the
        // column to update.
        DataParser_TestSkillEffectMaster.Instance.UpdateColumn(targetColumn, Revert());
    }

    public override void Insert(bool replace)
    {
        // The connection is found through the parser's DBName, and the row is inserted into its
        // table name; replace is passed through unchanged.
        SAConnector conn = SADBManager.Instance.GetDBInfo(DataParser_TestSkillEffectMaster.Instance.DBName).DB;
        conn.Insert(DataParser_TestSkillEffectMaster.Instance.TableName, Revert(), replace);
    }
}
