/*
 * Carries the data for a field placement. The Entity parses a PLACEMENT_ITEM_DIV from the first
 * parameter and a PLACEMENT_TYPE from the second, and exposes both through read-only properties.
 * Its own actions place nothing: ExecuteAction only waits 0.4 s, and AffectAction yields once. The
 * delivered detail text is empty, and EndMode reports EXECUTE.
 */
using System;
using MGDef;
using MGDef.SKILL;
using Skill;
using System.Collections;
using System.Collections.Generic;
using CommonLogic;
using UnityEngine;

namespace SkillCode0070
{
	/// <summary>
	/// フィールド設置.
	/// </summary>
	public class ParsedEffectMaster : Skill.ParsedEffectMaster
	{
		public ParsedEffectMaster()
		{
		}
		
		public override System.Type GetEntityType {
			get {
				return typeof(Entity);
			}
		}
	}
}
namespace SkillCode0070
{
	/// <summary>
	/// フィールド設置発動時のスキル発現エンティティ.
	/// </summary>
	public class Entity : EntityBase
	{
		/// <summary>設置アイテム区分.</summary>
		PLACEMENT_ITEM_DIV _placementItemDiv;
		
		/// <summary>設置タイプ.</summary>
		PLACEMENT_TYPE _placementType;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SkillCode0070.Entity"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="effBase">Eff base.</param>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
			: base(owner, effBase)
		{
			// Both parameters go through their text form, so a number in PARAM_1 or PARAM_2
			// becomes the enum value with that number.
			_placementItemDiv = (PLACEMENT_ITEM_DIV)Enum.Parse(typeof(PLACEMENT_ITEM_DIV), effBase.PARAM_1.ToString());
			// The two enums are read from different parameters and are independent of each other.
			_placementType    = (PLACEMENT_TYPE)Enum.Parse(typeof(PLACEMENT_TYPE), effBase.PARAM_2.ToString());
		}
		
		public Entity(Entity entity, MGChrParam affectOwner)
			:base(entity, affectOwner)
		{
			// The copying constructor keeps both values, so any clone describes the same
			// placement.
			_placementItemDiv = entity._placementItemDiv;
			_placementType = entity._placementType;
		}
		
		/// <summary>設置アイテム区分.</summary>
		public PLACEMENT_ITEM_DIV PlacementItemDiv	{get{return _placementItemDiv;}}
		
		/// <summary>設置タイプ.</summary>
		public PLACEMENT_TYPE PlacementType			{get{return _placementType;}}
		
		public override ENDTIMING_MODE EndMode { get { return ENDTIMING_MODE.EXECUTE; } }
		
		/// <summary>
		/// 配布型スキルの詳細テキスト取得.
		/// </summary>
		/// <returns>The detail text delivered.</returns>
		protected override string GetDetailTextDelivered()
		{
			// Empty on purpose of the code as written: no wording is derived from the placement
			// values.
			string detailStr = string.Empty;
			return detailStr;
		}
		
		/// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
		/// <param name="targetList">対象の敵または味方リスト</param>
		/// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
		public override IEnumerator ExecuteAction(List<MGChrParam> targetList ,int uniqId)
		{
			// The only work done at execution is this pause; the stored values are read only
			// through the properties.
			yield return MGManager.WaitTime(0.4f);
		}
		
		/// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
		/// <param name="targetList">対象の敵または味方リスト</param>
		/// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
		public override IEnumerator AffectAction(List<MGChrParam> targetList ,int uniqId)
		{
			// Yields once and changes nothing.
			yield return 0;
		}
	}
}
