/*
 * Fills the back side of a servant detail panel: library number, flavor text or a question mark,
 * level and experience gauge, a row of per-level cells, and crystal costs for levelling up or for
 * exchanging the servant in sell mode. SetUp is the main entry; it stores the servant info in
 * _sInfo, which the level-up animation methods reuse later. SetUp creates the cells only while the
 * cell list is still null. SetLevelUI and UpdateCrystalText refresh the level and crystal displays
 * without a full SetUp. The level-up effect runs as AnimeLevelupPlay, then AnimeLevelupUpdate,
 * then AnimeLevelupFinish, and isAnimeLevelup stays true in between.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using WeldaNex;

/// <summary>
/// サーバント詳細UI部材の裏面
/// </summary>
public class UICommonObject_ServantDetailBackServant : SACustomBehaviour
{
	/// <summary>
	/// スプライトの大きさの定数定義
	/// </summary>
	public const int SP_GAUGE_WIDTH	= 506;

	/// <summary>
	/// 図鑑番号ラベル
	/// </summary>
	[SerializeField] private UILabel _labelLibraryNumber;

	/// <summary>
	/// メインテキスト
	/// </summary>
	[SerializeField] private UILabel _labelMainText;

	/// <summary>
	/// ?マーク
	/// </summary>
	[SerializeField] private UISprite _QuestionMark;

	/// <summary>
	/// 書くキャラクターの情報
	/// </summary>
	private ParsedData_ServantUniq	_sInfo;

	/// <summary>
	/// レベルラベル
	/// </summary>
	[SerializeField] private UILabel _labelLevel;

	/// <summary>
	/// 経験値ラベル
	/// </summary>
	[SerializeField] private UILabel _labelExp;

	/// <summary>
	/// スプライトゲージ
	/// </summary>
	[SerializeField] private UISprite _spriteSpGauge;
	/// <summary>
	/// Drives the gauge fill; SetLevelUI and initLevelUI set its value as a 0 to 1 fraction of the
	/// experience needed for the next level.
	/// </summary>
	[SerializeField] private UISlider _spGaugeSlider;

	/// <summary>
	/// サーバントディテールスプセル
	/// </summary>
	private List<UICommonObject_ServantDetailSpCell> _ServantDetailSpcell;

	/// <summary>
	/// スペルグリッド
	/// </summary>
	[SerializeField] private UIGrid		_spCellGrid;

	/// <summary>
	/// 表示クリスタルアイテム一式
	/// テーブル |（クリスタル）| 必要クリスタル |
	/// </summary>
	[SerializeField] UITable _tableCurrentCrystal;

	/// <summary>
	/// 現在のクリスタル数ラベル
	/// </summary>
	[SerializeField] UILabel _labelCurrentCrystal;

	/// <summary>
	/// レベルアップボタンUIルート
	/// </summary>
	[SerializeField] private GameObject _objLevelUpButtonUIRoot;

	/// <summary>
	/// 使用クリスタルアイテム一式
	/// テーブル |（必要）| クリスタル |
	/// </summary>
	[SerializeField] UITable _tableCrystalView;

	/// <summary>
	/// 使用するクリスタルボタン
	/// </summary>
	[SerializeField] UIButton _btCrystal;

	/// <summary>
	/// 使用するクリスタルテーブル
	/// テーブル |（使用するクリスタル）| 数ラベル |
	/// </summary>
	[SerializeField] UITable _tableUseCrystal;

	/// <summary>
	/// 使用するクリスタルオブジェクト
	/// </summary>
	[SerializeField] UIWidget _objUseCrystal;

	/// <summary>
	/// 使用するクリスタルラベル
	/// </summary>
	[SerializeField] UILabel _labelUseCrystal;

	/// <summary>
	/// アンロック最大時のクリスタルオブジェクト
	/// </summary>
	[SerializeField] private GameObject _objCrystalMax;

	/// <summary>
	/// 売却モードでの表示時に使用するオブジェクト
	/// </summary>
	[SerializeField] private UIWidget _objSellModeView;

	/// <summary>
	/// クリスタルに交換するボタン
	/// </summary>
	[SerializeField] private UIButton _btExchangeCrystal;

	/// <summary>
	/// クリスタル数テーブル
	/// テーブル |（交換時クリスタル）| テーブル（数ラベル |（個 + 制限時間））
	/// </summary>
	[SerializeField] private UITable _tableExchangeCrystalNum;

	/// <summary>
	/// クリスタル数ラベル
	/// </summary>
	[SerializeField] private UILabel _labelExchangeCrystalNum;

	/// <summary>
	/// 制限時間ラベル
	/// </summary>
	[SerializeField] private UILabel _labelExchangeLimitDate;

	/// <summary>
	/// サーバントを所持している場合の表示オブジェクト
	/// </summary>
	[SerializeField] private GameObject _hasCharacterView;

	/// <summary>
	/// サーバントを所持していない場合の表示オブジェクト
	/// </summary>
	[SerializeField] private GameObject _hasNotCharacterView;

	/// <summary>
	/// レベルアップ演出ルート
	/// </summary>
	[SerializeField] private GameObject _effectLevelupRoot;

	/// <summary>
	/// 画面遷移ボタン
	/// </summary>
	[SerializeField] UIButton _btPageJump;

	/// <summary>
	/// 画面遷移ラベル
	/// </summary>
	[SerializeField] private UILabel _labelPageJump;

	/// <summary>
	/// Set true by AnimeLevelupPlay and false by AnimeLevelupFinish; exposed read-only so callers
	/// can tell whether the level-up effect is running.
	/// </summary>
	private bool _isAnimeLevelup;
	public bool isAnimeLevelup
	{
		get
		{
			return _isAnimeLevelup;
		}
	}

	/// <summary>
	/// オプション情報を有効にするか
	/// </summary>
	private bool _isOptionUIEnabled = true;

	/// <summary>
	/// 情報を設定する
	/// </summary>
	/// <param name="contentManager">アセット情報</param>
	/// <param name="servantInfo">サーバント情報</param>
	/// <param name="haveDustPoint">所持クリスタル数</param>
	/// <param name="useDustPoint">必要クリスタル数</param>
	/// <param name="sellModeInfo">クリスタルに変更情報</param>
	/// <param name="isOptionUIEnabled">クリスタル変更画面などオプション情報を有効にするか</param>
	public void SetUp(SAUIContentManager contentManager, ParsedData_ServantUniq servantInfo , int haveDustPoint, int useDustPoint, string textPageJump, UIPageCommon_ServantDetail.SellModeInfo sellModeInfo = null, bool isOptionUIEnabled = false)
	{
        // Kept for later calls: AnimeLevelupPlay and AnimeLevelupUpdate read it, so SetUp must run
        // before them.
        _sInfo = servantInfo;

        // OWNER_GET_DIV of 1 marks the servant as owned; both the owned and not-owned views stay
        // hidden unless option UI is enabled.
        bool isMyChar = _sInfo.ChrInfo.OWNER_GET_DIV == 1;
        _hasCharacterView.SetActive(isOptionUIEnabled && isMyChar);
        _hasNotCharacterView.SetActive(isOptionUIEnabled && (isMyChar == false));
        _isOptionUIEnabled = isOptionUIEnabled;

		// The level-up button is usable only when held crystals cover the cost; for example, use
		// 30 and have 25 gives false.
		bool	isEnabled = (useDustPoint <= haveDustPoint);
		// When true, the crystal button is hidden and the max-level object is shown in its place.
		bool	isMax = (_sInfo.LEVEL >= _sInfo.MAX_LEVEL);

		// 図鑑番号
		_labelLibraryNumber.text = "NO.{0}".Replace("{0}", _sInfo.ChrInfo.LIBRARY_NUMBER.ToString("0000"));

		// メインテキスト
		API_common.skinInfo currentSkin = _sInfo.ChrInfo.SKIN_LIST.Find((API_common.skinInfo info) => info.FILE_PATH == _sInfo.ChrInfo.FILE_PATH);
		// currentSkin is the skin whose FILE_PATH matches the servant's current FILE_PATH, and it
		// can be null when none matches.
		bool isOwned = currentSkin != null && currentSkin.OWNER_GET_DIV == 1;
		// Flavor text is shown only for an owned servant whose current skin either has a FILE_PATH
		// equal to the ITEM_CODE text or is itself owned; otherwise the question mark replaces it.
		bool hasDetails = isMyChar && currentSkin != null && (currentSkin.FILE_PATH == _sInfo.ChrInfo.ITEM_CODE.ToString() || isOwned);
		_labelMainText.gameObject.SetActive(hasDetails);
		_QuestionMark.gameObject.SetActive(hasDetails == false);
		if (hasDetails)
		{
			setMainText(_sInfo.ChrInfo.ITEM_DETAIL);
		}

		// レベルラベルの設定
		initLevelUI(_sInfo);

		// 初めの場合はサーバントディテールスプセルを生成してリストに入れる
		if (this._ServantDetailSpcell == null)
		{
			_ServantDetailSpcell = new List<UICommonObject_ServantDetailSpCell>();
			// Creates one cell per LEVEL_UP_INFO entry, as children of the grid; later SetUp calls
			// keep this count and only re-run SetUp on each cell.
			GameObject	prefabSpCell = contentManager.GetResource<GameObject>("RES_ID_UICOMMONOBJECT_SERVANTDETAILSPCELL");

			for (int i = 0; i < _sInfo.LEVEL_UP_INFO.Count; ++i)
			{
                GameObject spCellObj = CreateWork(prefabSpCell, _spCellGrid.transform);
				UICommonObject_ServantDetailSpCell pSpCell	= spCellObj.GetComponent<UICommonObject_ServantDetailSpCell>();
				_ServantDetailSpcell.Add(pSpCell);
			}
		}

		// リスト内のサーバントディテールスプセルのスプライトを設定する
		for(int view = 0; view < _ServantDetailSpcell.Count; ++view)
		{
			// Each cell gets its index so it can draw its own level slot from the shared servant
			// info.
			_ServantDetailSpcell[view].SetUp(_sInfo, view);
		}

        // オプション情報の表示/非表示切替え
        bool isVisibleOption = isOptionUIEnabled;// 全ての情報が出ている時だけ表示する
        // With option UI off, both crystal tables are hidden and the whole crystal and sell-mode
        // block below is skipped.
        _tableCurrentCrystal.gameObject.SetActive(isVisibleOption);
        _tableCrystalView.gameObject.SetActive(isVisibleOption);

        if (isVisibleOption)
        {
            // クリスタル所持数設定
            updateCurrentTotalCrystalNum(haveDustPoint);

            // やめるボタンより左、使用するクリスタル数の表示と使用するボタンの表示設定
            bool isSellMode = (sellModeInfo != null && sellModeInfo.IsEnable);
            // Sell mode needs a non-null sellModeInfo with IsEnable set; it swaps the level-up
            // controls for the exchange view.
            _objLevelUpButtonUIRoot.SetActive(!isSellMode);
            _objSellModeView.gameObject.SetActive(isSellMode);
            if (isSellMode == false)
            {
                _btCrystal.gameObject.SetActive(!isMax);
                _objCrystalMax.SetActive(isMax);
                // Checked after SetActive(!isMax), so this is true exactly when the level is below
                // max.
                if (_btCrystal.gameObject.activeSelf)
                {
                    _btCrystal.enabled = isEnabled;
                    _btCrystal.SetState(_btCrystal.enabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
                    // A disabled button also dims the cost display to 0.7 alpha.
                    _objUseCrystal.alpha = _btCrystal.enabled ? 1.0f : 0.7f;

                    updateUseCrystalNum(useDustPoint, haveDustPoint, true);
                }
            }
            else
            {
                // クリスタル、制限時間表示
                bool isLimit        = (sellModeInfo.LimitNum <= 0 || sellModeInfo.RemainNum > 0);
                // isLimit is true when there is no limit (LimitNum of 0 or less) or uses remain;
                // for example, LimitNum 3 with RemainNum 0 disables the button and dims the view
                // to 0.5.
                bool isEnableSell   = (sellModeInfo.ExchangeCrystal > 0 && isLimit);

                // 交換ボタンが押せるかどうかの設定
                _btExchangeCrystal.enabled = isEnableSell;
                _btExchangeCrystal.SetState(isEnableSell ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
                _objSellModeView.alpha = isEnableSell ? 1.0f : 0.5f;

                // 制限時間クリスタル数の表示設定
                string limitDateText = string.Empty;
                if (sellModeInfo.LimitNum > 0)
                {
                    string colorCode = isLimit ? "FFFFFF" : "FF0000"; // 制限回数に達しているかどうか
                    // Adds an NGUI colour-tagged remaining-uses count, white while uses remain and
                    // red when none are left, then two spaces before the date; for example,
                    // RemainNum 2 gives "[FFFFFF]残り2回[-]  " followed by LimitDate.
                    limitDateText += "[" + colorCode + "]" + "残り" + sellModeInfo.RemainNum + "回" + "[-]" + "  ";
                }
                limitDateText += sellModeInfo.LimitDate;
                _labelExchangeLimitDate.text = limitDateText;
                _labelExchangeCrystalNum.text = sellModeInfo.ExchangeCrystal.ToString();
                // Label widths changed, so the table is flagged to lay itself out again.
                _tableExchangeCrystalNum.repositionNow = true;
            }

            _tableCrystalView.repositionNow = true;
        }

        // Empty page-jump text hides the button; otherwise only the label text is set here.
        if (SAUtility.IsNullOrEmpty(textPageJump))
        {
            _btPageJump.gameObject.SetActive(false);
        }
        else
        {
            _labelPageJump.text = textPageJump;
        }

		// テーブルを再配置する
		_spCellGrid.Reposition();
	}

	/// <summary>
	/// レベルとスプライトゲージ設定
	/// 注意：条件によっては同期処理ではないため、ServantDetailSpcell側での表示処理に時間差が出る可能性あり
	/// </summary>
	/// <param name="level">表示するレベル</param>
	/// <param name="maxLevel">最大レベル</param>
	/// <param name="getExp">表示するための現在の経験値</param>
	/// <param name="requireExp">レベルアップするための必要経験値</param>
	public void SetLevelUI(int level, int maxLevel, int getExp, int requireExp)
	{
		AppDebug.Log("SetLevelUI(" + level + ", " + maxLevel + ", " + getExp + ", " + requireExp + ")");

		// For example, requireExp 100 and getExp 40 give an interval of 60, "次まであと60Exp" and a
		// gauge of 0.4.
		int interval = requireExp - getExp;			// 次のレベルへのインターバル
		// Both numbers shown are one less than the inputs; level 3 of 10 displays "(2/9)".
		_labelLevel.text = string.Format("({0}/{1})", (level - 1).ToString(), (maxLevel - 1).ToString());

		// レベルがマックスの場合、Expゲージ値・経験値を通常と異なる扱い
		if (level >= maxLevel)
		{
			_labelExp.text = "(MAX)";
			// At max level the gauge is shown full no matter what the experience values are.
			_spGaugeSlider.value = 1;
		}
		else
		{
			_labelExp.text = string.Format("次まであと{0}Exp", interval.ToString());			
			_spGaugeSlider.value = (float)getExp / (float)requireExp;
		}
	}

	/// <summary>
	/// 現在の経験値をつかってレベルラベルを設定
	/// </summary>
	/// <param name="servantInfo">サーバント情報</param>
	private void initLevelUI(ParsedData_ServantUniq servantInfo)
	{
		// LEVEL役割見直しによる補正
		_labelLevel.text = string.Format("({0}/{1})", (servantInfo.LEVEL - 1).ToString(), (servantInfo.MAX_LEVEL - 1).ToString());

		// レベルがマックスの場合、Expゲージ値・経験値を通常と異なる扱い
		if (servantInfo.MAX_LEVEL == servantInfo.LEVEL)
		{
			_labelExp.text = "(MAX)";
		}
		else
		{
			// With no level-up entries, the next-level experience is left blank.
			if (servantInfo.LEVEL_UP_INFO.Count == 0)
			{
				_labelExp.text = string.Empty;
			}
			else
			{
				// LEVEL_UP_INFO is indexed by LEVEL - 1, so level 1 reads the first entry; for
				// example, REQUIRE_EXP 100 and INTERVAL_GET_EXP 25 show 75.
				int interval = servantInfo.LEVEL_UP_INFO[servantInfo.LEVEL - 1].REQUIRE_EXP - servantInfo.INTERVAL_GET_EXP;
				_labelExp.text = string.Format("次まであと{0}Exp", interval);
			}
		}

		// ゲージを初期化する
		if (servantInfo.MAX_LEVEL == servantInfo.LEVEL)
		{
			_spGaugeSlider.value = 1.0f;
		}
		else if (servantInfo.INTERVAL_GET_EXP == 0)
		{
			_spGaugeSlider.value = 0;
		}
		else
		{
			if (servantInfo.LEVEL_UP_INFO.Count > 0)
			{
				// Same entry as the label; 25 of 100 gives a gauge of 0.25.
				_spGaugeSlider.value = servantInfo.INTERVAL_GET_EXP / (float)servantInfo.LEVEL_UP_INFO[servantInfo.LEVEL - 1].REQUIRE_EXP;
			}
			else
			{
				_spGaugeSlider.value = 0;
			}
		}
	}

	#region レベルアップ演出

	/// <summary>
	/// レベルアップ演出開始
	/// </summary>
	public void AnimeLevelupPlay()
	{
		_isAnimeLevelup = true;
		// Expects _sInfo to already hold the raised level; with LEVEL 4 the effect is placed on
		// cell index 2.
		_effectLevelupRoot.transform.localPosition = _ServantDetailSpcell[_sInfo.LEVEL - 2].transform.localPosition;
	}

	/// <summary>
	/// レベルアップ演出更新
	/// </summary>
	public void AnimeLevelupUpdate()
	{
		// Redraws every cell from the shared _sInfo, so changes the caller has made to that object
		// appear during the effect.
		for (int view = 0; view < _ServantDetailSpcell.Count; ++view)
		{
			_ServantDetailSpcell[view].SetUp(_sInfo, view);
		}
	}

	/// <summary>
	/// レベルアップ演出終了
	/// </summary>
	public void AnimeLevelupFinish()
	{
		_isAnimeLevelup = false;
	}

	#endregion

	/// <summary>
	/// 表示クリスタルアイテム一式
	/// </summary>
	/// <param name="haveDustPoint">所持クリスタル</param>
	/// <param name="useDustPoint">変更クリスタル</param>
	/// <param name="isLevelMax">レベルがMaxかどうか</param>
	public void UpdateCrystalText(int haveDustPoint, int useDustPoint, bool isLevelMax)
	{
		// 現在の総クリスタル数設定
		updateCurrentTotalCrystalNum(haveDustPoint);
		// Passing !isLevelMax leaves the cost label untouched at max level.
		updateUseCrystalNum(useDustPoint, haveDustPoint,!isLevelMax);
	}

    #region 表示クリスタルアイテム関連

    /// <summary>
    /// 現在の総クリスタル数を更新
    /// </summary>
    /// <param name="totalNum"></param>
    private void updateCurrentTotalCrystalNum(int totalNum)
    {
        // 現在のクリスタル
        _labelCurrentCrystal.text = getPointUnitText(totalNum.ToString());
        // Flags the table to re-layout on its next update, since the label width may have changed.
        _tableCurrentCrystal.repositionNow = true;
    }

    /// <summary>
    /// 使用するクリスタル数を更新
    /// </summary>
    /// <param name="useNum"></param>
    /// <param name="totalNum"></param>
    /// <param name="isEnable"></param>
    private void updateUseCrystalNum(int useNum, int totalNum, bool isEnable)
    {
        // When disabled, the label and table keep whatever state they already had.
        if (!isEnable)
        {
            return;
        }

        _labelUseCrystal.text = getPointUnitText(useNum.ToString());
        _tableUseCrystal.gameObject.SetActive(true);
        _tableUseCrystal.repositionNow = true;
    }

    /// <summary>
    /// ポイント数を単位付きテキストで取得
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    private string getPointUnitText(string point)
    {
        // For example, "150" becomes "150個".
        return "{0}個".Replace("{0}", point);
    }

    #endregion

    /// <summary>
    /// メインテキスト
    /// (キャラクタフレーバーテキストや交換クリスタル制限時間表示など表示切替え)
    /// </summary>
    /// <param name="text"></param>
    public void setMainText(string text)
    {
        // Public so callers can show other text in the main label; SetUp calls it only when the
        // flavor text may be shown.
        _labelMainText.text = text;
    }
}
