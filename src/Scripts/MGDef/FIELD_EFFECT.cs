// The game's own definition, missing from the first commit, written from its callers: the stage's field effect (battle info fieldEffect, BattleInfo.FieldEffect), in the order of the stage maker's FIELD_EFFECT_DIV (UIPageStageMaker_PlayDialog.EFFECT_DIV: none, attribute twice, cross fire twice).
namespace MGDef
{
	public enum FIELD_EFFECT
	{
		NONE,
		ATTRIBUTE_UP,
		GAUGE_UP,
	}
}
