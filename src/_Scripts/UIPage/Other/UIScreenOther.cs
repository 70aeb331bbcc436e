// The game's own screen, missing from the first commit, written from its callers: the other screen (library, skins,
// options) that the GNavi, the shop, the formation and the strategist note change to, with a page or its menu.
using WeldaNex;

/// <summary>
/// その他画面（図鑑・スキン・設定）
/// </summary>
public class UIScreenOther : SAUIScreenBase
{
}
