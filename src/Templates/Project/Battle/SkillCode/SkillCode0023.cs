/*
 * Rewrites the total HP, ATK and SPD of each target picked by AttachTargetFilter in place.
 * ExecuteAction loads a target's current totals into the three fields. It then lets
 * getReferenceParam change them according to the change div parsed from PARAM_1 and the reference
 * target info, and writes the results straight back to the target. AffectAction and AffectParam do
 * nothing and no copies are attached, so the change happens only when ExecuteAction runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0023
{
	/// <summary>
	/// 参照パラメータ変化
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
    /// 参照パラメータ変化
    /// </summary>
    public class Entity : Skill.EntityBase
    {
		#region Member
		
        /// <summary>
        /// These are scratch values filled from each target in turn, never from the master data,
        /// and the copy constructor does not copy them.
        /// </summary>
        private int _atkParam;
		private int _spdParam;
        private int _hpParam;
		private MGDef.SKILL.PARAM_CHANGE_DIV _changeDiv;
		private API_common.skillTargetInfo _referenceTargetInfo;
		
		#endregion

		#region Constructor
		/// <summary>
		/// 最初の生成
		/// </summary>
        public Entity(MGChrParam owner, API_common.skillEffectInfo effBase) : base(owner, effBase)
		{
            // Enum.Parse accepts a member name or an underlying number given as text; any other
            // text throws ArgumentException.
            _changeDiv = (MGDef.SKILL.PARAM_CHANGE_DIV)Enum.Parse(typeof(MGDef.SKILL.PARAM_CHANGE_DIV), effBase.PARAM_1.ToString());
			_referenceTargetInfo = effBase.REFERENCE_TARGET_INFO;
		}

		/// <summary>
		/// 投げられたターゲットに設定するためのコピーする用コンストラクタ
		/// </summary>
		public Entity(Entity entity, MGChrParam affectOwner) : base(entity, affectOwner)
		{
            _changeDiv = entity._changeDiv;
            _referenceTargetInfo = entity._referenceTargetInfo;
		}
		#endregion

		#region OverrideMethod
        /// <summary>効果タイプ</summary>
        public MGDef.SKILL.PARAM_CHANGE_DIV ChangeDiv { get { return _changeDiv; } }
        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.EXECUTE; } }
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
			List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(AttachTargetFilter, Owner, targetList, true, false);

			foreach (MGChrParam chr in targets)
			{
				//effectの読み込み
                chr.playEffect("RES_ID_EF2016");

				//エンテキティの設定値を取得しているのは、投げられたターゲットを考慮するため
				_hpParam = chr.TOTAL_HP;
				_atkParam = chr.TOTAL_ATTACK;
				_spdParam = chr.TOTAL_SPEED;

                // The order is HP, ATK, SPD, matching the ref arguments used by the parameter up
                // and down skills.
                getReferenceParam(_changeDiv, _referenceTargetInfo, ref _hpParam, ref _atkParam, ref _spdParam);

                //バフ系ステータスを反映
                chr.TOTAL_HP = _hpParam;
                // All three are written back unconditionally, so a value getReferenceParam leaves
                // alone is written back unchanged.
                chr.TOTAL_ATTACK = _atkParam;
                chr.TOTAL_SPEED = _spdParam;
			}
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
