/*
 * Grants resistance to one status error. The Entity reads a STATUSERROR_CODE from the effect's
 * first parameter. Its AffectAction filters the supplied list through AttachTargetFilter, then
 * shows and logs the resistance on each target, plays the effect and sound, and attaches a copy of
 * the entity to that target. ExecuteAction only yields once, so all the work runs on the affect
 * path.
 */
using System;
using MGDef;
using MGDef.SKILL;
using Skill;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonLogic;
using SkillCode0020;

namespace SkillCode0061
{
	/// <summary>
	/// 状態異常効果（耐性付与）発生時のスキル発現エンティティ.
	/// </summary>
	public class Entity : EntityBase
	{
		/// <summary>状態異常コード.</summary>
		STATUSERROR_CODE _statusErrorDiv;

		/// <summary>
		/// Initializes a new instance of the <see cref="SkillCode0061.Entity"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="effBase">Eff base.</param>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
			: base(owner, effBase)
		{
			// PARAM_1 is turned into text and parsed, so a numeric parameter such as 3 becomes the
			// STATUSERROR_CODE whose underlying value is 3.
			_statusErrorDiv = (STATUSERROR_CODE)Enum.Parse(typeof(STATUSERROR_CODE), effBase.PARAM_1.ToString());
		}
		
		public Entity(Entity entity, MGChrParam affectOwner)
			:base(entity, affectOwner)
		{
			// Carries the code over so each clone attached to a target resists the same status
			// error as the granting entity.
			_statusErrorDiv = entity._statusErrorDiv;
		}
		
		/// <summary>状態異常コード.</summary>
		public STATUSERROR_CODE StatusErrorDiv	{ get { return _statusErrorDiv; } }
		
		public override ENDTIMING_MODE EndMode { get { return ENDTIMING_MODE.CONTINUES; } }
		
		/// <summary>
		/// 配布型スキルの詳細テキスト取得.
		/// </summary>
		/// <returns>The detail text delivered.</returns>
		protected override string GetDetailTextDelivered()
		{
			string detailStr = DetailText.getStatusErrorTypeWard(_statusErrorDiv) + "耐性";
			return detailStr;
		}
		
		/// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
		/// <param name="targetList">対象の敵または味方リスト</param>
		/// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
		public override IEnumerator ExecuteAction(List<MGChrParam> targetList ,int uniqId)
		{
			yield return 0;
		}
		
		/// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
		/// <param name="targetList">対象の敵または味方リスト</param>
		/// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
		public override IEnumerator AffectAction(List<MGChrParam> targetList ,int uniqId)
		{
			List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(AttachTargetFilter, Owner, targetList);
			
			foreach(MGChrParam target in targets){
				string detailStr = string.Empty;
				
				// For ALL, detailStr stays empty, so the floating text and the log line get no
				// wording. Any other code gets the status word followed by 耐性.
				if(_statusErrorDiv == STATUSERROR_CODE.ALL){
					target.CreateText(detailStr);
					MGManager.LogManager.AddBattleLog(Owner, target, detailStr, MGBattleLogManager.LOG_TYPE.ABILITY);
				} else {
					detailStr = DetailText.getStatusErrorTypeWard(_statusErrorDiv) + "耐性";
					target.CreateText(detailStr);
					MGManager.LogManager.AddBattleLog(Owner, target, detailStr, MGBattleLogManager.LOG_TYPE.ABILITY);
				}
				target.playEffect("RES_ID_EF2020");
				MGManager.PlaySound("RES_ID_SE_BATTLE_ABILITY_RESISTANCE");
				// Each target gets its own clone, owned by that target and keeping this entity's
				// parsed code.
				target.AddEntityCrone(new Entity(this, target));
			}
			
			// The 0.4 s wait runs once after the loop, so an empty target list still pauses.
			yield return new WaitForSeconds(0.4f);
		}
	}
}
