// The game's own definition, missing from the first commit, written from its callers: the battle field's animations (MGStageInfo.setMotion).
namespace MGDef
{
	public enum FIELD_MOTION
	{
		IDLE,
		START_IN,
		START_IN_2,
		START_IN_3,
		ENEMY_SELECT_IN,
		ENEMY_SELECT_OUT,
		DAMAGE,
		DAMAGE_S,
		DAMAGE_L,
		HERO_DEAD,
		PLAYER_WIN,
		PLAYER_LOSE,
	}
}
