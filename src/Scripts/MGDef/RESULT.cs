// The game's own definition, missing from the first commit, written from its callers: a battle's outcome for the player (MGPhase_BattleEnd).
namespace MGDef
{
	public enum RESULT
	{
		WIN,
		LOSE,
		DRAW,
	}
}
