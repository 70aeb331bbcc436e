/*
 * Turns skill-effect master data into runtime effect objects.
 * ParsedEffectMaster.getParsedEffectInfo looks up the effect division in DIV_TABLE and builds the
 * matching subclass. Through reflection it then builds a template EntityBase from the owner and
 * the master row. GetEntityClone copies that template, through the entity's copy constructor, for
 * each character it affects. Each EntityBase keeps its end timing and remaining count.
 * CheckEntityExecuteTiming uses these to count the effect down or to queue it with the phase
 * manager, and isEntityRemove reports when the effect has expired. Concrete entity types must
 * provide both constructor shapes, because Activator calls them by argument list.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Skill
{
    public abstract class ParsedEffectMaster
    {
        /// <summary>
        /// Template entity built from the master data. It is used for detail text and as the source
        /// copied by GetEntityClone.
        /// </summary>
        EntityBase _entityBase = null;

        /// <summary>
        /// Maps each effect division to its concrete parser class. A division missing from this
        /// table makes getParsedEffectInfo return null.
        /// </summary>
        static readonly Dictionary<MGDef.SKILL.SKILL_EFFECT_DIV, Type> DIV_TABLE = new Dictionary<MGDef.SKILL.SKILL_EFFECT_DIV, Type>
        {
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0010_ATTACK               , typeof(SkillCode0010.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0011_DAMAGE_DEAL          , typeof(SkillCode0011.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0020_BUFF                 , typeof(SkillCode0020.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0021_DEBUFF               , typeof(SkillCode0021.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0022_RECOVERY             , typeof(SkillCode0022.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0023_REFARENCE_PARAM      , typeof(SkillCode0023.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0024_PARAM_BASE_CHANGE    , typeof(SkillCode0024.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0025_SET_PARAM            , typeof(SkillCode0025.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0026_BOTTOM_POWER         , typeof(SkillCode0026.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0030_CHANGE_MOVE_TYPE     , typeof(SkillCode0030.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0031_CHANGE_ATTACK_COUNT  , typeof(SkillCode0031.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0032_CHANGE_ATTACK_RANGE  , typeof(SkillCode0032.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0033_CHANGE_ATTACK_TARGET , typeof(SkillCode0033.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0034_CHANGE_CHARGE_GAUGE  , typeof(SkillCode0034.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0035_DECREMENT_CHARGE_GAUGE ,typeof(SkillCode0035.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0036_CROSSFIRE_GAUGE_UP   , typeof(SkillCode0036.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0040_SET_SHIELD           , typeof(SkillCode0040.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0041_THRUST_SHIELD        , typeof(SkillCode0041.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0042_DAMAGE_REDUCE        , typeof(SkillCode0042.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0043_DAMAGE_REFLECTION    , typeof(SkillCode0043.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0044_DAMAGE_SUCK          , typeof(SkillCode0044.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0045_WEAK_ATTACK_UP       , typeof(SkillCode0045.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0046_WEAK_DAMAGE_UP       , typeof(SkillCode0046.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0050_DEATH                , typeof(SkillCode0050.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0051_REGIST_DEATH         , typeof(SkillCode0051.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0060_ADD_CONDITIONERROR   , typeof(SkillCode0060.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0061_REGIST_CONDITIONERROR, typeof(SkillCode0061.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0062_CANCEL_CONDITIONERROR, typeof(SkillCode0062.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0063_CANCEL_BUFF           , typeof(SkillCode0063.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0064_CANCEL_DEBUFF         , typeof(SkillCode0064.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0065_REGIST_BUFF           , typeof(SkillCode0065.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0066_REGIST_DEBUFF         , typeof(SkillCode0066.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0070_PUT_OBJECT            , typeof(SkillCode0070.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0071_REMOVE_OBJECT         , typeof(SkillCode0071.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0072_DIG_ITEM              , typeof(SkillCode0072.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0073_CHANGE_FLOOR          , typeof(SkillCode0073.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0074_FORCE_MOVE            , typeof(SkillCode0074.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0080_SUMMON                , typeof(SkillCode0080.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0081_SACRIFICE             , typeof(SkillCode0081.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0082_SHAPECHANGE           , typeof(SkillCode0082.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0090_WIN                   , typeof(SkillCode0090.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0091_LOSE                  , typeof(SkillCode0091.ParsedEffectMaster) },
            { MGDef.SKILL.SKILL_EFFECT_DIV.CODE0100_REVIVAL               , typeof(SKillCode0100.ParsedEffectMaster) },
        };

        /// <summary>
        /// Type of entity to build. It needs an (MGChrParam, skillEffectInfo) constructor and an
        /// (EntityBase, MGChrParam) constructor.
        /// </summary>
        public abstract Type GetEntityType { get; }

        public static ParsedEffectMaster getParsedEffectInfo(MGChrParam owner, API_common.skillEffectInfo info)
        {
            try
            {
                // Enum.Parse on a numeric string succeeds even for values that have no enum name.
                // The ContainsKey check below is what filters out unknown divisions.
                MGDef.SKILL.SKILL_EFFECT_DIV div = (MGDef.SKILL.SKILL_EFFECT_DIV)Enum.Parse(typeof(MGDef.SKILL.SKILL_EFFECT_DIV), info.SKILL_EFFECT_DIV.ToString());

                if(!DIV_TABLE.ContainsKey(div))
                {
                    return null;
                }

                // The as-cast gives null if the mapped type does not derive from
                // ParsedEffectMaster.
                ParsedEffectMaster tryParsed = Activator.CreateInstance(DIV_TABLE[div]) as ParsedEffectMaster;

                if (tryParsed == null)
                {
                    return null;
                }

                // Any exception thrown while building the entity, including one from its
                // constructor, is caught below, logged, and turned into a null result.
                tryParsed._entityBase = Activator.CreateInstance(tryParsed.GetEntityType, owner, info) as EntityBase;

                return tryParsed;
            }
            catch (Exception ex)
            {
                AppDebug.LogError("スキルエフェクトのパースに失敗 div_id=" + info.SKILL_EFFECT_DIV + " error=" + ex.Message);
            }

            return null;
        }

        public EntityBase GetEntityClone(MGChrParam affectTarget)
        {
            // Builds a new entity from the template plus the character it affects, through the
            // copy constructor. The template itself is left unchanged.
            EntityBase cre = Activator.CreateInstance(GetEntityType, _entityBase, affectTarget) as EntityBase;
            return cre;
        }

        public string GetDetailText()
        {
            if (_entityBase != null)
            { 
                return _entityBase.GetDetailText();
            }

            return string.Empty;
        }

    }

    public abstract class EntityBase
    {
        /// <summary>
        /// Master row kept so that later copies can share it and so that the special start count
        /// can be read and decremented.
        /// </summary>
        API_common.skillEffectInfo _info;
        int _code;
        MGChrParam _owner;
        MGChrParam _affectOwner;
        MGDef.SKILL.TIMING_CODE _endTiming;
        /// <summary>
        /// Remaining firings. A value of 0 at construction means the effect never expires.
        /// </summary>
        int _endCount;
        TargetFilter _attachTargetCode;
        MGDef.SKILL.SKILL_EFFECT_DIV _divCode;
        TargetFilter _referanceTargetCode;
        int _addDamage;
        int _damageRatio;
        int _hitCount;
        /// <summary>
        /// Copies receive the same list object as their template.
        /// </summary>
        protected List<MGChrParam> _targetList;

        bool _isEternity;
        bool _isGuardian;

        public abstract MGDef.SKILL.ENDTIMING_MODE EndMode { get; }
        public abstract IEnumerator AffectAction(List<MGChrParam> targetList, int uniqID);
        public abstract IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqID);
        protected abstract string GetDetailTextDelivered();

        public EntityBase(MGChrParam owner, API_common.skillEffectInfo effBase)
        {
            // _code is set only here; the copy constructor does not copy it, so Code returns 0 on
            // clones while SkillEffectDiv still carries the division.
            this._code = effBase.SKILL_EFFECT_DIV;
            this._owner = owner;
            this._endTiming = (MGDef.SKILL.TIMING_CODE)Enum.Parse(typeof(MGDef.SKILL.TIMING_CODE), effBase.END_TIMING_DIV.ToString());
            this._endCount = effBase.END_COUNT;
            this._attachTargetCode = new TargetFilter(effBase.SKILL_TARGET_INFO);
            this._divCode = (MGDef.SKILL.SKILL_EFFECT_DIV)Enum.Parse(typeof(MGDef.SKILL.SKILL_EFFECT_DIV), effBase.SKILL_EFFECT_DIV.ToString());
            this._referanceTargetCode = new TargetFilter(effBase.REFERENCE_TARGET_INFO);
            this._addDamage = effBase.ADD_DAMAGE;
            this._damageRatio = effBase.DAMAGE_RATIO;
            this._hitCount = effBase.HIT_COUNT;
            // An END_COUNT of 0 in the master data marks the effect as permanent.
            this._isEternity = this._endCount == 0;
            this._info = effBase;
        }

        public EntityBase(EntityBase entBase, MGChrParam affectOwner)
        {
           _owner = entBase.Owner;
           _affectOwner = affectOwner;
           _endTiming = entBase._endTiming;
           _endCount = entBase._endCount;
           // Each copy gets its own TargetFilter object, so OverwriteAttachTargetFilter on one
           // copy leaves the template's filter reference alone.
           _attachTargetCode = new TargetFilter(entBase._attachTargetCode);
           _divCode = entBase._divCode;
           _referanceTargetCode = new TargetFilter(entBase._referanceTargetCode);
           _addDamage = entBase._addDamage;
           _damageRatio = entBase._damageRatio;
           _hitCount = entBase._hitCount;
           _targetList = entBase._targetList;

           _isEternity = entBase._isEternity;
           _isGuardian = entBase._isGuardian;
           _info = entBase._info;
        }

        public int Code
        {
            get { return _code; }
        }
        public MGChrParam Owner
        {
            get { return _owner; }
        }
        protected MGChrParam AffectOwner
        {
            get { return _affectOwner; }
        }
        protected MGDef.SKILL.TIMING_CODE EndTimingCode
        {
            get { return _endTiming; }
        }
        protected int EndCount
        {
            get { return _endCount; }
        }
        public TargetFilter AttachTargetFilter
        {
            get { return _attachTargetCode; }
        }
        public MGDef.SKILL.SKILL_EFFECT_DIV SkillEffectDiv
        {
            get { return _divCode; }
        }
        protected TargetFilter RefarenceTargetCode
        {
            get { return _referanceTargetCode; }
        }
        protected int AddDamage
        {
            get { return _addDamage; }
        }
        protected int DamageRatio
        {
            get { return _damageRatio; }
        }
        protected int HitCount
        {
            get { return _hitCount; }
        }
        protected bool IsEternity
        {
            get { return _isEternity; }
        }
        protected bool IsGuardian
        {
            get { return _isGuardian; }
        }
        protected virtual bool isEntityRemoveDelivered
        {
            get { return false; }
        }

        public virtual string GetDetailText()
        {
            string ret = string.Empty;

            //終了条件
            ret += MGDef.SKILL.DetailText.getEndTimingWard(_endTiming);

            if (!string.IsNullOrEmpty(ret))
            {
                if (_endCount == 1) { ret = "次に" + ret; }
                if (_endCount > 1) { ret = _endCount + "回目の" + ret; }
            }

            //対象
            if (_attachTargetCode != null)
            {
                ret = ret + _attachTargetCode.GetDetailText() + "に";
            }

            ret += GetDetailTextDelivered();

            return ret;
        }

        public virtual void AffectParam(MGSkillAffectedParam param)
        {
        }

        /// <summary>
        /// ゲーム中のタイミングに合わせて、スキルの実施判断を行う
        /// </summary>
        /// <param name="code"></param>
        public void CheckEntityExecuteTiming(MGDef.SKILL.TIMING_CODE code, List<MGChrParam> targetList, int uniqID)
        {
            // Reacts only to its own end timing and only while not expired. CONTINUES just counts
            // down. EXECUTE queues a request with the phase manager and then counts down. For
            // example, an EXECUTE effect with a count of 2 is queued twice; after that the count
            // is 0, isEntityRemove returns true, and later timings are ignored.
            if (this.EndTimingCode != code)
            {
                return;
            }

            if (isEntityRemove)
            {
                return;
            }

            switch (EndMode)
            {
                case MGDef.SKILL.ENDTIMING_MODE.NONE:
                case MGDef.SKILL.ENDTIMING_MODE.IMPOSSIBLE:
                    //そもそも無発動系効果
                    break;
                case MGDef.SKILL.ENDTIMING_MODE.CONTINUES:
                    //持続効果系（影響継続でターン数を減らしてくものなど）
                    if (!_isEternity)
                    {
                        _endCount--;
                    }
                    break;
                case MGDef.SKILL.ENDTIMING_MODE.EXECUTE:
                    //実施リクエスト登録だけして次のエフェクトに移る
                    MGManager.PhaseManager.SetEntityRequest(this, targetList, uniqID);
                    if(!_isEternity)
                    {
                        _endCount--;
                    }
                    break;
            }
        }

        /// <summary>
        /// 該当エフェクトの実施契機になった場合に、エフェクトの実施が必要か
        /// ターン経過による効果終了で、時限なしのMAXターン効果を解除する
        /// </summary>
        /// <returns></returns>
        public bool isEntityRemove
        {
            get
            {
                //色々な理由による個別判定
                if (isEntityRemoveDelivered)
                {
                    return true;
                }

                // Checked before the count, so an effect tied to the owner being alive ends only
                // when the owner dies, whatever its count.
                switch (_endTiming)
                {
                    //死んだら消える
                    case MGDef.SKILL.TIMING_CODE.PASSIVE_OWNER_ALIVE:
                        return Owner.IsDead;
                }

                //回数寿命
                if (_endCount <= 0 && !_isEternity)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 現在書ける効果よりも、後から付与しようとする効果のほうが上位か
        /// 上位ならtrue
        /// </summary>
        /// <returns></returns>
        public bool CheckChangeEntity(EntityBase newEntity)
        {
            // 付与済の効果が永続でない
            if (!_isEternity)
            {
                // 新しい効果が永続
                if (newEntity.IsEternity)
                {
                    return true;
                }

                // 新下効果が既存効果よりターン数多い
                if (_endCount < newEntity.EndCount)
                {
                    return true;
                }
            }

            return false;
        }

        public void OverwriteAttachTargetFilter(TargetFilter filter)
        {
            // Replaces the reference rather than copying it, so the caller's filter object becomes
            // shared with this entity.
            _attachTargetCode = filter;
        }

        public void setGuardianFlg()
        {
            _isGuardian = true;
            if (_owner.IsEnemy)
            {
            }
        }

        public void CreateEffectText(MGDef.SKILL.SKILL_EFFECT_DIV div)
        {
            string str = string.Empty;

            // The text comes from this entity's own SkillEffectDiv. It is shown in white over the
            // owner only when a word exists for that division.
            str = MGDef.SKILL.DetailText.getSkillDetailStrWard(SkillEffectDiv);

            if (!string.IsNullOrEmpty(str))
            {
                Owner.CreateText(str, MGObject_TextBase.TEXT_COLOR.WHITE);
            }
        }

        protected void getReferenceParam(MGDef.SKILL.PARAM_CHANGE_DIV changeDiv, API_common.skillTargetInfo referenceTargetInfo, 
                                        ref int baseHp, ref int baseAtk, ref int baseSpd)
        {
            // 参照数値の計算
            if (changeDiv != MGDef.SKILL.PARAM_CHANGE_DIV.NONE
                && referenceTargetInfo != null)
            {
                // Collects the characters matched by the reference filter relative to Owner, then
                // sums their max HP, ATK and SPD.
                var targetList = MGManager.BattleInfo.GetTargetList(
                                     new TargetFilter(referenceTargetInfo)
                                     , Owner
                                     , new List<MGChrParam>()
                                     , true
                                     , false
                                     );

                int maxHpResult = 0;
                int atkResult = 0;
                int spdResult = 0;

                foreach (var target in targetList)
                {
                    maxHpResult += target.HpMax;
                    atkResult += target.ATK;
                    spdResult += target.SPD;
                }

                // CHANGE cases replace the base value and PLUS cases add to it. NUM cases use the
                // target count, with SPD scaled by 10; with 3 targets, SPD_PLUS_TARGET_NUM adds
                // 30. Divisions not listed leave every value unchanged.
                switch (changeDiv)
                {
                    case MGDef.SKILL.PARAM_CHANGE_DIV.ATK_CHANGE_TARGET_NUM:
                        baseAtk = targetList.Count;
                        break;
                    case MGDef.SKILL.PARAM_CHANGE_DIV.ATK_CHANGE_TARGET_VALUE:
                        baseAtk = atkResult;
                        break;
                    case MGDef.SKILL.PARAM_CHANGE_DIV.SPD_CHANGE_TARGET_NUM:
                        baseSpd = targetList.Count * 10;
                        break;
                    case MGDef.SKILL.PARAM_CHANGE_DIV.SPD_CHANGE_TARGET_VALUE:
                        baseSpd = spdResult;
                        break;
                    case MGDef.SKILL.PARAM_CHANGE_DIV.HP_CHANGE_TARGET_NUM:
                        baseHp = targetList.Count;
                        break;
                    case MGDef.SKILL.PARAM_CHANGE_DIV.HP_CHANGE_TARGET_VALUE:
                        baseHp = maxHpResult;
                        break;
                    // 基準 効果
                    case MGDef.SKILL.PARAM_CHANGE_DIV.ATK_PLUS_TARGET_NUM:
                        baseAtk += targetList.Count;
                        break;
                    case MGDef.SKILL.PARAM_CHANGE_DIV.ATK_PLUS_TARGET_VALUE:
                        baseAtk += atkResult;
                        break;
                    case MGDef.SKILL.PARAM_CHANGE_DIV.SPD_PLUS_TARGET_NUM:
                        baseSpd += targetList.Count * 10;
                        break;
                    case MGDef.SKILL.PARAM_CHANGE_DIV.SPD_PLUS_TARGET_VALUE:
                        baseSpd += spdResult;
                        break;
                    case MGDef.SKILL.PARAM_CHANGE_DIV.HP_PLUS_TARGET_NUM:
                        baseHp += targetList.Count;
                        break;
                    case MGDef.SKILL.PARAM_CHANGE_DIV.HP_PLUS_TARGET_VALUE:
                        baseHp += maxHpResult;
                        break;
                    default:
                        break;
                }
            }
        }

        protected void decrementStartCount()
        {
            // Decrements the counter on the stored master row, which copies made from the same
            // template also hold.
            _info.SPECIAL_START_COUNT--;
        }

        protected int getStartCount()
        {
            return _info.SPECIAL_START_COUNT;
        }
    }
}
