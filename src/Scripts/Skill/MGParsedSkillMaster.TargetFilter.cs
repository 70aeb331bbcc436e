/*
 * Holds one skill's target selection rules, built from server target info or copied from another
 * filter, and answers questions about a candidate character. The info constructor converts each
 * API field to its enum through its text form and collects the unit type codes. The copy
 * constructor and setTargetDIV take every field and give the copy its own code list. GetDetailText
 * assembles a description from range, sort and target wording plus a count. Each is...Match method
 * tests one condition (unit type, attribute, status error or extension state) against an
 * MGChrParam.
 */
using UnityEngine;
using System.Collections.Generic;
using MGDef; using SKILL = MGDef.SKILL;

namespace Skill
{
    public class TargetFilter
    {
		// プロパティ
    	private SKILL.TARGET_DIV _targetDiv;
    	/// <summary>
    	/// Number of targets; GetDetailText shows it only when it is above zero and the target
    	/// division is not EXECUTE_UNIT.
    	/// </summary>
    	private int _targetCount;
    	private TARGET_RANGE _rangeDiv;
    	private SKILL.SORT_DIV _sortDiv;
    	/// <summary>
    	/// Unit type codes collected from UNIT_TYPE_GROUP_INFO; an empty list makes
    	/// isTriveCodeMatch return false.
    	/// </summary>
    	private List<int> _triveCode = new List<int>();
    	private SKILL.EXTENTION_VALUE _extentionValue;
    	private SKILL.STATUSERROR_CODE _statusErrorCode;
    	private ATTRIBUTE _attributeCode;
    	
    	/// <summary>
    	/// アクセス
    	/// </summary>
    	public MGDef.SKILL.TARGET_DIV TargetDIV	{get{ return _targetDiv;}}		///< 取得ターゲットの選定
    	public int TargetCount					{get{ return _targetCount;}}	///< 取得ターゲットの人数
    	public MGDef.TARGET_RANGE RangeDIV		{get{ return _rangeDiv;}}		///< 取得ターゲットの範囲区分
    	public MGDef.SKILL.SORT_DIV SortDIV		{get{ return _sortDiv;}}		///< 範囲取得時の選定方法
    	/// <summary>
    	/// Returns the filter's own list, not a copy, so adding to it changes this filter.
    	/// </summary>
    	public List<int> TriveCodeList			{get{ return _triveCode;}}		///< 所持コードのリスト
    	public MGDef.SKILL.EXTENTION_VALUE ExtentionDIV	{get{ return _extentionValue;}}///< 拡張コード
    	public MGDef.SKILL.STATUSERROR_CODE StatusErrorCode{get{ return _statusErrorCode;}}///< 状態異常のコード
    	public MGDef.ATTRIBUTE AttributeCode{get{ return _attributeCode;}}///< 属性のコード

        /// <summary>
        /// null用デフォルトコンストラクタ
        /// </summary>
        public TargetFilter()
        {
        }

        /// <summary>
        /// ターゲット情報の設定
        /// </summary>
        /// <param name="targetInfo">ターゲット情報</param>
        public TargetFilter(API_common.skillTargetInfo targetInfo)
        {
			// With null info every enum field stays at its zero value and the code list stays
			// empty, the same as the default constructor.
			if(targetInfo == null)
				return;
        	
        	// ターゲット
			_targetDiv		= (SKILL.TARGET_DIV)System.Enum.Parse(typeof(SKILL.TARGET_DIV), targetInfo.TARGET_DIV.ToString());
			_targetCount	= targetInfo.TARGET_COUNT;
			// Each enum field is converted from the API value's ToString through Enum.Parse, which
			// accepts a member name or a numeric string and throws when a name is not defined in
			// the target enum.
			_rangeDiv		= (TARGET_RANGE)System.Enum.Parse(typeof(TARGET_RANGE), targetInfo.TARGET_AREA_DIV.ToString());
			_sortDiv		= (SKILL.SORT_DIV)System.Enum.Parse(typeof(SKILL.SORT_DIV), targetInfo.SORT_DIV.ToString());
			_extentionValue	= (SKILL.EXTENTION_VALUE)System.Enum.Parse(typeof(SKILL.EXTENTION_VALUE), targetInfo.EXTENTION_VALUE.ToString());
			_statusErrorCode= (SKILL.STATUSERROR_CODE)System.Enum.Parse(typeof(SKILL.STATUSERROR_CODE), targetInfo.STATUS_ERROR_CODE.ToString());
			_attributeCode	= (ATTRIBUTE)System.Enum.Parse(typeof(ATTRIBUTE), targetInfo.ATTRIBUTE_CODE.ToString());
			
			// A missing group list leaves no codes; each entry adds its UNIT_TYPE_CODE, duplicates
			// included.
			if(targetInfo.UNIT_TYPE_GROUP_INFO != null)
			{
				foreach(var info in targetInfo.UNIT_TYPE_GROUP_INFO)
				{
					_triveCode.Add(info.UNIT_TYPE_CODE);
				}
			}
        }

        /// <summary>
        /// ターゲット情報の設定
        /// </summary>
        /// <param name="filter">ターゲット情報</param>
        public TargetFilter(TargetFilter filter)
        {
			_targetDiv		= filter._targetDiv;
			_targetCount	= filter._targetCount;
			_rangeDiv		= filter._rangeDiv;
			_sortDiv		= filter._sortDiv;
			_extentionValue	= filter._extentionValue;
			_statusErrorCode= filter._statusErrorCode;
			_attributeCode	= filter._attributeCode;
			// A new list is made so later changes to either filter's codes don't reach the other.
			_triveCode		= new List<int>(filter._triveCode);
        }
        
        /// <summary>
        /// ターゲット情報のセット
        /// </summary>
        /// <param name="targetFilter">ターゲット情報</param>
        public void setTargetDIV(TargetFilter targetFilter)
        {
			// Overwrites every field from the given filter, like the copy constructor but on an
			// existing instance.
			_targetDiv		= targetFilter.TargetDIV;
			_targetCount	= targetFilter.TargetCount;
			_rangeDiv		= targetFilter.RangeDIV;
			_sortDiv		= targetFilter.SortDIV;
			_extentionValue	= targetFilter.ExtentionDIV;
			_statusErrorCode= targetFilter.StatusErrorCode;
			_attributeCode	= targetFilter.AttributeCode;
			_triveCode		= new List<int>(targetFilter.TriveCodeList);
        }
        
        /// <summary>
        /// ターゲット詳細の取得
        /// </summary>
        /// <returns></returns>
        public string GetDetailText()
        {
			string ret = string.Empty;
			// The executing unit itself gets no range or sort wording. Otherwise, with count 3,
			// the text is range + sort + target wording followed by "3体".
			if(_targetDiv != SKILL.TARGET_DIV.EXECUTE_UNIT)
			{
				ret += SKILL.DetailText.getRangeDivWard(_rangeDiv);
				ret += SKILL.DetailText.getSortDivWard(_sortDiv);
			}
			
			ret += SKILL.DetailText.getTargetDivWard(_targetDiv);
			
			if(_targetDiv != SKILL.TARGET_DIV.EXECUTE_UNIT && _targetCount > 0)
				ret += _targetCount + "体";
			
			return ret;
        }

		/// <summary>
		/// 所持コード一致チェック
		/// </summary>
		/// <param name="prm"></param>
		/// <returns></returns>
		public bool isTriveCodeMatch(MGChrParam prm)
		{
			foreach(int trive in _triveCode)
			{
				// True as soon as any listed code equals any of the character's three unit types.
				if((trive == prm.UNIT_TYPE_1) ||
				   (trive == prm.UNIT_TYPE_2) ||
				   (trive == prm.UNIT_TYPE_3) )
					return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// 属性コード一致チェック
		/// </summary>
		/// <param name="prm"></param>
		/// <returns></returns>
		public bool isAttributeCodeMatch(MGChrParam prm)
		{
			// Compares the attribute enum's integer value with the character's Type.
			if((int)_attributeCode == prm.Type)
				return true;
			
			return false;
		}
		
		/// <summary>
        /// 状態異常のコードが一致しているか判定する
		/// </summary>
		/// <param name="prm"></param>
		/// <returns></returns>
		public bool isStatusErrorCodeMatch(MGChrParam prm)
		{
			// ALL matches any character holding an add-condition-error effect entity; any other
			// code asks the character for entities of that specific status error.
			if(_statusErrorCode == SKILL.STATUSERROR_CODE.ALL)
			{
				//状態異常になっている場合に効果を発揮
				List<EntityBase> entityList = prm.GetSelectEntity(SKILL.SKILL_EFFECT_DIV.CODE0060_ADD_CONDITIONERROR);
				return (entityList.Count > 0);
			}
			else
			{
				List<EntityBase> sym = prm.getHaveStatusError(_statusErrorCode);
				return sym.Count > 0;
			}
		}
		
		/// <summary>
		/// 拡張コードが一致しているか判定する
		/// </summary>
		/// <param name="prm"></param>
		/// <returns></returns>
		public bool isExtentionValueMatch(MGChrParam prm)
		{
			int playerId = 0;
			// Extension values other than the four cases below give false.
			switch(_extentionValue)
			{
				// 解放状態になっている
				case SKILL.EXTENTION_VALUE.AWAKE:
					return prm.IsAwake;
				
				// 今ターン動いている
				case SKILL.EXTENTION_VALUE.MOVED:
					// MOVED compares the character's DeckID with the id recorded for its side in
					// the current turn input; NO_MOVE is the exact opposite test.
					playerId = (prm.IsEnemy) ? MGManager.TurnInputData._enemyId : MGManager.TurnInputData._playerId;
					return prm.DeckID == playerId;
				
				// 今ターン動いていない
				case SKILL.EXTENTION_VALUE.NO_MOVE:
					playerId = (prm.IsEnemy) ? MGManager.TurnInputData._enemyId : MGManager.TurnInputData._playerId;
					return (prm.DeckID != playerId);

				// 封印状態になっている
				case SKILL.EXTENTION_VALUE.SEALED:
					// SEALED is judged by holding a CODE0040 shield entity.
					List<EntityBase> shieldEntity = prm.GetSelectEntity(SKILL.SKILL_EFFECT_DIV.CODE0040_SET_SHIELD);
					return shieldEntity.Count > 0;
			}
			
			return false;
		}
    }
}
