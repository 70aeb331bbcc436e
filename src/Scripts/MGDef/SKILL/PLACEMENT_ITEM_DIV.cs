// The game's own definition, missing from the first commit, written from its callers: what SkillCode0070/0071 put or remove (PARAM_1).
namespace MGDef.SKILL
{
	public enum PLACEMENT_ITEM_DIV
	{
	}
}
