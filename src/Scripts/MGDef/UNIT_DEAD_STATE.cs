// The game's own definition, missing from the first commit, written from its callers: a unit's way to death (MGChrParam, BattleInfo).
namespace MGDef
{
	public enum UNIT_DEAD_STATE
	{
		NONE,
		DEAD_RESERVE,
		DEAD_SKILL_ENTRIED,
		DEAD_DIRECT,
		DEAD_COFIRM,
	}
}
