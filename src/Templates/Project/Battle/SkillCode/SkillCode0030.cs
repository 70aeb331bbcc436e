/*
 * Assigns a move type to the targets picked by AttachTargetFilter. The type comes from PARAM_1.
 * AffectAction plays an effect and gives each target a copy carrying the type, and the detail text
 * names it. ExecuteAction only yields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0030
{
	/// <summary>
	/// バトル開始時の後攻を発動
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
    /// タイプ変化スキル
    /// </summary>
    public class Entity : Skill.EntityBase
    {
		#region Member
		private MGDef.MOVE_TYPE _moveType;
		#endregion

		#region Constructor
		/// <summary>
		/// 最初の生成
		/// </summary>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase) : base(owner, effBase)
		{
			// Enum.Parse accepts a member name or an underlying number given as text; any other
			// text throws ArgumentException.
			_moveType = (MGDef.MOVE_TYPE)Enum.Parse(typeof(MGDef.MOVE_TYPE), effBase.PARAM_1.ToString());
		}

		/// <summary>
		/// 投げられたターゲットに設定するためのコピーする用コンストラクタ
		/// </summary>
		public Entity(Entity entity, MGChrParam affectOwner) : base(entity, affectOwner)
		{
			_moveType = entity._moveType;
		}
		#endregion

		#region OverrideMethod
        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.CONTINUES; } }
		protected override string GetDetailTextDelivered()
		{
            string detailText = MGDef.SKILL.DetailText.getMoveTypeWard(_moveType);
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
				chr.playEffect("RES_ID_EF2020");
				// No sound is played here, unlike the buff skills.
				chr.AddEntityCrone(new Entity(this, chr));
			}
			// One wait runs after all targets.
			yield return MGManager.WaitTime(0.4f);
		}
		#endregion
    }
}
