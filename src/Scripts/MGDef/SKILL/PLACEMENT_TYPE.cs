// The game's own definition, missing from the first commit, written from its callers: where SkillCode0070/0071 put or remove an object (PARAM_2).
namespace MGDef.SKILL
{
	public enum PLACEMENT_TYPE
	{
	}
}
