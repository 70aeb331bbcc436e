// The game's own definition, missing from the first commit, written from its callers: which deck a PvP entry uses ("d_div" of the arena matching APIs, UIPageArenaMatchingWait).
namespace AppCommon
{
	public enum DECK_DIVISION
	{
		PLAYER,
		PROVISION,
	}
}
