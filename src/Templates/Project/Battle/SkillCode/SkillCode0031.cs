/*
 * Changes a character's attack count. The count comes from PARAM_1. AffectAction plays an effect
 * and sound on each target picked by AttachTargetFilter and gives it a copy, and AffectParam sets
 * ChangeAtkCount to the count.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0031
{
	/// <summary>
	/// 回数変化スキル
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
    /// 回数変化スキル
    /// </summary>
    public class Entity : Skill.EntityBase
    {
		#region Member
		private int _atkCount;
		#endregion

		#region Constructor
		/// <summary>
		/// 最初の生成
		/// </summary>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase) : base(owner, effBase)
		{
			// The count is read as is; zero and negative counts are kept.
			_atkCount = effBase.PARAM_1;
		}

		/// <summary>
		/// 投げられたターゲットに設定するためのコピーする用コンストラクタ
		/// </summary>
		public Entity(Entity entity, MGChrParam affectOwner) : base(entity, affectOwner)
		{
			_atkCount = entity._atkCount;
		}
		#endregion

		#region OverrideMethod
        public int AtkCount { get { return _atkCount; } }

        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.CONTINUES; } }
		protected override string GetDetailTextDelivered()
		{
			// The raw count follows the label, for example 攻撃回数3.
			string detailText = "攻撃回数" + _atkCount;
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
				// A positive count shows RES_ID_EF2014; zero or a negative count shows
				// RES_ID_EF2015.
				chr.playEffect(_atkCount > 0 ? "RES_ID_EF2014" : "RES_ID_EF2015");
				MGManager.PlaySound("RES_ID_SE_BATTLE_ABILITY_CHANGE_ATTACKOFNUMBER");
				chr.AddEntityCrone(new Entity(this, chr));
			}
			yield return MGManager.WaitTime(0.4f);
		}

		/// <summary>
		/// 対象のステータスにスキルの結果を反映する
		/// </summary>
		public override void AffectParam(MGSkillAffectedParam param)
		{
			// This uses set where the stat skills use add, passing the count unchanged, negative
			// values included.
			param.ChangeAtkCount.set(_atkCount);
		}
		#endregion
    }
}
