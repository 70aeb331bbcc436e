// The game's own definition, missing from the first commit, written from its callers: a unit's awakening (merge) state (MGChrParam).
namespace MGDef
{
	public enum UNIT_AWAKE_STATE
	{
		NONE,
		RESERVED,
		SKILL_ENTRIED,
	}
}
