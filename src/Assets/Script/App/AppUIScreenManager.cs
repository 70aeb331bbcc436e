// The game's own class, missing from the first commit, written from its callers: the resource IDs of the screens that
// SAUISystemManager.setScreenChange opens (UIPageGem returns to my page with it).
public static class AppUIScreenManager
{
	public const string RES_ID_UIScreenMypage = "RES_ID_UIScreenMypage";
}
