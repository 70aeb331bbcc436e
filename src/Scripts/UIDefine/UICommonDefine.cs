// The game's own definition, missing from the first commit, written from its callers: common UI constants (a mission's MISSION_DIV, UIObjectMissionCell).
public static class UICommonDefine
{
	public enum MISSION_DIV
	{
		GAME_ACT,
	}
}
