// The game's own definition, missing from the first commit, written from its callers: the currencies a user holds (UIPageGem).
namespace AppDefine
{
	/// <summary>
	/// The values 0..2 follow declaration order, so reordering changes which currency each number
	/// means.
	/// </summary>
	public enum SPECIAL_ITEM_CODE
	{
		VM,
		FREE_GEM,
		COMPENSATION_GEM,
	}
}
