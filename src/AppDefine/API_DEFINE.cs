// The game's own definition, missing from the first commit: named by UIObject_ShopCell's using alias, which takes no member from it.
namespace AppDefine
{
	/// <summary>
	/// Empty on purpose: the alias naming it reads no member.
	/// </summary>
	public static class API_DEFINE
	{
	}
}
