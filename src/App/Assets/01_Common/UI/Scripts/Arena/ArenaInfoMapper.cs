// The game's own class, missing from the first commit, written from its callers: makes the ArenaInfo of an arena of
// API_pvp_getArenaList.
using System.Linq;
using WeldaNex;

public static class ArenaInfoMapper
{
	/// <summary>
	/// Builds one ArenaInfo from one arena of the list answer, with a single loader passed to the
	/// ticket, to every hero thumbnail and to the ArenaInfo itself, so all of the arena's resource
	/// requests go through the same helper.
	/// </summary>
	public static ArenaInfo ToArenaInfo(this API_pvp_getArenaList.arenaInfo source, SAResourceLoadHelper loader = null)
	{
		// When no loader is passed, one is made here and still shared by all three users.
		loader = loader ?? new SAResourceLoadHelper();
		// With no bonus, the arena gets 0 base exp, no exp reward and empty texts; with no ticket,
		// RequireTicketInfo stays null.
		var bonus = source.BONUS_INFO;
		var ticket = source.REQUIRE_TICKET_INFO;
		// A LOCK_FLG of 0 empties LockDialogText, which marks the arena open. Each hero's icon ID
		// is built from its FILE_PATH, so "12" gives "RES_ID_I12_ICON".
		return new ArenaInfo(
			source.ARENA_CODE,
			source.ARENA_NAME,
			source.EVENT_CODE,
			source.BATTLE_MAP_CODE,
			AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.BG_ARENA_BATTLE, source.ARENA_FILE_PATH),
			source.LIMIT_TEXT,
			source.LOCK_FLG == 0 ? string.Empty : source.LOCK_DIALOG_TEXT,
			source.INFORMATION_TEXT,
			source.START_DATE,
			source.END_DATE,
			bonus == null ? 0 : bonus.BASE_EXP,
			bonus != null && bonus.getExpFlg == 1,
			bonus == null ? string.Empty : bonus.FREE_TEXT,
			bonus == null ? string.Empty : bonus.MESSAGE,
			source.IS_REQUIRE_ITEM_SHOP_ENABLE == 1,
			ticket == null ? null : new ArenaInfo.TicketInfo(
				ticket.ITEM_NAME,
				AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.ITEM_ICON, ticket.FILE_PATH),
				ticket.REQUIRE_COUNT,
				ticket.OWNER_COUNT,
				loader),
			source.ENABLE_HERO_LIST.Select(hero => new CharacterThumbnailInfo(
				0,
				hero.ITEM_CODE,
				hero.ITEM_NAME,
				0,
				0,
				0,
				0,
				0,
				CharacterThumbnailInfo.ATTRIBUTE.NONE,
				string.Format("RES_ID_I{0}_ICON", hero.FILE_PATH),
				0,
				true,
				null,
				loader)).ToList(),
			loader);
	}
}
