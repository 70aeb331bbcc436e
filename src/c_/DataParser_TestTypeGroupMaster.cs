/*
 * Describes the unit type group master table in the applidata database for the generic parser
 * base, paired with ParsedInfo_TestTypeGroupMaster. Its four column names must stay in step with
 * that class's Convert and Revert keys.
 */
using WeldaNex;

public sealed class DataParser_TestTypeGroupMaster : SADBParserBase<DataParser_TestTypeGroupMaster, ParsedInfo_TestTypeGroupMaster>
{
    //最初に空でコンストラクタ作っておかないと怒られます
    public DataParser_TestTypeGroupMaster()
    {
    }

    public override string DBName
    {
        get { return "applidata"; }
    }

    public override string TableName
    {
        get { return "TEST_UNIT_TYPE_GROUP_MST"; }
    }

    public override string[] Columns
    {
        get
        {
            return new string[]{
                    "ID",
                    "DETAIL",
                    "UNIT_TYPE_CODE",
                    "DEL_FLAG"};
        }
    }
}
