// The game's own definition, missing from the first commit, written from its callers: a 3D unit's animations (MGObject_Char3dView.motionDataTable names each clip).
namespace MGDef
{
	public enum CHARA3D_MOTION
	{
		IDLE,
		START_IN,
		NOHUNT_START_IN,
		HERO_START_IN,
		WANTED,
		MOVE,
		PLAYER_ATTACK,
		ENEMY_ATTACK,
		DAMAGE,
		GOOD_DAMAGE,
		BAD_DAMAGE,
		AVOIDANCE,
		DEAD,
		HERO_DEAD,
		REVIVAL,
		AWAKE,
		HUNT_SUCCESS,
		HUNT_SUCCESS_RE,
		HUNT_FAIL,
		HUNT_FAIL_RE,
		HUNT_ALMOSTFAIL,
		HUNT_ALMOSTFAIL_RE,
		PETRIFIED_IN,
		PETRIFIED,
		PETRIFIED_OUT,
	}
}
