// The game's own definition, missing from the first commit, written from its callers: the speed order icon's animations (MGObject_UIUnitIconBase).
namespace MGDef
{
	public enum SPEED_ICON_ANIMATION
	{
		IDLE,
		START,
		NEXT,
	}
}
