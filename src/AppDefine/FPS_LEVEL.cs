// The game's own definition, missing from the first commit, written from its callers: the frame rate settings (AppDefineFunctions.GetFrameLate, the FPS option's slider steps 0..2).
namespace AppDefine
{
	/// <summary>
	/// The numbers are explicit (0..2) so each FPS slider step casts straight to a level.
	/// </summary>
	public enum FPS_LEVEL
	{
		LOW = 0,
		NORMAL = 1,
		HIGH = 2,
	}
}
