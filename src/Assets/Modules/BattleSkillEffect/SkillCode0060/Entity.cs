/*
 * Tries to inflict a status error on each filtered target in a single execute pass. A target that
 * resists the configured code, or resists NONE, only shows resistance text, an effect and a sound.
 * Any other target gets a label, a sound, a StatusError entity built from a per-code master
 * record, and a battle log entry. Enemy targets that did not resist are counted, and the total is
 * added as mastery points once after the loop. AffectAction does nothing.
 */
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0060
{
    public class Entity : Skill.EntityBase
    {
        private MGDef.SKILL.STATUSERROR_CODE _statusErrorDiv;
        /// <summary>
        /// Taken from PARAM_2, copied into clones and read through Damage.
        /// </summary>
        private int _damage;

        public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
            : base(owner, effBase)
        {
            // PARAM_1 is turned into a string and parsed back as the enum, so a value of 3 maps to
            // the member whose number is 3. Enum.Parse accepts a numeric string even when no
            // member has that number, and such a value reaches the default case below.
            _statusErrorDiv = (MGDef.SKILL.STATUSERROR_CODE)System.Enum.Parse(typeof(MGDef.SKILL.STATUSERROR_CODE), effBase.PARAM_1.ToString());
            _damage = effBase.PARAM_2;
        }

        public Entity(Entity entity, MGChrParam affectOwner)
            : base(entity, affectOwner)
        {
            this._statusErrorDiv = entity._statusErrorDiv;
            this._damage = entity._damage;
        }

        public MGDef.SKILL.STATUSERROR_CODE StatusErrorDiv { get { return _statusErrorDiv; } }

        public int Damage { get { return _damage; } }

        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.EXECUTE; } }

        protected override string GetDetailTextDelivered()
        {
            return MGDef.SKILL.DetailText.getStatusErrorTypeWard(_statusErrorDiv);
        }

        public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
        {
            // Targets come from AttachTargetFilter applied to the passed list, with Owner as
            // reference; an empty result skips straight to the final wait.
            List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(AttachTargetFilter, Owner, targetList);

            // Counts enemy targets that received the status error; allies and targets that
            // resisted are not counted.
            int _masteryValue = 0;

            foreach (var prm in targets)
            {
                // Resisting NONE acts as resisting every code, since either check sends the target
                // into the resistance branch.
                if (prm.checkResistance(_statusErrorDiv) || prm.checkResistance(MGDef.SKILL.STATUSERROR_CODE.NONE))
                {
                    // A resisting target gets fixed resistance text instead of the code's label.
                    prm.CreateText("状態異常耐性", MGObject_TextBase.TEXT_COLOR.WHITE);
                    prm.playEffect("RES_ID_EF2020");
                    MGManager.PlaySound("RES_ID_SE_BATTLE_ABILITY_RESISTANCE");
                }
                else
                {
                    // The floating label is the same word used for the detail text and the log
                    // entry.
                    prm.CreateText(MGDef.SKILL.DetailText.getStatusErrorTypeWard(_statusErrorDiv), MGObject_TextBase.TEXT_COLOR.WHITE);

                    // Each case loads the master record for its code and overrides END_COUNT with
                    // this skill's EndCount, so the status error ends on this skill's count rather
                    // than the record's. It then sets PARAM_1 to the code and builds the matching
                    // StatusError entity.
                    API_common.skillEffectInfo info;

                    switch (_statusErrorDiv)
                    {
                        case MGDef.SKILL.STATUSERROR_CODE.POISON:
                            {
                                MGManager.PlaySound("RES_ID_SE_BATTLE_STATE_POISON");

                                info = SkillUtility.getSkillEffectInfoFromApplidataDB(20001);
                                info.END_COUNT = EndCount;
                                info.PARAM_1 = (int)_statusErrorDiv;
                                // The new status error entity is owned by the target itself, not
                                // by this skill's owner.
                                prm.AddStatusErrorClone(new StatusError0001.Entity(prm, info));
                                break;

                            }
                        case MGDef.SKILL.STATUSERROR_CODE.POISON2:
                            {
                                MGManager.PlaySound("RES_ID_SE_BATTLE_STATE_POISON");

                                info = SkillUtility.getSkillEffectInfoFromApplidataDB(20002);
                                info.END_COUNT = EndCount;
                                info.PARAM_1 = (int)_statusErrorDiv;
                                prm.AddStatusErrorClone(new StatusError0002.Entity(prm, info));
                                break;

                            }
                        case MGDef.SKILL.STATUSERROR_CODE.BURN:
                            {
                                MGManager.PlaySound("RES_ID_SE_BATTLE_STATE_BURN");

                                info = SkillUtility.getSkillEffectInfoFromApplidataDB(20003);
                                info.END_COUNT = EndCount;
                                info.PARAM_1 = (int)_statusErrorDiv;
                                prm.AddStatusErrorClone(new StatusError0003.Entity(prm, info));
                                break;
                            }
                        case MGDef.SKILL.STATUSERROR_CODE.PALSY:
                            {
                                MGManager.PlaySound("RES_ID_SE_BATTLE_STATE_INABILITY_ATTACK");

                                info = SkillUtility.getSkillEffectInfoFromApplidataDB(20004);
                                info.END_COUNT = EndCount;
                                info.PARAM_1 = (int)_statusErrorDiv;
                                prm.AddStatusErrorClone(new StatusError0004.Entity(prm, info));
                                break;
                            }
                        case MGDef.SKILL.STATUSERROR_CODE.NUMBNESS:
                            {
                                MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_RESTRAINT");

                                info = SkillUtility.getSkillEffectInfoFromApplidataDB(20005);
                                info.END_COUNT = EndCount;
                                info.PARAM_1 = (int)_statusErrorDiv;
                                prm.AddStatusErrorClone(new StatusError0005.Entity(prm, info));
                                break;
                            }
                        case MGDef.SKILL.STATUSERROR_CODE.SLEEP:
                            {
                                MGManager.PlaySound("RES_ID_SE_BATTLE_STATE_SLEEP");

                                info = SkillUtility.getSkillEffectInfoFromApplidataDB(20006);
                                info.END_COUNT = EndCount;
                                info.PARAM_1 = (int)_statusErrorDiv;
                                prm.AddStatusErrorClone(new StatusError0006.Entity(prm, info));
                                break;
                            }
                        case MGDef.SKILL.STATUSERROR_CODE.STONE:
                            {
                                MGManager.PlaySound("RES_ID_SE_BATTLE_STATE_STONE");

                                info = SkillUtility.getSkillEffectInfoFromApplidataDB(20007);
                                info.END_COUNT = EndCount;
                                info.PARAM_1 = (int)_statusErrorDiv;
                                prm.AddStatusErrorClone(new StatusError0007.Entity(prm, info));
                                break;
                            }
                        case MGDef.SKILL.STATUSERROR_CODE.SLOW:
                            {
                                MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_ABILITYDOWN");

                                info = SkillUtility.getSkillEffectInfoFromApplidataDB(20008);
                                info.END_COUNT = EndCount;
                                info.PARAM_1 = (int)_statusErrorDiv;
                                prm.AddStatusErrorClone(new StatusError0008.Entity(prm, info));
                                break;
                            }
                        // A code without a case, NONE included, attaches nothing, yet the label,
                        // log entry and mastery count still happen.
                        default:
                            break;
                    }
                    // Logged for every target that did not resist, whichever case ran.
                    MGManager.LogManager.AddBattleLog(Owner, prm, MGDef.SKILL.DetailText.getStatusErrorTypeWard(_statusErrorDiv) + "を付与", MGBattleLogManager.LOG_TYPE.ABILITY);

                    if (prm.IsEnemy)
                    {
                        _masteryValue++;
                    }
                }
            }

            // Example: three targets, two of them enemies and one of those resisting, give one
            // point; a count of zero skips the call.
            if (_masteryValue > 0)
            {
                MGManager.MasteryManager.AddMasteryPoint(MGDef.MASTERY_DIV.STATUS_ERROR, Competition_Data.BattleType.PvP, _masteryValue);
            }

            // One 0.4 wait after all targets, not one for each target.
            yield return MGManager.WaitTime(0.4f);
        }

        public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId)
        {
            yield return 0;
        }
    }
}
