// The game's own definition, missing from the first commit, written from its callers: how a skill effect's base values come from its reference targets (EntityBase.getReferenceParam).
namespace MGDef.SKILL
{
	public enum PARAM_CHANGE_DIV
	{
		NONE,
		ATK_CHANGE_TARGET_NUM,
		ATK_CHANGE_TARGET_VALUE,
		SPD_CHANGE_TARGET_NUM,
		SPD_CHANGE_TARGET_VALUE,
		HP_CHANGE_TARGET_NUM,
		HP_CHANGE_TARGET_VALUE,
		ATK_PLUS_TARGET_NUM,
		ATK_PLUS_TARGET_VALUE,
		SPD_PLUS_TARGET_NUM,
		SPD_PLUS_TARGET_VALUE,
		HP_PLUS_TARGET_NUM,
		HP_PLUS_TARGET_VALUE,
	}
}
