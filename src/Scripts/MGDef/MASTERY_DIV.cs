// The game's own definition, missing from the first commit, written from its callers: what a hero earns mastery points for in battle (MGManager.MasteryManager.AddMasteryPoint).
namespace MGDef
{
	public enum MASTERY_DIV
	{
		KILL,
		FIELD_HERO_KILL,
		FILLED_PAINT,
		RECOVERY_HP,
		SEALED_PROTECT,
		STATUS_ERROR,
		OFFICIAL_GAME_JOIN,
	}
}
