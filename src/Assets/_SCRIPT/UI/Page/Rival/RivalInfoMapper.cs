// The game's own class, missing from the first commit, written from its callers: makes the RivalUserInfo of a user of
// the follow, black list and battle result APIs.
using WeldaNex;

public static class RivalInfoMapper
{
	public static RivalUserInfo ToRivalInfo(this API_common.userInfo source, bool isDisable, SAResourceLoadHelper loader = null)
	{
		return new RivalUserInfo(source.USER_ID, source.USER_NAME, source.MASCOT_ID, (RivalUserInfo.FollowStatus)source.FOLLOW_DIV, isDisable);
	}
}
