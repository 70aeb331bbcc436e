// The game's own class, missing from the first commit, written from its callers: makes the SelectQuestInfo of a map of
// API_quest_getMapList (resource IDs as the files beside it make them: the list frame as SelectStageInfo picks it,
// background and character through AppManager.GetFilePathToResourceID, the icon after RES_ID_QUESTSCREEN_ICO_05).
using WeldaNex;

public static class SelectQuestInfoMapper
{
	public static SelectQuestInfo ToSelectQuestInfo(this API_quest_getMapList.mapInfo source, SAResourceLoadHelper loader = null)
	{
		bool isUnlook = source.LOCK_DIV == 0;
		return new SelectQuestInfo(
			source.QUEST_MAP_CODE,
			source.QUEST_MAP_NAME,
			source.ICON_DIV > 0 ? string.Format("QUESTSCREEN_ICO_{0:D2}", source.ICON_DIV) : string.Empty,
			source.REQUIRE_RATE > 0 ? string.Format("必要レート {0}", source.REQUIRE_RATE) : string.Empty,
			isUnlook,
			source.REMAIN_SECOND,
			isUnlook ? "RES_ID_QUESTSCREEN_BG_LIST_01" : "RES_ID_QUESTSCREEN_BG_LIST_00",
			AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.BG_QUEST_BATTLE, source.BACKGROUND_FILE_PATH),
			AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_FULL, source.CHARACTER_FILE_PATH),
			source.WEBVIEW_URL,
			loader);
	}
}
