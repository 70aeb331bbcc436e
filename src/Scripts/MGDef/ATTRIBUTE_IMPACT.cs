// The game's own definition, missing from the first commit, written from its callers: how the attacker's attribute fares against the target's (damage formulas of SkillCode0010, 0050).
namespace MGDef
{
	public enum ATTRIBUTE_IMPACT
	{
		NONE,
		NORMAL,
		STRONG,
		WEAK,
	}
}
