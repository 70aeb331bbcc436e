// The game's own definition, missing from the first commit, written from its callers: which side a unit or request belongs to (BattleInfo, MGManager, the phases).
namespace MGDef
{
	public enum TEAM
	{
		PLAYER,
		ENEMY,
		ALL,
	}
}
