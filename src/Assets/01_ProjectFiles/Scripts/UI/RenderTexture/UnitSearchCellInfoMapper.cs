using LitJson;

/// <summary>
/// UnitSearchCellの設定情報のAPIResponseからの変換クラスです
/// </summary>
public static class UnitSearchCellInfoMapper {
	/// <summary>
	/// 入手方法情報応答からUnitSearchInfoにマッピングする変換。
	/// </summary>
	/// <returns>初期化したUnitSearchCellInfo</returns>
	/// <param name="source">入手方法情報結果</param>
	/// <param name="number">入手方法No</param>
	public static UnitSearchCellInfo ToUnitSearchCellInfo(this API_common.obtainMeansInfo source, int number = 0) {
		// The default number 0 shows step "00" with no arrow. BG_COLOR_DIV becomes the background
		// index.
		return new UnitSearchCellInfo(number, source.ITEM_NAME, source.MEANS_TEXT, source.obtainMeansDetailList, source.BG_COLOR_DIV);
	}
}
