// The game's own code, missing from the first commit, written from its callers: reads the test skill effect master
// (applidata TEST_SKILL_EFFECT_MST) for SkillUtility, as DataParser_TestTargetMaster reads the test skill target master.
using WeldaNex;

public sealed class DataParser_TestSkillEffectMaster : SADBParserBase<DataParser_TestSkillEffectMaster, ParsedInfo_TestSkillEffectMaster>
{
    public DataParser_TestSkillEffectMaster()
    {
    }

    public override string DBName
    {
        get { return "applidata"; }
    }

    public override string TableName
    {
        get { return "TEST_SKILL_EFFECT_MST"; }
    }

    public override string[] Columns
    {
        get
        {
            return new string[]{
                    "ID",
                    "SKILL_EFFECT_DIV",
                    "END_TIMING_DIV",
                    "END_COUNT",
                    "SKILL_TARGET_CODE",
                    "REFERENCE_TARGET_CODE",
                    "ADD_DAMAGE",
                    "DAMAGE_RATIO",
                    "HIT_COUNT",
                    "PARAM_1",
                    "PARAM_2",
                    "PARAM_3",
                    "PARAM_4",
                    "PARAM_5",
                    "DEL_FLAG"};
        }
    }
}
