// The game's own class, missing from the first commit, written from its callers: the error that sends the game to the
// "maintenance" scene (set by SAWWWManagerBase and DBInfo before loading it, shown by UIScreenMaintenance).
public static class SystemErrorManager
{
	public static string Title { get; set; }
	public static string Message { get; set; }
	public static string Url { get; set; }
}
