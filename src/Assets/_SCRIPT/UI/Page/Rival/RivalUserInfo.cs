// The game's own class, missing from the first commit, written from its callers: a user of the rival, black list and
// result pages (made from API_common.userInfo by RivalInfoMapper).
public class RivalUserInfo
{
	/// <summary>The user's FOLLOW_DIV (numbers as MessageInfo.FollowStatus reads the same field).</summary>
	public enum FollowStatus
	{
		Follow = 1,
		Rival = 3,
	}

	public RivalUserInfo(int userID, string userName, int mascotID, FollowStatus followDiv, bool isDisable)
	{
		UserID = userID;
		UserName = userName;
		MascotID = mascotID;
		FollowDiv = followDiv;
		IsDisable = isDisable;
	}

	public int UserID { get; private set; }
	public string UserName { get; private set; }
	public int MascotID { get; private set; }
	public bool IsMascot { get { return MascotID > 0; } }
	public FollowStatus FollowDiv { get; private set; }
	/// <summary>Shown faded (no longer followed, or blocked).</summary>
	public bool IsDisable { get; set; }
}
