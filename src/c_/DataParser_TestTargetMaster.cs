/*
 * Describes the skill target master table in the applidata database for the generic parser base,
 * which pairs it with ParsedInfo_TestTargetMaster. The column names match the keys that
 * ParsedInfo_TestTargetMaster.Convert and Revert read and write, so a change to one list needs the
 * same change to the other.
 */
using WeldaNex;

public sealed class DataParser_TestTargetMaster : SADBParserBase<DataParser_TestTargetMaster, ParsedInfo_TestTargetMaster>
{
    //最初に空でコンストラクタ作っておかないと怒られます
    public DataParser_TestTargetMaster()
    {
    }

    public override string DBName
    {
        get { return "applidata"; }
    }

    public override string TableName
    {
        get { return "TEST_SKILL_TARGET_MST"; }
    }

    public override string[] Columns
    {
        get
        {
            return new string[]{
                    "ID",
                    "DETAIL",
                    "TEST_CODE",
                    "TARGET_DIV",
                    "TARGET_COUNT",
                    "TARGET_AREA_DIV",
                    "SORT_DIV",
                    "UNIT_TYPE_GROUP_CODE",
                    "EXTENTION_VALUE",
                    "DEL_FLAG"};
        }
    }
}
