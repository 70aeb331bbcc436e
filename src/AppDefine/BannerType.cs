// The game's own definition, missing from the first commit: named by UIObject_ShopCell's using alias, which takes no value from it.
namespace AppDefine
{
	/// <summary>
	/// Has no named values, so any value is a bare number and defaults to zero.
	/// </summary>
	public enum BannerType
	{
	}
}
