/*
 * Removes a fixed amount of charge points from targets. ExecuteAction filters the given list
 * through AttachTargetFilter, with Owner as reference, and passes the amount to
 * DecrementChagePoint for each result. AffectAction attaches a copy of this effect to each
 * filtered target, and the copy constructor carries the amount over. Each coroutine ends with one
 * 0.4 wait through MGManager.WaitTime after all targets.
 */
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0035
{
    public class Entity : Skill.EntityBase
    {
        private int _chageValue;

        public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
            : base(owner, effBase)
        {
            // PARAM_1 is the amount subtracted from each target, and the detail text shows it
            // after a minus sign.
            this._chageValue = effBase.PARAM_1;
        }

        public Entity(Entity entity, MGChrParam affectOwner)
            : base(entity, affectOwner)
        {
            this._chageValue = entity._chageValue;
        }

        /// <summary>
        /// IsEternity keeps the effect in CONTINUES mode; otherwise it ends as DELIVERED.
        /// </summary>
        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return IsEternity ? MGDef.SKILL.ENDTIMING_MODE.CONTINUES : MGDef.SKILL.ENDTIMING_MODE.DELIVERED; } }

        protected override string GetDetailTextDelivered()
        {
            return "チャージ - " + _chageValue;
        }

        public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
        {
            List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(this.AttachTargetFilter, Owner, targetList);

            foreach (var prm in targets)
            {
                prm.DecrementChagePoint(_chageValue);
            }
            yield return MGManager.WaitTime(0.4f);
        }

        public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId)
        {
            List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(this.AttachTargetFilter, Owner, targetList);

            foreach (var prm in targets)
            {
                prm.AddEntityCrone(new Entity(this, prm));
            }

            yield return MGManager.WaitTime(0.4f);
        }
    }
}
