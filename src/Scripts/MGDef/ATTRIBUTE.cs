// The game's own definition, missing from the first commit, written from its callers: a unit's attribute (skill target master ATTRIBUTE_CODE, 0 for none).
namespace MGDef
{
	public enum ATTRIBUTE
	{
		NONE = 0,
	}
}
