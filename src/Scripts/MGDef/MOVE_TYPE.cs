// The game's own definition, missing from the first commit, written from its callers: a unit's way of moving (SkillCode0030 PARAM_1).
namespace MGDef
{
	public enum MOVE_TYPE
	{
	}
}
