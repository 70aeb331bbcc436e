// The game's own definition, missing from the first commit, written from its callers: the battle's phases
// (MGPhaseManager.NowPhase, one for each MGPhase_* and the player's input; the tutorial waits on INPUT).
namespace MGDef
{
	public enum PHASE
	{
		BATTLE_START,
		INPUT,
		MOVE,
		CAPTURE,
		CROSS_FIRE,
		ATTACK,
		GUARDIAN,
		AWAKE,
		TURN_END,
		BATTLE_END,
	}
}
