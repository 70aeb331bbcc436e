// The game's own definition, missing from the first commit, written from its callers: a field item's effect (FIELD_DROP_INFO.EFFECT_TYPE: 2-5 raise/lower ATK/SPD, as MGSkillAffectedParam and MGChrItemEffect read them).
namespace MGDef
{
	public enum ITEM_TYPE
	{
		NONE = 0,
		HEAL,
		ATK_UP = 2,
		ATK_DOWN = 3,
		SPD_UP = 4,
		SPD_DOWN = 5,
		SKILL_CHAGE,
	}
}
