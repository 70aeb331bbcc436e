// The game's own definition, missing from the first commit, written from its callers: the web pages that URL_LIST.GetURL resolves.
public enum URL_DEF
{
	OFFICIAL_SITE,
	SETTLEMENT_ACT,
	AGREEMENT,
	EXCHANGE_ACT,
	INQUIRY,
	GACHA_DETAIL,
	ARENA_DETAIL,
	INFORMATION,
	PRESENT_HISTORY,
	PURCHASE_HISTORY,
	GEM_HISTORY,
	HELP,
	INSTRUCTION,
	CALENDAR,
}
