/*
 * Heals HP. ExecuteAction restores _hpParam HP to every target picked by AttachTargetFilter and
 * writes one battle log entry per target. When allies were healed, it then adds the summed amount
 * once as RECOVERY_HP mastery. AffectAction heals nothing: it plays the effect and sound and gives
 * each target a copy of this entity.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0022
{
	/// <summary>
	/// HP回復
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
    /// HP回復
    /// </summary>
    public class Entity : Skill.EntityBase
    {
		#region Member
        private int _hpParam;
		#endregion

		#region Constructor
		/// <summary>
		/// 最初の生成
		/// </summary>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase) : base(owner, effBase)
		{
			_hpParam = effBase.PARAM_1;
		}

		/// <summary>
		/// 投げられたターゲットに設定するためのコピーする用コンストラクタ
		/// </summary>
		public Entity(Entity entity, MGChrParam affectOwner) : base(entity, affectOwner)
		{
			_hpParam = entity._hpParam;
		}
		#endregion

		#region OverrideMethod
        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.EXECUTE; } }
		protected override string GetDetailTextDelivered()
		{
			string detailText = string.Empty;
            // The text is empty when the amount is zero or below.
            if (_hpParam > 0) detailText += "HP+" + _hpParam;
			return detailText;
		}

		/// <summary>
		/// アクション発動
		/// </summary>
		public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
		{
			List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(AttachTargetFilter, Owner, targetList, true, false);

            int masteryValue = 0;
			foreach (MGChrParam chr in targets)
			{
                chr.playEffect("RES_ID_EF2003");
                MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_HEAL");
                chr.RecoveryHp(_hpParam);
				MGManager.LogManager.AddBattleLog(Owner, chr, "回復(" + _hpParam + ")", MGBattleLogManager.LOG_TYPE.ABILITY);
                // Only non-enemy targets count, and each adds the configured amount: 50 HP on two
                // allies and one enemy adds 100.
                if (!chr.IsEnemy) masteryValue += _hpParam;
			}
            // This is skipped when only enemies were healed or the amount is not positive. The
            // points are always filed under BattleType.PvP.
            if (masteryValue > 0) MGManager.MasteryManager.AddMasteryPoint(MGDef.MASTERY_DIV.RECOVERY_HP, Competition_Data.BattleType.PvP, masteryValue);
			yield return MGManager.WaitTime(0.4f);
		}

		/// <summary>
		/// アクション効果範囲発動
		/// </summary>
		public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId)
		{
			List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(AttachTargetFilter, Owner, targetList, true, false);

			foreach (MGChrParam chr in targets)
			{
                chr.playEffect("RES_ID_EF2003");
                MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_HEAL");
				// A copy is handed over without any healing taking place here.
				chr.AddEntityCrone(new Entity(this, chr));
			}
			// yield return 0 in a Unity coroutine resumes on the next frame, without the 0.4f wait
			// that ExecuteAction uses.
			yield return 0;
		}
		#endregion
    }
}
