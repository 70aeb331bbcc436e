using System.Collections.Generic;
using WeldaNex;

/// <summary>
/// UnitSearchCellの設定情報を扱うクラスです
/// </summary>
public class UnitSearchCellInfo {
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="number">入手方法No</param>
	/// <param name="title">入手方法タイトル</param>
	/// <param name="infoTitle">入手方法項目のタイトル</param>
	/// <param name="infoList">入手方法の項目</param>
	/// <param name="infoDiv">用途</param>
	public UnitSearchCellInfo(int number, string title, string infoTitle, List<API_common.obtainMeansDetailInfo> infoList, int infoDiv) {
		// The list is kept as the same reference, not copied. The cell needs it non-null, uses
		// Number for the step sprite and the arrow, and uses InfoDiv 0 to 3 to pick the
		// background.
		Number = number;
		Title = title;
		InfoTitle = infoTitle;
		InfoList = infoList;
		InfoDiv = infoDiv;
	}

	/// <summary>
	/// 入手方法No
	/// </summary>
	public int Number { get; private set; }

	/// <summary>
	/// 入手方法タイトル
	/// </summary>
	public string Title { get; private set; }

	/// <summary>
	/// 入手方法項目のタイトル
	/// </summary>
	public string InfoTitle { get; private set; }

	/// <summary>
	/// 入手方法の項目
	/// </summary>
	public List<API_common.obtainMeansDetailInfo> InfoList { get; private set; }

	/// <summary>
	/// 用途
	/// </summary>
	public int InfoDiv { get; private set; }
}
