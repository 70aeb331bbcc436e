/*
 * Replaces the target filter of the characters picked by AttachTargetFilter. The entity has no
 * fields of its own; its data is RefarenceTargetCode from the base class. AffectAction plays an
 * effect and sound and gives each target a copy, and AffectParam places RefarenceTargetCode in
 * CHANGE_TARGET_FILTER.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0032
{
	/// <summary>
	/// ターゲット変更
	/// </summary>
	public class ParsedEffectMaster : Skill.ParsedEffectMaster
	{
		public ParsedEffectMaster() { }

		/// <summary>
		/// 実態Entityの取得
		/// </summary>
		public override Type GetEntityType
		{
			get { return typeof(Entity); }
		}
	}

    /// <summary>
    /// ターゲット変更
    /// </summary>
    public class Entity : Skill.EntityBase
    {
		#region Member
        #endregion
		
		#region Constructor
		/// <summary>
		/// 最初の生成
		/// </summary>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase) : base(owner, effBase) { }

		/// <summary>
		/// 投げられたターゲットに設定するためのコピーする用コンストラクタ
		/// </summary>
		public Entity(Entity entity, MGChrParam affectOwner) : base(entity, affectOwner) { }
		#endregion

		#region OverrideMethod
        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.CONTINUES; } }
		protected override string GetDetailTextDelivered()
		{
			string detailText = string.Empty;
			// Each division adds its word only when its numeric value is above zero, so a code
			// with all three at zero gives an empty text.
			if ((int)RefarenceTargetCode.RangeDIV > 0) detailText += MGDef.SKILL.DetailText.getRangeDivWard(RefarenceTargetCode.RangeDIV);
			if ((int)RefarenceTargetCode.SortDIV > 0) detailText += MGDef.SKILL.DetailText.getSortDivWard(RefarenceTargetCode.SortDIV);
			if ((int)RefarenceTargetCode.TargetDIV > 0) detailText += MGDef.SKILL.DetailText.getTargetDivWard(RefarenceTargetCode.TargetDIV);
			return detailText;
		}

		/// <summary>
		/// アクション発動
		/// </summary>
		public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
		{
			yield return 0;
		}

		/// <summary>
		/// アクション効果範囲発動
		/// </summary>
		public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId)
		{
			List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(AttachTargetFilter, Owner, targetList, true, false);

			foreach (MGChrParam chr in targets)
			{
				chr.playEffect("RES_ID_EF2019");
				MGManager.PlaySound("RES_ID_SE_BATTLE_ABILITY_CHANGE");
				// The copy constructor passes nothing beyond what the base class copies.
				chr.AddEntityCrone(new Entity(this, chr));
			}
			yield return MGManager.WaitTime(0.4f);
		}

		/// <summary>
		/// 対象のステータスにスキルの結果を反映する
		/// </summary>
		public override void AffectParam(MGSkillAffectedParam param)
		{
			// This is a plain assignment, so it replaces any filter already on param rather than
			// adding to it.
			param.CHANGE_TARGET_FILTER = RefarenceTargetCode;
		}
		#endregion
    }
}
