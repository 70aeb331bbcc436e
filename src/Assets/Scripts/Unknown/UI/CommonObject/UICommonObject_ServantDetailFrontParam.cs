/*
 * Fills the front page of a character detail view from one ParsedData_ServantUniq: name, stats,
 * attribute and rarity sprites, the level and exp gauge, charge skill and ability texts, a skin
 * carousel and a lock button. SetUp must run first, because it stores the content manager, the
 * character data and the skin switch action, and getSkinItemCode, initSkinList and
 * switchSkinCallback read these later. Two layouts share one object. ELEMENT 501 selects the hero
 * branch and any other value selects the servant branch, and each branch fills its own labels.
 * After SetUp, SetParam, SetLevelUI and PlayLevelupAnimationFront refresh stats or animate gains
 * without rebuilding anything.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using WeldaNex;
using UniRx;

public class UICommonObject_ServantDetailFrontParam : SACustomBehaviour
{
	public const int SP_GAUGE_WIDTH = 304;
	public const int SP_GAUGE_HEIGHT = 14;
	
	[SerializeField] private UILabel _labelName;

	[SerializeField] private UITexture _mainTextureServant;
	[SerializeField] private UIPanel _mainTextureMaskServant;
	[SerializeField] private UITexture _mainTextureBackServant;
	
	[SerializeField] private UITexture _mainTextureHero;
	[SerializeField] private UIPanel _mainTextureMaskHero;
	[SerializeField] private UITexture _mainTextureBackHero;

	public UITexture MainTextureServant { get { return _mainTextureServant; } }
	public UIPanel MainTextureMaskServant { get { return _mainTextureMaskServant; } }
	public UITexture MainTextureBackServant { get { return _mainTextureBackServant; } }

	public UITexture MainTextureHero { get { return _mainTextureHero; } }
	public UIPanel MainTextureMaskHero { get { return _mainTextureMaskHero; } }
	public UITexture MainTextureBackHero { get { return _mainTextureBackHero; } }

	[SerializeField] private UILabel _labelGreatAffinity;
	[SerializeField] private UILabel _labelGoodAffinity;
	[SerializeField] private UILabel _labelHp;
	[SerializeField] private UILabel _labelAttack;
	[SerializeField] private UILabel _labelSpeed;
	[SerializeField] private UILabel _labelCost;
	[SerializeField] private UILabel _labelCostMax;
	[SerializeField] private UISprite _spriteAttribute;
	[SerializeField] private UISprite _spriteRare;
	[SerializeField] private UISprite _spriteRareIcon;
	[SerializeField] private UISprite _sprMasteryLevel;
	[SerializeField] private UILabel _labelLevel;
	[SerializeField] private UILabel _labelExp;
	[SerializeField] private UISprite _spriteSpGauge;
	[SerializeField] private UISlider _SpGaugeSlider;
	[SerializeField] private UILabel _labelType;
	[SerializeField] private UILabel _labelFineAffinity;
	[SerializeField] private UILabel _labelAffinity;
	[SerializeField] private UILabel _labelSkillInfo;
	[SerializeField] private UILabel _labelAbilityInfo1;
	[SerializeField] private UILabel _labelAbilityInfo2;
	[SerializeField] private UILabel _labelFrontToBack;
	[SerializeField] private UIGrid _gridChargeSkillRoot;
	[SerializeField] private GameObject _iconChargeSkillCost;

	[SerializeField] private GameObject _objServant;
	[SerializeField] private GameObject _objHero;

	[SerializeField] private UIButton _btPageJumpHero;
	[SerializeField] private UILabel _labelPageJumpHero;
	[SerializeField] private UIButton _btnFrontToBackHero;

	[SerializeField] private UIButton _btPageJumpServant;
	[SerializeField] private UILabel _labelPageJumpServant;
	[SerializeField] private UIButton _btnFrontToBackServant;

	[SerializeField] private Tweener _objLevelupHp;
	[SerializeField] private Tweener _objLevelupAttack;
	[SerializeField] private Tweener _objLevelupSpeed;

	/// <summary>
	/// True when the character's ELEMENT is 501. It decides which of _objHero and _objServant is
	/// shown and which label set SetUp fills.
	/// </summary>
	private bool _isHero = false;
	[SerializeField] private UIButton _btDefaultSkin;
	[SerializeField] private UIButton _btShowSkinList;
	[SerializeField] private UIButton _btShowStatus;
	[SerializeField] private GameObject _objSkinView;
	[SerializeField] private UICenterOnChild _skinCenterOnChild;
	[SerializeField] private UIScrollView _skinScrollView;
	[SerializeField] private UIGrid _skinCellGrid;

	[SerializeField] private UIButton _btSearch;
	[SerializeField] private UIButton _btLockon;
	[SerializeField] private UISprite _sprLockon;

	/// <summary>
	/// The caller's handler for a picked skin. switchSkinCallback invokes it before the carousel
	/// recenters.
	/// </summary>
	private Action<API_common.skinInfo> _switchSkinAction = null;
	/// <summary>
	/// Stays null until the first SetUp that shows the carousel, and doubles as the marker that
	/// cells were built. Later SetUp calls therefore never create cells again, and initSkinList
	/// does nothing until then.
	/// </summary>
	private List<UIObjectCommon_SkinCell> _skinCellList = null;
	/// <summary>
	/// When true, both carousel toggle buttons stay hidden, and the list state is whatever
	/// switchSkinUIEnabled was last given.
	/// </summary>
	private bool _isShowSkinListFirst = false;

	private SAUIContentManager _contentManager = null;
	private ParsedData_ServantUniq _servantInfo = null;

	/// <summary>
	/// Must run before any member that reads _servantInfo. The charge and ability lists are fetched
	/// once and reused below, and switchSkinAction is later called with every skin chosen in a
	/// cell.
	/// </summary>
	public void SetUp(SAUIContentManager contentManager, ParsedData_ServantUniq servantInfo, bool isDetailButton, string textPageJump, bool isSkinListEnabled, bool isSwitchingSkinEnabled, Action<API_common.skinInfo> switchSkinAction, bool isShowSkinListFirst = false)
	{
		_contentManager = contentManager;
		_servantInfo = servantInfo;

		_switchSkinAction = switchSkinAction;
		_isShowSkinListFirst = isShowSkinListFirst;

		List<API_common.skillInfo> skillInfoChargeList = servantInfo.GetSelectSkillInfo(MGDef.SKILL.SKILL_DIV.CHARGE);
		List<API_common.skillInfo> skillInfoAbilityList = servantInfo.GetSelectSkillInfo(MGDef.SKILL.SKILL_DIV.ABILITY);

		// Both page jump buttons share one text. With null or empty text they are hidden, and
		// their labels keep whatever they held before.
		bool isEnableTextPageJump = (SAUtility.IsNullOrEmpty(textPageJump) == false);
		if( isEnableTextPageJump )
		{
			_labelPageJumpHero.text = textPageJump;
			_labelPageJumpServant.text = textPageJump;
		}
		_btPageJumpHero.gameObject.SetActive(isEnableTextPageJump);
		_btPageJumpServant.gameObject.SetActive(isEnableTextPageJump);

		_isHero = (servantInfo.ELEMENT == 501);

		setCharaName(servantInfo.Name);
		_labelHp.text = servantInfo.ChrInfo.TOTAL_HP.ToString();
		_labelAttack.text = servantInfo.ChrInfo.TOTAL_ATTACK.ToString();
		// TOTAL_SPEED is in tenths: 123 splits into 12 and 3, giving "12.3". For 120 the remainder
		// 0 is written as "0", giving "12.0".
		_labelSpeed.text = (servantInfo.ChrInfo.TOTAL_SPEED/ 10).ToString() + "." + ((servantInfo.ChrInfo.TOTAL_SPEED % 10) == 0 ? "0" : (servantInfo.ChrInfo.TOTAL_SPEED % 10).ToString());
		// The attribute id is padded to two digits, so ATTRIBUTE 3 asks for
		// CommonUI_ico_attribute_03.
		_spriteAttribute.spriteName = string.Format("CommonUI_ico_attribute_{0:00}", servantInfo.ATTRIBUTE);
		_spriteAttribute.MakePixelPerfect();
		// Applied after MakePixelPerfect, so this 1.3 scale is the value that remains on the
		// sprite.
		_spriteAttribute.transform.localScale = Vector3.one * 1.3f;

		if( _isHero )
		{
			_spriteRare.gameObject.SetActive(false);
			_spriteRareIcon.gameObject.SetActive(false);

			_objHero.SetActive(true);
			_objServant.SetActive(false);

			// The hero layout shows a mastery sprite named from ChrInfo.LEVEL padded to two digits
			// instead of a level gauge. For example, level 4 gives CommonUI_ico_mastery_04.
			_sprMasteryLevel.spriteName = "CommonUI_ico_mastery_" + servantInfo.ChrInfo.LEVEL.ToString("00");
		}
		else
		{
			_objHero.SetActive(false);
			_objServant.SetActive(true);

			// RARE is divided by ten with integer division, so RARE 35 loads
			// RES_ID_COMMONUI_ICO_RARE_03. Both sprites arrive asynchronously and are applied
			// inside the subscription, which can happen after SetUp has returned.
			SAResourceManager.LoadSpritePairAsObservable("RES_ID_COMMONUI_ICO_RARE_0" + servantInfo.RARE / 10).Subscribe(spritePair => {
				spritePair.SetSprite(_spriteRare);
				_spriteRare.MakePixelPerfect();
			});
			SAResourceManager.LoadSpritePairAsObservable("RES_ID_COMMONUI_ICO_RARE_01_0" + servantInfo.RARE / 10).Subscribe(spritePair => {
				spritePair.SetSprite(_spriteRareIcon);
				_spriteRareIcon.MakePixelPerfect();
				_spriteRareIcon.transform.localScale = Vector3.one * 0.75f;
			});
			
			// Only servants get the exp gauge, and getRequireExp supplies the required exp from
			// LEVEL_UP_INFO.
			SetLevelUI(servantInfo.LEVEL, servantInfo.MAX_LEVEL, servantInfo.INTERVAL_GET_EXP, servantInfo.LEVEL_UP_INFO);
		}
		
		// The servant branch below overwrites this text with GetUnitTypeName, so only heroes keep
		// UNIT_TYPE_NAME_1.
		_labelType.text = servantInfo.UNIT_TYPE_NAME_1;
		AppDebug.Log("_labelType.text = " + _labelType.text);

		if (0 < skillInfoChargeList.Count) {
			_labelSkillInfo.text = skillInfoChargeList.First().SKILL_DETAIL;
			// Adds cost icons until the grid holds CHARGE_COUNT children. Because existing
			// children are counted, repeated SetUp calls do not stack icons: CHARGE_COUNT 3 with
			// one icon already present adds two icons and then breaks.
			for (int i = 0; i < skillInfoChargeList.First().CHARGE_COUNT; i++) {
				int childCount = _gridChargeSkillRoot.GetChildList().Count;
				if( skillInfoChargeList.First().CHARGE_COUNT <= childCount ) break;
				_gridChargeSkillRoot.AddChild(SACustomBehaviour.CreateWork(_iconChargeSkillCost, _gridChargeSkillRoot.transform).transform);
			}
		}
		else {
			_labelSkillInfo.text = "-";
		}
			
		// Only the first and last abilities are shown. A single ability fills the first label and
		// leaves "-" in the second, and with three or more the middle ones are skipped.
		if (0 < skillInfoAbilityList.Count) {
			_labelAbilityInfo1.text = skillInfoAbilityList.First().SKILL_DETAIL;
		}
		else {
			_labelAbilityInfo1.text = "-";
		}

		if (1 < skillInfoAbilityList.Count) {
			_labelAbilityInfo2.text = skillInfoAbilityList.Last().SKILL_DETAIL;
		}
		else {
			_labelAbilityInfo2.text = "-";
		}
		
		if (_isHero) {
			_labelFrontToBack.text = "ガーディアン";
			_labelCostMax.text = servantInfo.COST.ToString();
			// The cost is placed with Replace rather than string.Format, so FINE_AFFINITY_COST_1
			// of 2 yields "◎-2".
			_labelGreatAffinity.text = "◎-{0}".Replace("{0}", servantInfo.FINE_AFFINITY_COST_1.ToString());
			_labelGoodAffinity.text = "○-{0}".Replace("{0}", servantInfo.AFFINITY_COST_1.ToString());
			_labelFineAffinity.text = servantInfo.UNIT_TYPE_NAME_1;
			// UNIT_TYPE_NAME_3 is appended after a slash only when it is not empty.
			_labelAffinity.text = servantInfo.UNIT_TYPE_NAME_2 + ((servantInfo.UNIT_TYPE_NAME_3 != string.Empty)? "/" + servantInfo.UNIT_TYPE_NAME_3 : string.Empty);
			
		}
		else {
			// Without a detail button, or in tutorial mode, the front-to-back buttons are hidden.
			// The page jump buttons then move to x = 0, keeping their y, to take the freed space.
			if( !isDetailButton || AppTutorialManager.Instance.IsTutorialMode ) {
				_btnFrontToBackHero.gameObject.SetActive(false);
				_btPageJumpHero.gameObject.transform.localPosition = new Vector3(0.0f, _btPageJumpHero.gameObject.transform.localPosition.y, 0.0f);
				_btnFrontToBackServant.gameObject.SetActive(false);
				_btPageJumpServant.gameObject.transform.localPosition = new Vector3(0.0f, _btPageJumpServant.gameObject.transform.localPosition.y, 0.0f);
			}

			_labelCost.text = servantInfo.COST.ToString();
			_labelType.text = servantInfo.GetUnitTypeName();
		}

		//---------------
		// スキン機能 ここから
		//----------------

		int usedSkin = getSkinItemCode( servantInfo.ChrInfo.SKIN_ITEM_CODE );

		// On the first call _skinCellList is still null, so this only sets the default-skin
		// button's colour. On later calls it also refreshes the existing cells.
		setCurrentSkin( servantInfo.ChrInfo );
		// The carousel needs the caller's permission, more than one skin and no tutorial mode. A
		// single skin leaves nothing to switch between.
		var isSp = isSkinListEnabled && servantInfo.ChrInfo.SKIN_LIST.Count > 1 && !AppTutorialManager.Instance.IsTutorialMode;
		if( isSp ) {

			if( _skinCellList == null ) {

				// カテゴリボタンをアクティブに
				_objSkinView.SetActive(true);

				_skinCellList = new List<UIObjectCommon_SkinCell>();

				GameObject objSpCellPrefab = contentManager.GetResource<GameObject>("RES_ID_UIOBJECTCOMMON_SKINCELL");
				int row = 0;
				servantInfo.ChrInfo.SKIN_LIST.ForEach( skinInfo => {
					UIObjectCommon_SkinCell skinCell = SACustomBehaviour.CreateWork(objSpCellPrefab, _skinCellGrid.transform).GetComponent<UIObjectCommon_SkinCell>();
					// row numbers the cells from 0 in SKIN_LIST order. OWNER_GET_DIV equal to 1 is
					// passed as a flag, and switchSkinCallback is handed to every cell.
					skinCell.SetUp( contentManager, skinInfo, usedSkin, switchSkinCallback, servantInfo.ChrInfo.OWNER_GET_DIV == 1, _servantInfo.ChrInfo.ITEM_CODE, row++, isSwitchingSkinEnabled );
					_skinCellList.Add(skinCell);
				} );

				// リセット
				_skinCellGrid.repositionNow = true;
				// The grid layout and scroll reset run before centering so that the target cell is
				// at its final position.
				_skinCellGrid.Reposition();
				_skinScrollView.ResetPosition();

				// 真ん中へ
				int firstCellIndex = _skinCellList.FindIndex( cell => { return cell.SkinInfo.FILE_PATH == servantInfo.ChrInfo.FILE_PATH; } );
				// If the current FILE_PATH matches no cell, the first cell is used. That cell
				// exists because more than one skin is required above.
				if( firstCellIndex < 0 ) {
					firstCellIndex = 0;
				}
				// CenterOnDirect jumps without animation, unlike the CenterOn used in
				// switchSkinCallback when a skin is picked.
				_skinCenterOnChild.Recenter(false);
				_skinCenterOnChild.CenterOnDirect( _skinCellList[firstCellIndex].gameObject.transform );

				// リストの表示切り替え
				switchSkinUIEnabled(_isShowSkinListFirst);
			}
		}
		else {
			// カテゴリボタンを非アクティブに
			_objSkinView.SetActive(false);
			// Without a carousel neither toggle button has anything to switch, so both are hidden.
			_btShowSkinList.gameObject.SetActive(false);
			_btShowStatus.gameObject.SetActive(false);
		}

		//-----------
		// スキン機能 ここまで
		//------------

		// 検索ボタン
		_btSearch.gameObject.SetActive(!AppTutorialManager.Instance.IsTutorialMode);

		// ロックボタン
		setUpLockonButton( servantInfo.ChrInfo.OWNER_LOCK_FLG );
	}

	/// <summary>
	/// Refreshes the stat labels and the gauge with plain values. spd is in tenths, so 57 shows
	/// "5.7".
	/// </summary>
	public void SetParam(int hp, int atk, int spd, int level, int maxLevel, int getExp, int requieExp)
	{
		_labelHp.text = hp.ToString();
		_labelAttack.text = atk.ToString();
		_labelSpeed.text = (spd *0.1f).ToString("0.0");
		
		SetLevelUI(level, maxLevel, getExp, requieExp);
	}
	
	/// <summary>
	/// Same as the overload above, but looks up the required exp for level in levelUpInfo through
	/// getRequireExp.
	/// </summary>
	public void SetParam(int hp, int atk, int spd, int level, int maxLevel, int getExp, List<API_common.levelUpInfo> levelUpInfo)
	{
		SetParam(hp, atk, spd, level, maxLevel, getExp, getRequireExp(level, levelUpInfo));
	}

	/// <summary>
	/// getExp and requireExp are treated as progress within the current level. getExp 30 with
	/// requireExp 120 shows 次まであと90Exp and sets the slider to 0.25.
	/// </summary>
	public void SetLevelUI(int level, int maxLevel, int getExp, int requireExp)
	{
		// The remaining exp feeds the label below. Level and max level are both shown minus one,
		// so level 3 of 10 reads "(2/9)".
		int nextLevelExp = requireExp - getExp;

		//レベルは現在レベル/最大レベル
		_labelLevel.text = string.Format("({0}/{1})", (level-1).ToString(), (maxLevel-1).ToString());
		//経験値は次またはMAX表記
		if( level >= maxLevel )
		{
			// At or above max level the slider is full and no remaining exp is shown.
			_labelExp.text = "(MAX)";
			_SpGaugeSlider.value = 1f;
		}
		else
		{
			_labelExp.text = string.Format("次まであと{0}Exp", nextLevelExp.ToString()) ;
			_SpGaugeSlider.value = (float)getExp/(float)requireExp;
		}
	}

	public void SetLevelUI(int level, int maxLevel, int getExp, List<API_common.levelUpInfo> levelUpInfo)
	{
		SetLevelUI(level, maxLevel, getExp, getRequireExp(level, levelUpInfo));
	}

	/// <summary>
	/// Clamps level to 1..Count and returns REQUIRE_EXP at index level - 1. With five entries,
	/// level 3 reads index 2, level 9 reads index 4 and level 0 reads index 0. An empty list
	/// returns 0.
	/// </summary>
	public int getRequireExp(int level, List<API_common.levelUpInfo> levelUpInfo) {
		AppDebug.Log("levelUpInfo.Count = " + levelUpInfo.Count);
		if (levelUpInfo.Count <= 0) {
			return 0;
		}
		
		if (level <= 0) {
			level = 1;
		}
		else if (level > levelUpInfo.Count) {
			level = levelUpInfo.Count;
		}
		
		AppDebug.Log("level = " + level);
		AppDebug.Log("levelUpInfo[" + (Mathf.Max(0, level - 1)) + "].REQUIRE_EXP = " + levelUpInfo[Mathf.Max(0, level - 1)].REQUIRE_EXP);
		return levelUpInfo[Mathf.Max(0, level - 1)].REQUIRE_EXP;
	}
	
	/// <summary>
	/// Only positive gains are shown. Each label is reset to zero alpha and its object activated
	/// before the StateStart tween plays, so a repeat starts from the same state. spd is in tenths,
	/// so 5 shows "+0.5".
	/// </summary>
	public void PlayLevelupAnimationFront(int hp, int atk, int spd)
	{
		if (0 < hp) {
			var label = _objLevelupHp.gameObject.GetComponent<UILabel>();
			label.text = "+" + hp.ToString();
			label.alpha = 0f;
			_objLevelupHp.gameObject.SetActive(true);
			_objLevelupHp.Play("StateStart");
		}
		
		if (0 < atk) {
			var label = _objLevelupAttack.gameObject.GetComponent<UILabel>();
			label.text = "+" + atk.ToString();
			label.alpha = 0f;
			_objLevelupAttack.gameObject.SetActive(true);
			_objLevelupAttack.Play("StateStart");
		}
		
		if (0 < spd) {
			var label = _objLevelupSpeed.gameObject.GetComponent<UILabel>();
			label.text = "+" + (spd * 0.1f).ToString("0.0");
			label.alpha = 0f;
			_objLevelupSpeed.gameObject.SetActive(true);
			_objLevelupSpeed.Play("StateStart");
		}
	}

	/// <summary>
	/// Shows or hides the carousel. Unless _isShowSkinListFirst is set, exactly one toggle button
	/// is visible: show-list while the carousel is hidden, show-status while it is visible. With
	/// the flag set, both stay hidden.
	/// </summary>
	public void switchSkinUIEnabled( bool isSkinListEnabled ) {
		
		_objSkinView.SetActive(isSkinListEnabled);
		
		_btShowSkinList.gameObject.SetActive( !_isShowSkinListFirst && !_objSkinView.activeSelf);
		_btShowStatus.gameObject.SetActive( !_isShowSkinListFirst && _objSkinView.activeSelf);

	}

	/// <summary>
	/// キャラ名のラベル設定
	/// </summary>
	public void setCharaName( string text ) {
		_labelName.text = text;
	}

	/// <summary>
	/// 利用するスキンの設定
	/// </summary>
	public void setCurrentSkin( API_common.charaInfo charaInfo ) {

		// デフォルトかどうか
		var isDefault = charaInfo.FILE_PATH == charaInfo.ITEM_CODE.ToString();
		// The skin counts as default when FILE_PATH equals ITEM_CODE as text. In that case the
		// default button's sprite turns gray, otherwise white.
		_btDefaultSkin.gameObject.GetComponentInChildren<UISprite>().color = isDefault ? Color.gray : Color.white;

		// スキンリスト
		initSkinList();
	}

	/// <summary>
	/// スキンリストを初期化
	/// </summary>
	public void initSkinList() {
		
		// Does nothing until SetUp has built the cells.
		if( _skinCellList == null ) {
			return;
		}
			
		_skinCellList.ForEach( skinCell => {
			// Every cell receives the same current skin code, with 0 resolved through
			// getSkinItemCode.
			skinCell.SetUp( getSkinItemCode( _servantInfo.ChrInfo.SKIN_ITEM_CODE ));
		});
	}

	/// <summary>
	/// スキンのコードを返す
	/// </summary>
	public int getSkinItemCode( int skinItemCode ) {

		// デフォルトの場合は、通常のコードを入れる
		if( skinItemCode == 0 ) {
			// SKIN_ITEM_CODE 0 resolves to the character's own ITEM_CODE. This reads _servantInfo,
			// so SetUp must have run first.
			return _servantInfo.ChrInfo.ITEM_CODE;
		}

		return skinItemCode;
	}

	/// <summary>
	/// Handed to each skin cell. The caller's action runs first, even when skinInfo is null. Only a
	/// non-null skin scrolls the carousel, with animation, to the cell whose FILE_PATH matches, or
	/// to the first cell when none matches.
	/// </summary>
	private void switchSkinCallback( API_common.skinInfo skinInfo ) {

		_switchSkinAction( skinInfo );

		if( skinInfo != null ) {

			int targetCellIndex = _skinCellList.FindIndex( cell => { return cell.SkinInfo.FILE_PATH == skinInfo.FILE_PATH; } );
			if( targetCellIndex < 0 ) {
				targetCellIndex = 0;
			}
			_skinCenterOnChild.CenterOn( _skinCellList[targetCellIndex].gameObject.transform );
		}
	}

	/// <summary>
	/// ロックボタンのセットアップ
	/// </summary>
	public void setUpLockonButton( int lockFlg ) {

		// isSearch holds the tutorial flag. In tutorial mode the lock button is hidden and its
		// sprite is left unchanged.
		var isSearch = AppTutorialManager.Instance.IsTutorialMode;

		_btLockon.gameObject.SetActive( !isSearch );
		
		if( isSearch ) {
			return;
		}

		// lockFlg 1 shows the on sprite, and any other value shows the off sprite.
		_sprLockon.spriteName = (lockFlg == 1) ? "CharaFormationScreen_btn_06_on" : "CharaFormationScreen_btn_06_off";
	}
}
