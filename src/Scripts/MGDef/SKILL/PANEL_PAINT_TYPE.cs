// The game's own definition, missing from the first commit, written from its callers: how SkillCode0073 changes a panel (PARAM_1).
namespace MGDef.SKILL
{
	public enum PANEL_PAINT_TYPE
	{
		PAINT,
	}
}
