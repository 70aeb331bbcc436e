/*
 * Maps a capture item record to CrystalInfo, forming the icon ID as "RES_ID_I" + FILE_PATH +
 * "_ICON".
 */
using WeldaNex;


public static class CrystalInfoMapper
{
	public static CrystalInfo	ToCrystalInfo(
		this API_common.captureItemInfo source,
		SAResourceLoadHelper loader
	)
	{
		return new CrystalInfo
		(
			source.ITEM_NAME,
			"RES_ID_I" + source.FILE_PATH + "_ICON",
			source.ITEM_CODE,
			source.RARE_RANK,
			source.COUNT,
			source.COST,
			source.CREATE_TIME,
			loader
		);
	}
}
