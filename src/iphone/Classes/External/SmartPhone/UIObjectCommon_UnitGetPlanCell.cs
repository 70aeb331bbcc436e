/*
 * Shows a day offset and a message in one row.
 */
using UnityEngine;

public class UICommonObject_UnitGetPlanCell : AppCustomBehaviour
{
	[SerializeField]
	private UILabel _labelDate;	// 日付
	[SerializeField]
	private UILabel _labelInfo;	// 詳細

	private void Start()
	{
	}

	/// <summary>
	/// 入手経路取得情報から情報テキストを取得
	/// </summary>
	private string getInfoText( API_common.obtainMeansDetailInfo info )
	{
		string infoText = string.Empty;

		infoText += info.TEXT + "\n";
		
		return infoText;
	}

	/// <summary>
	/// 値の設定
	/// </summary>
	public void SetValue( int date, string msg )
	{
        // Zero or negative days show the present-time text, while 3 shows 3日後.
        _labelDate.text = ( date <= 0 ) ? "現在" : date + "日後";

		// The message is wrapped in color markup.
		_labelInfo.text = "[2d1905]"+ msg + "[-]";
	}
}
