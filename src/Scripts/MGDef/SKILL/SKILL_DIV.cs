// The game's own definition, missing from the first commit, written from its callers: a skill's kind (skill master SKILL_DIV: 1 the charge skill, 3 the abilities, as CharacterThumbnailInfoMapper and CharacterMiniDetailInfoMapper read them).
namespace MGDef.SKILL
{
	public enum SKILL_DIV
	{
		NONE = 0,
		CHARGE = 1,
		GUARDIAN,
		ABILITY = 3,
	}
}
