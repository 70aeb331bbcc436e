/*
 * Carries the data for a unit summon. The Entity copies three raw ints from PARAM_1, PARAM_2 and
 * PARAM_3 and exposes them as UnitId, UnitType and UnitCount. Both action methods only yield once,
 * the delivered detail text is empty, and EndMode reports EXECUTE, so the stored values act only
 * through code that reads the properties.
 */
using System;
using MGDef;
using MGDef.SKILL;
using Skill;
using System.Collections;
using System.Collections.Generic;
using CommonLogic;
using UnityEngine;

namespace SkillCode0080
{
    /// <summary>
    /// ユニット召喚.
    /// </summary>
    public class ParsedEffectMaster : Skill.ParsedEffectMaster
    {
        public ParsedEffectMaster()
        {
        }

        public override System.Type GetEntityType {
            get {
                return typeof(Entity);
            }
        }
    }
}
namespace SkillCode0080
{
    /// <summary>
    /// ユニット召喚発動時のスキル発現エンティティ.
    /// </summary>
    public class Entity : EntityBase
    {
        /// <summary>ユニットID.</summary>
        int _unitId;

        int _unitType;

        int _unitCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="SkillCode0080.Entity"/> class.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="effBase">Eff base.</param>
        public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
            : base(owner, effBase)
        {
            // No enum parsing here: all three parameters are stored as given, so any int value is
            // accepted.
            _unitId = effBase.PARAM_1;
            _unitType = effBase.PARAM_2;
            _unitCount = effBase.PARAM_3;
        }

        public Entity(Entity entity, MGChrParam affectOwner)
            :base(entity, affectOwner)
        {
            // The copying constructor keeps all three values, so a clone describes the same summon
            // as its source.
            _unitId = entity._unitId;
            _unitType = entity._unitType;
            _unitCount = entity._unitCount;
        }

        public int UnitId { get {return _unitId;} }
        public int UnitType { get {return _unitType;} }
        public int UnitCount { get {return _unitCount;} }

        /// <summary>
        /// Reports EXECUTE, the same end mode as the other one-shot skills here.
        /// </summary>
        public override ENDTIMING_MODE EndMode { get { return ENDTIMING_MODE.EXECUTE; } }

        /// <summary>
        /// 配布型スキルの詳細テキスト取得.
        /// </summary>
        /// <returns>The detail text delivered.</returns>
        protected override string GetDetailTextDelivered()
        {
            // No wording is built from the unit values.
            string detailStr = string.Empty;
            return detailStr;
        }

        /// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
        /// <param name="targetList">対象の敵または味方リスト</param>
        /// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
        public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
        {
            // Yields once and does nothing with targetList or uniqId.
            yield return 0;
        }

        /// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
        /// <param name="targetList">対象の敵または味方リスト</param>
        /// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
        public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId)
        {
            // Also a single yield with no effect.
            yield return 0;
        }
    }
}
