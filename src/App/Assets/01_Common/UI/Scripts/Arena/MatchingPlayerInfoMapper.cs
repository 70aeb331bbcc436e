// The game's own class, missing from the first commit, written from its callers: makes the MatchingPlayerInfo of a
// user of the arena matching APIs (the emblem comes from the user's ICON_FILE_PATH, the emblem ID, as in WatchingInfo).
using System.Linq;
using WeldaNex;

public static class MatchingPlayerInfoMapper
{
	public static MatchingPlayerInfo ToMatchingPlayerInfo(this API_common.userInfo source, string deckName, SAResourceLoadHelper loader = null)
	{
		return new MatchingPlayerInfo(
			source.USER_NAME,
			string.Format("第{0:000}期", source.PERIOD),
			source.PVP_RATIO.ToString(),
			EmblemInfo.GetEmblemInfoListFromEmblemID(source.ICON_FILE_PATH).Select(info => info.ToEmblemParts(loader)).ToList(),
			deckName);
	}
}
