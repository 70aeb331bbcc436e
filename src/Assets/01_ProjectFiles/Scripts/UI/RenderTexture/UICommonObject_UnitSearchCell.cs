/*
 * Fills one obtain-method cell from a UnitSearchCellInfo and asks its UITable to re-lay out.
 * SetValue picks the background by InfoDiv and builds the step number sprite name. It joins the
 * non-empty detail texts into one label, hides labels that end up empty, hides the arrow on the
 * first step, and attaches the optional UpdateCallback to the table's reposition event.
 * UpdateCallback must be set before SetValue, because the hook is only attached there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 入手方法の1項目を表示するセル
/// </summary>
public class UICommonObject_UnitSearchCell : AppCustomBehaviour {
	[SerializeField]
	private UISprite _sprBG;

	[SerializeField]
	private UILabel _labelTitle;

	[SerializeField]
	private UITable _tableRoot;

	[SerializeField]
	private UISprite _sprNum;

	[SerializeField]
	private UILabel _labelInfoTitle;

	[SerializeField]
	private UILabel _labelInfo;

	[SerializeField]
	private GameObject _arrow;

	private Action _updateCallback;

	/// <summary>
	/// 用途ごとの背景スプライト名
	/// </summary>
	public Dictionary<int, string> BG_SPRITE_NAME = new Dictionary<int, string>()
	{
		{ 0, "CommonUI_bg_43" },
		{ 1, "CommonUI_bg_42" },
		{ 2, "CommonUI_bg_44" },
		{ 3, "CommonUI_bg_41" }
	};

	/// <summary>
	/// テーブル再配置後に呼ばれるコールバック
	/// </summary>
	public Action UpdateCallback {
		set { _updateCallback = value; }
	}

	private void Start() {
	}

	/// <summary>
	/// 入手方法の項目1行分のテキストを返す
	/// </summary>
	private string getInfoText(API_common.obtainMeansDetailInfo info) {
		return string.Empty + info.TEXT + "\n";
	}

	/// <summary>
	/// セルに表示する値を設定する
	/// </summary>
	/// <param name="value">設定情報</param>
	public void SetValue(UnitSearchCellInfo value) {
		var cellInfo = value;

		// An InfoDiv with no entry leaves whatever background sprite the cell already had.
		if (BG_SPRITE_NAME.ContainsKey(cellInfo.InfoDiv)) {
			_sprBG.spriteName = BG_SPRITE_NAME[cellInfo.InfoDiv];
		}
		// The "00" format pads the step: Number 3 gives "CharaFormationScreen_deco_step_03".
		_sprNum.spriteName = "CharaFormationScreen_deco_step_" + cellInfo.Number.ToString("00");
		_labelTitle.text = cellInfo.Title;
		_labelInfoTitle.text = cellInfo.InfoTitle;
		_labelInfoTitle.gameObject.SetActive(!string.IsNullOrEmpty(_labelInfoTitle.text));

		_labelInfo.text = string.Empty;
		if (cellInfo.InfoList.Count > 0) {
			cellInfo.InfoList.ForEach(info => {
				if (!string.IsNullOrEmpty(info.TEXT)) {
					_labelInfo.text += getInfoText(info);
				}
			});

			// 末尾の改行を取り除く
			int lastIndex = _labelInfo.text.LastIndexOf("\n");
			// Every appended line ends in "\n", so cutting at the last newline removes only the
			// trailing one: "A\nB\n" becomes "A\nB".
			if (lastIndex >= 0) {
				_labelInfo.text = _labelInfo.text.Substring(0, lastIndex);
			}
		}
		_labelInfo.gameObject.SetActive(!string.IsNullOrEmpty(_labelInfo.text));

		// 先頭の項目には矢印を出さない
		bool isFirst = cellInfo.Number <= 1;
		// Both 0 (the mapper's default number) and 1 count as first, so neither shows an arrow.
		_arrow.SetActive(!isFirst);

		if (_updateCallback != null) {
			// This replaces onReposition on each call; when the callback is null, any handler
			// attached earlier stays in place.
			_tableRoot.onReposition = () => {
				_updateCallback();
			};
		}
		_tableRoot.repositionNow = true;
	}
}
