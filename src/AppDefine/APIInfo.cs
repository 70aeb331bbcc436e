// The game's own definition, missing from the first commit: named by the my page cells' using aliases, which take no member from it.
namespace AppDefine
{
	/// <summary>
	/// Empty on purpose: the only reference is a using alias, and it reads no member.
	/// </summary>
	public class APIInfo
	{
	}
}
