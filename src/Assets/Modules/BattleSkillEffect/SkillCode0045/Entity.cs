/*
 * Attaches a copy of this effect to each filtered target and plays the same visual effect and
 * sound for each one. It does nothing on execute and stays in CONTINUES mode. Its detail text
 * comes from getSkillDetailStrWard, keyed by SkillEffectDiv, so the label follows the master
 * record's division rather than a fixed string.
 */
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0045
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

        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.CONTINUES; } }

        protected override string GetDetailTextDelivered()
        {
            return MGDef.SKILL.DetailText.getSkillDetailStrWard(SkillEffectDiv);
        }


        public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
        {
            yield return 0;
        }

        public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId)
        {
            List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(this.AttachTargetFilter, Owner, targetList);
            foreach (var prm in targets)
            {
                prm.playEffect("RES_ID_EF2001");
                MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_ABILITYUP");
                prm.AddEntityCrone(new Entity(this, prm));
            }
            // Yields once after the loop, with no timed wait.
            yield return 0;
        }
    }
}
