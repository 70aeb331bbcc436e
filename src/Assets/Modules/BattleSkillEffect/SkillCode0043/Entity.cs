/*
 * Grants targets a reflect effect with a use count. AffectAction plays an effect and a sound on
 * each filtered target, attaches a copy carrying the count and the unlimited flag, and logs the
 * grant with the count. ExecuteAction does nothing. Other code lowers the count through
 * decrementReflectCount, and isEntityRemoveDelivered asks for removal once a finite count reaches
 * zero.
 */
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0043
{
    public class Entity : Skill.EntityBase
    {
        private int _reflectCount;

        private bool _infinity;

        public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
            : base(owner, effBase)
        {
            // A PARAM_1 of zero marks the reflect as unlimited, so decrementReflectCount leaves
            // the count at 0 and removal is never requested by count.
            _reflectCount = effBase.PARAM_1;
            if (_reflectCount == 0)
            {
                _infinity = true;
            }
        }

        public Entity(Entity entity, MGChrParam affectOwner)
            : base(entity, affectOwner)
        {
            this._reflectCount = entity._reflectCount;
            this._infinity = entity._infinity;
        }

        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.CONTINUES; } }

        protected override bool isEntityRemoveDelivered
        {
            get
            {
                // Example: a PARAM_1 of 1 reaches 0 after one decrement, and the effect then
                // reports itself for removal.
                return _infinity ? false : _reflectCount == 0;
            }
        }

        protected override string GetDetailTextDelivered()
        {
            return "反射" + _reflectCount;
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
                prm.playEffect("RES_ID_EF2022");
                MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_SHIELD");
                prm.AddEntityCrone(new Entity(this, prm));
                // The log shows this source effect's count, which is the starting count of the
                // clone just attached.
                MGManager.LogManager.AddBattleLog(Owner, prm, "反射(" + _reflectCount + ")を付与", MGBattleLogManager.LOG_TYPE.ABILITY);
            }
            yield return 0;
        }

        public void decrementReflectCount()
        {
            if (_infinity == false && _reflectCount >= 0)
            {
                _reflectCount--;
            }
        }
    }
}
