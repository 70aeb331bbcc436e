// The game's own code, missing from the first commit, written from its callers: reads the test skill master
// (applidata TEST_SKILL_MST, the columns ParsedInfo_TestSkillMaster reads) for SkillUtility, as
// DataParser_TestTargetMaster reads the test skill target master.
using WeldaNex;

public sealed class DataParser_TestSkillMaster : SADBParserBase<DataParser_TestSkillMaster, ParsedInfo_TestSkillMaster>
{
    public DataParser_TestSkillMaster()
    {
    }

    public override string DBName
    {
        get { return "applidata"; }
    }

    public override string TableName
    {
        get { return "TEST_SKILL_MST"; }
    }

    public override string[] Columns
    {
        get
        {
            return new string[]{
                    "ID",
                    "SKILL_NAME",
                    "SKILL_DETAIL",
                    "SKILL_DIV",
                    "CHARGE_COUNT",
                    "TIMING_DIV",
                    "TARGET_CODE",
                    "START_COUNT",
                    "SKILL_EFFECT_0",
                    "SKILL_EFFECT_1",
                    "SKILL_EFFECT_2",
                    "SKILL_EFFECT_3",
                    "SKILL_EFFECT_4",
                    "DEL_FLAG"};
        }
    }
}
