// The game's own definition, missing from the first commit, written from its callers: parameters of follow/updateStatus
// ("get_user_info": ON asks for the followed user's info in the answer, which UIPageResult_StageMaker reads back).
public static class FollowList
{
	public enum get_user_info
	{
		ON = 1,
	}
}
