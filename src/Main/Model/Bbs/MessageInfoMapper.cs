/*
 * Converts a server bulletin entry into a MessageInfo, turning flags equal to 1 into true and
 * building the emblem resource ID from its file path.
 */
using WeldaNex;

public static class MessageInfoMapper
{
	/// <summary>
	/// API_common.BbsInfo から MessageInfo に変換する
	/// </summary>
	public static MessageInfo ToMessageInfo(this API_common.BbsInfo source, MessageTargetCodeDiv targetDiv, string targetName, SAResourceLoadHelper loader = null)
	{
		// An empty EMBLEM_FILE_PATH yields an empty ID, so MessageInfo requests no emblem.
		return new MessageInfo(SAUtility.IsNullOrEmpty(source.EMBLEM_FILE_PATH) ? string.Empty : string.Format("RES_ID_I{0}", source.EMBLEM_FILE_PATH)
			, source.MESSAGE_ID, source.USER_NAME, source.USER_ID, source.BBS_TYPE, (MessageInfo.FollowStatus)source.FOLLOW_DIV
			, source.TARGET_NAME, new MessageTargetInfo(targetDiv, source.TARGET_CODE, targetName), source.BODY
			, source.GOOD_COUNT, source.USER_GOOD_FLG == 1
			, source.ENABLE_DELETE_FLG == 1, source.ENABLE_REPORT_FLG == 1, source.ENABLE_BLOCK_FLG == 1, source.RECENT_FLG == 1
			, loader);
	}
}
