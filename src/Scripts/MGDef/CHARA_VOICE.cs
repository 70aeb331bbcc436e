// The game's own definition, missing from the first commit, written from its callers: a unit's voices (MGObject_Char3dView, MGChrParam).
namespace MGDef
{
	public enum CHARA_VOICE
	{
		ENTRY,
		ATTACK,
		DAMAGE,
		CROSSFIRE,
		AWAKE,
		DEATH,
	}
}
