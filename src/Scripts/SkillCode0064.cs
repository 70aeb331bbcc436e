/*
 * Clears debuffs. It mirrors the buff-clearing skill, with the deleted division switched to
 * CODE0021_DEBUFF and different effect and sound resources. ExecuteAction filters the supplied
 * list to targets. On each target it deletes those entities, shows the generic skill wording, and
 * plays the heal effect and sound, then waits 0.4 s once. The Entity carries no parameters,
 * AffectAction only yields once, and EndMode reports EXECUTE.
 */
using MGDef;
using MGDef.SKILL;
using Skill;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonLogic;
using SkillCode0021;

namespace SkillCode0064
{
	/// <summary>
	/// デバフ解除.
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
namespace SkillCode0064
{
	/// <summary>
	/// デバフ解除発動時のスキル発現エンティティ.
	/// </summary>
	public class Entity : EntityBase
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="SkillCode0064.Entity"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="effBase">Eff base.</param>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
			: base(owner, effBase)
		{
		}
		
		public Entity(Entity entity, MGChrParam affectOwner)
			:base(entity, affectOwner)
		{
		}
		
		public override ENDTIMING_MODE EndMode { get { return ENDTIMING_MODE.EXECUTE; } }
		
		/// <summary>
		/// 配布型スキルの詳細テキスト取得.
		/// </summary>
		/// <returns>The detail text delivered.</returns>
		protected override string GetDetailTextDelivered()
		{
			// Fixed label; no effect parameter changes it.
			string detailStr = "デバフ解除";
			return detailStr;
		}
		
		/// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
		/// <param name="targetList">対象の敵または味方リスト</param>
		/// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
		public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
		{
			// Targets come from the filter applied to the supplied list, not from the list as
			// given.
			List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(AttachTargetFilter, Owner, targetList);
			
			foreach(MGChrParam target in targets) {
                // The only logic difference from the buff-clearing skill: this passes
                // CODE0021_DEBUFF instead of CODE0020_BUFF.
                target.DeleteSelectEntity(SKILL_EFFECT_DIV.CODE0021_DEBUFF);
				target.CreateText(DetailText.getSkillDetailStrWard(SkillEffectDiv));
				// Uses the same effect and sound resources as the status-error removal skill.
				target.playEffect("RES_ID_EF2003");
				MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_HEAL");
			}
			
			// One shared 0.4 s wait after every target is handled.
			yield return MGManager.WaitTime(0.4f);
		}
		
		/// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
		/// <param name="targetList">対象の敵または味方リスト</param>
		/// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
		public override IEnumerator AffectAction(List<MGChrParam> targetList ,int uniqId)
		{
			yield return 0;
		}
	}
}
