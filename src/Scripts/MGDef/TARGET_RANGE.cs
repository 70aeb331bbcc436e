// The game's own definition, missing from the first commit, written from its callers: the panels a skill reaches (skill target master TARGET_AREA_DIV: 0 none, 1 the normal attack, as MGChrParam builds it; MGStageInfo.getRangePanelList).
namespace MGDef
{
	public enum TARGET_RANGE
	{
		NONE = 0,
		NORMAL_ATTACK = 1,
		BACK_ATTACK,
		PANEL_ALL,
		SAME_COLUMN,
		SAME_LINE,
		SAME_PANEL,
		SAME_PANEL_SLOW,
		LINE_FRONT,
		LINE_MIDDLE,
		LINE_BACK,
		PANEL_X,
		PANEL_CROSS,
	}
}
