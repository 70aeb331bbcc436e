/*
 * Adds fixed amounts to the total HP, ATK and SPD of each target picked by AttachTargetFilter. The
 * amounts come from PARAM_1 to PARAM_3 and are applied directly in ExecuteAction. AffectAction and
 * AffectParam do nothing and no copies are attached.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0024
{
	/// <summary>
	/// パラメータ加算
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
    /// パラメータ加算
    /// </summary>
    public class Entity : Skill.EntityBase
    {
		#region Member
        /// <summary>
        /// Only positive values have any effect; zero or negative ones are skipped in both the text
        /// and ExecuteAction.
        /// </summary>
        private int _hpParam;
        private int _atkParam;
        private int _spParam;
		#endregion
		
		#region Constructor
		/// <summary>
		/// 最初の生成
		/// </summary>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase) : base(owner, effBase)
		{
			_hpParam = effBase.PARAM_1;
			_atkParam = effBase.PARAM_2;
			_spParam = effBase.PARAM_3;
		}

		/// <summary>
		/// 投げられたターゲットに設定するためのコピーする用コンストラクタ
		/// </summary>
		public Entity(Entity entity, MGChrParam affectOwner) : base(entity, affectOwner)
		{
			_hpParam = entity._hpParam;
			_atkParam = entity._atkParam;
			_spParam = entity._spParam;
		}
		#endregion

		#region OverrideMethod
        /// <summary>効果HP</summary>
        public int HpParam { get { return _hpParam; } }
        /// <summary>効果ATK</summary>
        public int AtkParam { get { return _atkParam; } }
        /// <summary>効果SP</summary>
        public int SpdParam { get { return _spParam; } }
        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.EXECUTE; } }
		protected override string GetDetailTextDelivered()
		{
			string detailText = string.Empty;
            // HP 100 and ATK 20 give 最大HP100に指定とATK20に指定; the text names the amount, not the
            // resulting total.
            if (_hpParam > 0) detailText += "最大HP" + _hpParam + "に指定";
            if (_atkParam > 0)
            {
                if (!string.IsNullOrEmpty(detailText)) detailText += "と";
                detailText += "ATK" + _atkParam + "に指定";
            }
            if (_spParam > 0)
            {
                if (!string.IsNullOrEmpty(detailText)) detailText += "と";
                detailText += "SPD" + _spParam + "に指定";
            }
			return detailText;
		}

		/// <summary>
		/// アクション発動
		/// </summary>
		public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
		{
			List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(AttachTargetFilter, Owner, targetList, true, false);

			foreach (MGChrParam chr in targets)
			{
				//effectの読み込み
                chr.playEffect("RES_ID_EF2016");

                // Each amount is added to the current total: TOTAL_ATTACK 120 with an amount of 30
                // becomes 150, and a second run makes it 180.
                if (_atkParam > 0) chr.TOTAL_ATTACK += _atkParam;
                if (_spParam > 0) chr.TOTAL_SPEED += _spParam;
                // Only TOTAL_HP changes; current HP is not touched here.
                if (_hpParam > 0) chr.TOTAL_HP += _hpParam;
			}
			// One wait runs after all targets.
			yield return MGManager.WaitTime(0.4f);
		}

		/// <summary>
		/// アクション効果範囲発動
		/// </summary>
		public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId) { yield return 0; }

		/// <summary>
		/// 対象のステータスにスキルの結果を反映する
		/// </summary>
		public override void AffectParam(MGSkillAffectedParam param)
		{
		}
		#endregion
    }
}
