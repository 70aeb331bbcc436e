// The game's own definition, missing from the first commit, written from its callers: what a skill effect does when its end timing comes (EntityBase.CheckEntityExecuteTiming).
// DELIVERED (the charge gauge's effects 0034-0036 given for a count of timings) hands its effect on each time: EXECUTE.
namespace MGDef.SKILL
{
	public enum ENDTIMING_MODE
	{
		NONE,
		IMPOSSIBLE,
		CONTINUES,
		EXECUTE,
		DELIVERED = EXECUTE,
	}
}
