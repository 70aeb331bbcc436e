/*
 * Builds a parsed skill from server skill info. The division and timing enums come from the API
 * values' text form, an optional start-target filter is made, and each effect entry is turned into
 * a ParsedEffectMaster by getParsedEffectInfo. It also tracks how many more times the skill may
 * start, where a start count of zero means unlimited.
 */
using UnityEngine;
using System.Collections.Generic;
using MGDef; using SKILL = MGDef.SKILL;

namespace Skill
{
	/// <summary>
	/// 解析後スキルマスター
	/// </summary>
    public class ParsedSkillMasterBase
    {
		// プロパティ
		private int					_code;				///< スキル発動グループコード
		private SKILL.SKILL_DIV		_masterDiv;			///< スキル発動区分
		private SKILL.TIMING_CODE	_execTiming;		///< スキル発動タイミング
		private TargetFilter		_startTarget;		///< スキル発動ターゲット
		private int					_startCount;		///< スキル発動可能回数
		private bool				_isEternity;		///< スキル永続化フラグ
		private int					_maxChargeCount;	///< 最大チャージ数
		private List<ParsedEffectMaster> _effectList = new List<ParsedEffectMaster>();											///< スキル効果

		private string				_skillName = string.Empty;	///< スキル名
		private string				_skillDetail = string.Empty;///< スキル詳細

		// コンストラクタ
        public ParsedSkillMasterBase(MGChrParam owner, API_common.skillInfo info)
        {
			_code			= info.SKILL_GROUP_CODE;
			_masterDiv		= (SKILL.SKILL_DIV)System.Enum.Parse(typeof(SKILL.SKILL_DIV), info.SKILL_DIV.ToString());
			_execTiming		= (SKILL.TIMING_CODE)System.Enum.Parse(typeof(SKILL.TIMING_CODE), info.START_TIMING_DIV.ToString());

			// Without START_TARGET_INFO the start filter stays null, so StartFilter returns null.
			if(info.START_TARGET_INFO != null)
				_startTarget = new TargetFilter(info.START_TARGET_INFO);
			_skillName = !string.IsNullOrEmpty(info.SKILL_NAME) ? info.SKILL_NAME : string.Empty;
			_skillDetail	= info.SKILL_DETAIL;
			
			_startCount		= info.START_COUNT;
			// A zero start count from the server marks the skill as permanent; DecrementStartCount
			// then leaves the count untouched.
			_isEternity		= ((_startCount == 0) ? true : false);
			_maxChargeCount	= info.CHARGE_COUNT;

			// 効果
			foreach(var pram in info.SKILL_EFFECT_INFO)
			{
				var owner_copy = owner;
				ParsedEffectMaster effMaster = ParsedEffectMaster.getParsedEffectInfo(owner_copy, pram);
				// Entries for which no effect master is produced are dropped.
				if(effMaster != null)
					_effectList.Add(effMaster);
			}
        }

		// アクセサ
		public int Code
		{
			get { return _code; }
		}

		public SKILL.SKILL_DIV Div
		{
			get { return _masterDiv; }
		}

		public SKILL.TIMING_CODE StartTiming
		{
			get { return _execTiming; }
		}
		
		public TargetFilter StartFilter
		{
			get { return _startTarget; }
		}
		
		public string Name
		{
			get { return _skillName; }
		}
								
		public bool isCountOver
		{
			// True only for a limited skill that has been used up. START_COUNT 2 becomes 0 after
			// two DecrementStartCount calls and reports true; a skill parsed with 0 is permanent
			// and never reports true.
			get { return ((_startCount == 0) && !_isEternity) ? true : false; }
		}
		
		public int MaxChargeCount
		{
			get { return _maxChargeCount; }
		}
		
		public List<EntityBase> GetEntityList()
		{
			List<EntityBase> list = new List<EntityBase>();
			foreach(var e in _effectList)
				list.Add(e.GetEntityClone(null));
			return list;
		}
		
		// スキル詳細のコンバート
		public string GetDetailText()
		{
			return _skillDetail;
		}
		
		public void DecrementStartCount()
		{
			// Mathf.Max keeps the count from going below zero.
			if(!_isEternity)
				_startCount = Mathf.Max(0, _startCount-1);
		}
	}
}
