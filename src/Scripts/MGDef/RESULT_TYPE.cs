// The game's own definition, missing from the first commit, written from its callers: how a battle ended (MGPhase_BattleEnd, MGManager).
namespace MGDef
{
	public enum RESULT_TYPE
	{
		NORMAL,
		SKILL_WIN,
		SKILL_LOSE,
		BOTH_LOSE,
		TURN_EXCESS,
		FORCE_DROW,
		PLAYER_LEAVING,
		ENEMY_LEAVING,
		WATCHING_PLAYER_LEAVING,
		PLAYER_ERROR,
	}
}
