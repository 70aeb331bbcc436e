// The game's own definition, missing from the first commit, written from its callers: a servant's affinity with its hero (ParsedData_ServantStatic.GetAffinityType).
namespace AppDefine
{
	/// <summary>
	/// The values 0, 1 and 2 come from declaration order, so inserting a member shifts the ones
	/// after it.
	/// </summary>
	public enum FORMATION
	{
		NO_AFFINITY,
		GOOD_AFFINITY,
		GREAT_AFFINITY,
	}
}
