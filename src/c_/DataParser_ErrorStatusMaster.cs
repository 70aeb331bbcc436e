// The game's own class, missing from the first commit, written from its callers: reads the status error master of the
// master database (what a unit under each status error may do; StatusErrorEntityBase looks a row up by ID), made
// like DataParser_TestTargetMaster beside it.
using WeldaNex;

public sealed class DataParser_ErrorStatusMaster : SADBParserBase<DataParser_ErrorStatusMaster, ParsedInfo_ErrorStatusMaster>
{
	public DataParser_ErrorStatusMaster()
	{
	}

	public override string DBName
	{
		get { return "applidata"; }
	}

	public override string TableName
	{
		get { return "ERROR_STATUS_MST"; }
	}

	public override string[] Columns
	{
		get
		{
			return new string[]{
				"ID",
				"ENABLE_ATTACK",
				"ENABLE_CROSSFIRE",
				"SUFFER_DAMAGE",
				"SUFFER_GUARDIAN",
				"SUFFER_CROSSFIRE",
				"MOVE",
				"MOVE_FORCED",
				"MOVE_EXCHANGE",
				"CURE_DAMAGE",
				"CURE_MOVE"};
		}
	}
}
