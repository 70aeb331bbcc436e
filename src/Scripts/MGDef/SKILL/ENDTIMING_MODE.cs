// The game's own definition, missing from the first commit, written from its callers: what a skill effect does when its end timing comes (EntityBase.CheckEntityExecuteTiming).
namespace MGDef.SKILL
{
	public enum ENDTIMING_MODE
	{
		NONE,
		IMPOSSIBLE,
		CONTINUES,
		EXECUTE,
		DELIVERED,
	}
}
