/*
 * An entity with no data and no actions of its own. The constructors pass straight to
 * Skill.EntityBase, both coroutines only yield 0, AffectParam is empty and the detail text is an
 * empty string. Beyond what Skill.EntityBase supplies, it performs nothing when run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0033
{
	/// <summary>
	/// 無効化スキル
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
    /// 無効化スキル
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
			return detailText;
		}

		/// <summary>
		/// アクション発動
		/// </summary>
		public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
		{
			// yield return 0 in a Unity coroutine resumes on the next frame, so callers get a
			// finished action with no effects.
			yield return 0;
		}

		/// <summary>
		/// アクション効果範囲発動
		/// </summary>
		public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId)
		{
			yield return 0;
		}

		/// <summary>
		/// 対象のステータスにスキルの結果を反映する
		/// </summary>
		public override void AffectParam(MGSkillAffectedParam param)
		{
		}
		#endregion
    }
}
