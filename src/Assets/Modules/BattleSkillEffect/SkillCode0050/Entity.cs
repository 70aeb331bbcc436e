/*
 * Plays the owner's attack motion and deals each living target damage equal to its current HP,
 * unless getInstantDeathInvalidFlg is set on that target. Animation triggers drive the control
 * flow. The callback sets isHit on HIT; on ATTACK_END it returns the owner to idle, removes itself
 * and sets isAttackEnd. ExecuteAction yields until these flags change, so it cannot finish before
 * the attack animation ends. AffectAction does nothing.
 */
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0050
{
    public class Entity : Skill.EntityBase
    {
        public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
            : base(owner, effBase)
        {
        }

        public Entity(Entity entity, MGChrParam affectOwner)
            : base(entity, affectOwner)
        {
        }

        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.EXECUTE; } }

        protected override string GetDetailTextDelivered()
        {
            return "即死";
        }

        public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
        {
            List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(this.AttachTargetFilter, Owner, targetList);
            bool isHit = false;
            bool isAttackEnd = false;
            // The callback is registered before the motion starts, so that triggers fired by that
            // motion reach the flags.
            Owner.setAnimationTriggerCallback(
                (MGAction_AnimationHelper.TRIGGER trg) =>
                {
                    if (trg == MGAction_AnimationHelper.TRIGGER.HIT)
                    {
                        isHit = true;
                    }
                    if (trg == MGAction_AnimationHelper.TRIGGER.ATTACK_END)
                    {
                        Owner.setMotionStatus(MGDef.CHARA3D_MOTION.IDLE);
                        Owner.deactivateAnimationTriggerCallback();
                        isAttackEnd = true;
                    }
                });
            if (!Owner.IsEnemy)
            {
                Owner.setMotionStatus(MGDef.CHARA3D_MOTION.PLAYER_ATTACK);
                Owner.playEffect("RES_ID_EF0997");
            }
            else
            {
                Owner.setMotionStatus(MGDef.CHARA3D_MOTION.ENEMY_ATTACK);
                Owner.playEffect("RES_ID_EF0998");
            }
            foreach (var prm in targets)
            {
                if (prm.IsDead)
                {
                    continue;
                }
                // HP is read before waiting for the hit, so the damage is the HP at that moment; a
                // target with 500 HP takes 500.
                int damage = prm.HpNow;
                // isHit is never reset, so only the first living target waits for HIT, and later
                // targets are handled at once.
                while (!isHit)
                {
                    yield return 0;
                }
                prm.playEffect("RES_ID_EF1003");
                // A flagged target gets only an effect, takes no damage and skips the 0.4 wait.
                if (prm.getInstantDeathInvalidFlg())
                {
                    prm.playEffect("RES_ID_EF2018");
                }
                else
                {
                    MGChrParam.ReceiveDamage(prm, damage, MGDef.ATTRIBUTE_IMPACT.NORMAL);
                    yield return MGManager.WaitTime(0.4f);
                }
            }
            // Keeps the skill from ending before ATTACK_END, even when every target was dead or
            // flagged.
            while (!isAttackEnd)
            {
                yield return 0;
            }
            yield return 0;
        }

        public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId)
        {
            yield return 0;
        }
    }
}
