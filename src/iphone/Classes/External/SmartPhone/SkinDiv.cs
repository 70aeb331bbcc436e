// The game's own definition, missing from the first commit, written from its callers: the ICON_DIV of a skin, which a skin cell shows (UIObjectCommon_SkinCell.setSkinTypeInfo; numbers as SkinShopInfo.SkinIconDiv and MGChrParam read the same field).
public enum SkinDiv
{
	Default = 0,
	SkinEvent = 1,
	SkinSpCloth = 2,
	Original = 3,
}
