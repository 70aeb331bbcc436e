// The game's own definition, missing from the first commit, written from its callers: UI constants (the "action_div" of chara/setLock when the unit get plan page releases every lock).
public static class UIDefines
{
	public enum LockListActionType
	{
		ACTION_ALL,
	}
}
