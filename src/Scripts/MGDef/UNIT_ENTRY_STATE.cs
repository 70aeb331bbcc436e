// The game's own definition, missing from the first commit, written from its callers: whether a unit has entered the field (MGChrParam, BattleInfo.AddFieldParam).
namespace MGDef
{
	public enum UNIT_ENTRY_STATE
	{
		NONE,
		FIRST,
		ENTRIED,
	}
}
