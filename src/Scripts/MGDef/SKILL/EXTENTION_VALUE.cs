// The game's own definition, missing from the first commit, written from its callers: a skill target's extra condition (skill target master EXTENTION_VALUE, 0 for none; TargetFilter.isExtentionValueMatch).
namespace MGDef.SKILL
{
	public enum EXTENTION_VALUE
	{
		NONE = 0,
		AWAKE,
		MOVED,
		NO_MOVE,
		SEALED,
	}
}
