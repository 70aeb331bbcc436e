// The game's own definition, missing from the first commit, written from its callers: the kind of PvP entry ("b_div" of the arena matching APIs, UIPageArenaMatchingWait).
namespace AppCommon
{
	public enum BT_DIVISION
	{
		BATTLE,
	}
}
