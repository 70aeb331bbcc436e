// The game's own definition, missing from the first commit, written from its callers: where a forced move sends a unit (SkillCode0074 PARAM_1; RANDOM picks one of PUSH..LEFT).
namespace MGDef.SKILL
{
	public enum FORCE_MOVE_TYPE
	{
		RANDOM,
		PUSH,
		PULL,
		RIGHT,
		LEFT,
	}
}
