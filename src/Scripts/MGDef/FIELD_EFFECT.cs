// The game's own definition, missing from the first commit, written from its callers: the stage's field effect (battle info fieldEffect, BattleInfo.FieldEffect).
namespace MGDef
{
	public enum FIELD_EFFECT
	{
		GAUGE_UP,
		ATTRIBUTE_UP,
	}
}
