/*
 * Lowers max HP, ATK and SPD on the targets picked by AttachTargetFilter. AffectAction resolves
 * the three amounts once through getReferenceParam and stops if none is positive. Before each
 * target it restores those base amounts, because the per-target capping overwrites the shared
 * fields. A target holding a CODE0066_REGIST_DEBUFF entity only shows a resist notice. Any other
 * target gets the blue popup, has the amounts capped so each stat keeps at least 1, and receives a
 * copy carrying the capped amounts. AffectParam subtracts those amounts from the totals.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0021
{
	/// <summary>
	/// パラメータDOWN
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
    /// パラメータDOWN
    /// </summary>
    public class Entity : Skill.EntityBase
    {
		#region Member
		private int _hpParam;
		private int _atkParam;
		private int _spParam;
		private MGDef.SKILL.PARAM_CHANGE_DIV _changeDiv;
		private API_common.skillTargetInfo _referenceTargetInfo;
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
            // Enum.Parse accepts a member name or an underlying number given as text; any other
            // text throws ArgumentException.
            _changeDiv = (MGDef.SKILL.PARAM_CHANGE_DIV)Enum.Parse(typeof(MGDef.SKILL.PARAM_CHANGE_DIV), effBase.PARAM_4.ToString());
			_referenceTargetInfo = effBase.REFERENCE_TARGET_INFO;
		}

		/// <summary>
		/// 投げられたターゲットに設定するためのコピーする用コンストラクタ
		/// </summary>
		public Entity(Entity entity, MGChrParam affectOwner) : base(entity, affectOwner)
		{
			_hpParam = entity._hpParam;
			_atkParam = entity._atkParam;
			_spParam = entity._spParam;
            _changeDiv = entity._changeDiv;
            _referenceTargetInfo = entity._referenceTargetInfo;
		}
		#endregion

		#region OverrideMethod
        /// <summary>効果HP</summary>
        public int HpParam { get { return _hpParam; } }
        /// <summary>効果ATK</summary>
        public int AtkParam { get { return _atkParam; } }
        /// <summary>効果SP</summary>
        public int SpParam { get { return _spParam; } }
        public MGDef.SKILL.PARAM_CHANGE_DIV ChangeDiv
        {
            get { return _changeDiv; }
        }

        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.CONTINUES; } }
		protected override string GetDetailTextDelivered()
		{
			string detailText = string.Empty;
            // Only positive amounts appear, joined by と, for example HP-10とSPD-4; the result is
            // empty when none is positive.
            if (_hpParam > 0) detailText += "HP-" + _hpParam;
			if (_atkParam > 0)
			{
				if (!string.IsNullOrEmpty(detailText)) detailText += "と";
				detailText += "ATK-" + _atkParam;
			}
            if (_spParam > 0)
            {
                if (!string.IsNullOrEmpty(detailText)) detailText += "と";
				detailText += "SPD-" + _spParam;
            }
			return detailText;
		}

		/// <summary>
		/// アクション発動
		/// </summary>
		public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId) { yield return 0; }

		/// <summary>
		/// アクション効果範囲発動
		/// </summary>
		public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId)
		{
			List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(AttachTargetFilter, Owner, targetList, true, false);

			// The fields go by ref, so what getReferenceParam writes stays in them.
			getReferenceParam(_changeDiv, _referenceTargetInfo, ref _hpParam, ref _atkParam, ref _spParam);

			if (_hpParam <= 0 && _atkParam <= 0 && _spParam <= 0) yield break;

			// These copies are saved because the capping inside the loop changes the fields.
			// Without the reset, a low stat on one target would shrink the debuff for every later
			// target.
			int baseHpParam = _hpParam;
			int baseAtkParam = _atkParam;
			int baseSpParam = _spParam;

            foreach (MGChrParam chr in targets)
            {
                _hpParam = baseHpParam;
                _atkParam = baseAtkParam;
                _spParam = baseSpParam;
                // Any such entity on the target blocks the debuff: it gets only the white notice,
                // effect and sound, and no copy.
                List<Skill.EntityBase> registList = chr.GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0066_REGIST_DEBUFF);
                if (registList.Count > 0)
                {
                    chr.CreateText(MGDef.SKILL.DetailText.getSkillDetailStrWard(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0066_REGIST_DEBUFF), MGObject_TextBase.TEXT_COLOR.WHITE);
                    chr.playEffect("RES_ID_EF2020");
                    MGManager.PlaySound("RES_ID_SE_BATTLE_ABILITY_RESISTANCE");
                }
                else
                {
                    string text = string.Empty;
                    // The popup is built from the uncapped amounts, since the capping comes after
                    // it.
                    if (_hpParam > 0) text += "最大HP-" + _hpParam;
                    if (_atkParam > 0)
                    {
                        if (!string.IsNullOrEmpty(text)) text += "\n";
                        text += "ATK-" + _atkParam;
                    }
                    if (_spParam > 0)
                    {
                        if (!string.IsNullOrEmpty(text)) text += "\n";
                        // SPD is shown divided by ten, so 25 reads SPD-2.5.
                        text += "SPD-" + ((float)_spParam / 10);
                    }
                    chr.CreateText(text, MGObject_TextBase.TEXT_COLOR.BLUE);
                    chr.playEffect("RES_ID_EF2002");
                    MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_ABILITYDOWN");

                    //下限をセットする
                    if (chr.ATK == 1)
                    {
                        // A stat already at 1 cannot drop, so that amount becomes 0.
                        _atkParam = 0;
                    }
                    else if (_atkParam >= chr.ATK)
                    {
                        // The cap leaves the stat at 1: ATK 30 with a debuff of 50 becomes 29, and
                        // 30 - 29 = 1.
                        _atkParam = chr.ATK - 1;
                    }
                    if (chr.SPD == 1)
                    {
                        _spParam = 0;
                    }
                    else if (_spParam >= chr.SPD)
                    {
                        _spParam = chr.SPD - 1;
                    }
                    if (chr.HpMax == 1)
                    {
                        _hpParam = 0;
                    }
                    else if (_hpParam >= chr.HpMax)
                    {
                        // The same cap applies to max HP: HpMax 200 with an amount of 250 becomes
                        // 199.
                        _hpParam = chr.HpMax - 1;
                    }

                    //全てのパラメータが下降しないならスキップ
                    if (_atkParam == 0 && _hpParam == 0 && _spParam == 0) continue;

                    // This is reached only when some reduction survives the caps. The copy takes
                    // the capped values, which stay in the fields until the next target resets
                    // them.
                    chr.AddEntityCrone(new Entity(this, chr));
                }
            }

            // A single wait runs after the whole loop.
            yield return MGManager.WaitTime(0.4f);
		}

		/// <summary>
		/// 対象のステータスにスキルの結果を反映する
		/// </summary>
		public override void AffectParam(MGSkillAffectedParam param)
		{ 
            // Amounts are stored as positive numbers and negated here, so 10 becomes -10 on
            // HPPlus.
            param.HPPlus.add(-_hpParam);
            param.AtkPlus.add(-_atkParam);
            param.SpdPlus.add(-_spParam);
		}
		#endregion
    }
}
