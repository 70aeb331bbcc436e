// The game's own definition, missing from the first commit, written from its callers: the kinds of file path that AppManager.GetFilePathToResourceID turns into a resource ID.
namespace AppDefine
{
	/// <summary>
	/// The values are implicit and follow declaration order from 0, so EMBLEM is 17. Inserting a
	/// member renumbers every later one.
	/// </summary>
	public enum RESOURCE_TYPE
	{
		EMPTY_BOTTLE_GAUGE,
		ITEM_ICON,
		ARENA_TICKET_ICON,
		UNIT_FULL,
		UNIT_DETAIL,
		UNIT_ICON,
		UNIT_SPDICON,
		UNIT_CUTIN,
		GUARDIAN_DETAIL,
		GUARDIAN_CUTIN,
		MINI_CHARA_FULL,
		MINI_CHARA_TEX,
		MINI_CHARA_UV,
		BG_QUEST_STEP,
		BG_QUEST_BATTLE,
		BG_ARENA_BATTLE,
		BG_ARENA_SYMBOL,
		EMBLEM,
	}
}
