// The game's own definition, missing from the first commit, written from its callers: the battle's phases (MGPhaseManager.NowPhase).
namespace MGDef
{
	public enum PHASE
	{
		INPUT,
	}
}
