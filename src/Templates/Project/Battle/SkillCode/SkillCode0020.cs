/*
 * Raises max HP, ATK and SPD on the targets picked by AttachTargetFilter. AffectAction first lets
 * getReferenceParam rewrite the three amounts and stops if none is positive. It then handles each
 * target in one of two ways: a target holding a CODE0065_REGIST_BUFF entity only shows a resist
 * notice, and any other target shows the gains and receives a copy made by the copy constructor.
 * AffectParam adds the amounts to the HP, ATK and SPD totals, and ExecuteAction only yields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0020
{
    /// <summary>
    /// パラメータUP
    /// </summary>
    public class Entity : Skill.EntityBase
    {
		#region Member
        /// <summary>
        /// Amounts from PARAM_1 to PARAM_3. AffectAction rewrites them through getReferenceParam,
        /// and copies inherit whatever the fields hold at that moment.
        /// </summary>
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
        public int HpParam
        {
            get { return _hpParam; }
        }
        public int AtkParam
        {
            get { return _atkParam; }
        }
        public int SpParam
        {
            get { return _spParam; }
        }
        public MGDef.SKILL.PARAM_CHANGE_DIV ChangeDiv 
        {
            get { return _changeDiv; }
        }

        public override MGDef.SKILL.ENDTIMING_MODE EndMode{ get{ return MGDef.SKILL.ENDTIMING_MODE.CONTINUES;} }
        protected override string GetDetailTextDelivered()
        {
			string detailText = string.Empty;
            // Only positive amounts appear, joined by と: HP 0, ATK 5 and SPD 3 give ATK+5とSPD+3,
            // and all three at zero or below give an empty string.
            if (_hpParam > 0) detailText += "最大HP+" + _hpParam;
            if (_atkParam > 0)
            {
                if (!string.IsNullOrEmpty(detailText)) detailText += "と";
                detailText += "ATK+" + _atkParam;
            }
            if (_spParam > 0)
            {
                if (!string.IsNullOrEmpty(detailText)) detailText += "と";
                detailText += "SPD+" + _spParam;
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

			// The fields go by ref, so the values getReferenceParam writes stay in them after this
			// call.
			getReferenceParam(_changeDiv, _referenceTargetInfo, ref _hpParam, ref _atkParam, ref _spParam);

			// Leaves with no effect, no sound and no closing wait.
			if (_hpParam <= 0 && _atkParam <= 0 && _spParam <= 0) yield break;

            foreach (MGChrParam chr in targets)
            {
                // A target holding any such entity gets only the white notice and no copy, so the
                // buff never reaches it.
                List<Skill.EntityBase> registList = chr.GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0065_REGIST_BUFF);
                if (registList.Count > 0)
                {
                    chr.CreateText(MGDef.SKILL.DetailText.getSkillDetailStrWard(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0065_REGIST_BUFF), MGObject_TextBase.TEXT_COLOR.WHITE);
                    chr.playEffect("RES_ID_EF2023");
                    MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_INVALID");
                }
                else
                {
                    string text = string.Empty;
                    if (_hpParam > 0) text += "最大HP+" + _hpParam;
                    if (_atkParam > 0)
                    {
                        if (!string.IsNullOrEmpty(text)) text += "\n";
                        text += "ATK+" + _atkParam;
                    }
                    if (_spParam > 0)
                    {
                        if (!string.IsNullOrEmpty(text)) text += "\n";
                        // SPD is shown divided by ten as a float, so 25 reads SPD+2.5 while
                        // AffectParam adds 25.
                        text += "SPD+" + ((float)_spParam / 10);
                    }
                    chr.CreateText(text, MGObject_TextBase.TEXT_COLOR.RED);
                    chr.playEffect("RES_ID_EF2001");
                    MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_ABILITYUP");
                    // The copy is built after getReferenceParam, so it holds the same amounts the
                    // red popup just showed.
                    chr.AddEntityCrone(new Entity(this, chr));
                }
            }

            yield return MGManager.WaitTime(0.4f);
        }

        /// <summary>
        /// 対象のステータスにスキルの結果を反映する
        /// </summary>
        public override void AffectParam(MGSkillAffectedParam param)
        {
            // Zero amounts are added as well; the positive checks apply only to the texts.
            param.HPPlus.add(_hpParam);
            param.AtkPlus.add(_atkParam);
            param.SpdPlus.add(_spParam);
        }
		#endregion
    }
}
