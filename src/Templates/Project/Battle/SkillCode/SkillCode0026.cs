/*
 * Grants an ATK and SPD buff only while the owner's current HP is at or below a threshold.
 * AffectAction checks the threshold, the amounts and the base start count. For each target it then
 * shows a resist notice if a CODE0065_REGIST_BUFF entity is present, or shows the gains and hands
 * over a copy. After the loop it uses up one start count. AffectParam adds the ATK and SPD
 * amounts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0026
{
	/// <summary>
	/// HP条件付きパラメータUP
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
    /// HP条件付きパラメータUP
    /// </summary>
    public class Entity : Skill.EntityBase
    {
		#region Member
        private int _hpLimit;       //発動条件HP(この値以下で発動)
        private int _atkParam;
        private int _spParam;
		#endregion

		#region Constructor
		/// <summary>
		/// 最初の生成
		/// </summary>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase) : base(owner, effBase)
		{
			// PARAM_1 here is the HP threshold, not an amount, so no HP is ever added.
			_hpLimit = effBase.PARAM_1;
			_atkParam = effBase.PARAM_2;
			_spParam = effBase.PARAM_3;
		}

		/// <summary>
		/// 投げられたターゲットに設定するためのコピーする用コンストラクタ
		/// </summary>
		public Entity(Entity entity, MGChrParam affectOwner) : base(entity, affectOwner)
		{
			_hpLimit = entity._hpLimit;
			_atkParam = entity._atkParam;
			_spParam = entity._spParam;
		}
		#endregion

		#region OverrideMethod
        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.CONTINUES; } }
        public int HpLimit { get { return _hpLimit; } }
        public int AtkParam { get { return _atkParam; } }
        public int SpParam { get { return _spParam; } }
		protected override string GetDetailTextDelivered()
		{
			string detailText = string.Empty;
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
            // Each failed guard leaves without effects, without the wait and without spending a
            // start count.
            if (_hpLimit <= 0) yield break;
            if (_atkParam <= 0 && _spParam <= 0) yield break;
            // This checks the owner, not the targets: with a threshold of 100, HP 100 passes and
            // HP 101 exits.
            if (Owner.HpNow > _hpLimit) yield break;
            // With no start count remaining, no further activation happens.
            if (getStartCount() <= 0) yield break;

			foreach (MGChrParam chr in targets)
			{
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
                    if (_atkParam > 0)
                    {
                        if (!string.IsNullOrEmpty(text)) text += "\n";
                        text += "ATK+" + _atkParam;
                    }
                    if (_spParam > 0)
                    {
                        if (!string.IsNullOrEmpty(text)) text += "\n";
                        // SPD is shown divided by ten, so 25 reads SPD+2.5.
                        text += "SPD+" + ((float)_spParam / 10);
                    }
                    chr.CreateText(text, MGObject_TextBase.TEXT_COLOR.RED);
                    chr.playEffect("RES_ID_EF2001");
                    MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_ABILITYUP");
                    // The copy keeps the threshold as well as the amounts.
                    chr.AddEntityCrone(new Entity(this, chr));
                }
			}

			// One start count is spent per activation, however many targets there were or
			// resisted.
			decrementStartCount();
            yield return MGManager.WaitTime(0.4f);
		}

		/// <summary>
		/// 対象のステータスにスキルの結果を反映する
		/// </summary>
		public override void AffectParam(MGSkillAffectedParam param)
		{
			// The HP threshold is not added; only the buff amounts are.
			param.AtkPlus.add(_atkParam);
			param.SpdPlus.add(_spParam);
		}
		#endregion
    }
}
