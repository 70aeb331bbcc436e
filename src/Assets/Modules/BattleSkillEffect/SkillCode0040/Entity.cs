/*
 * Grants targets a shield with a use count and tracks how many uses remain. AffectAction plays an
 * effect and a sound on each filtered target, attaches a copy carrying the count and the unlimited
 * flag, and writes a battle log entry. ExecuteAction does nothing. Other code reads the count
 * through getDeffenceCount and lowers it through decrementDeffenceCount, and the effect asks to be
 * removed once a finite count reaches zero.
 */
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0040
{
    public class Entity : Skill.EntityBase
    {
        private int _defenceCount;

        private bool _infinity;

        public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
            : base(owner, effBase)
        {
            // A PARAM_1 of zero marks the shield as unlimited: _infinity is set, and the count
            // stays at 0 because decrementDeffenceCount skips it.
            _defenceCount = effBase.PARAM_1;
            if (_defenceCount == 0)
            {
                _infinity = true;
            }
        }

        public Entity(Entity entity, MGChrParam affectOwner)
            : base(entity, affectOwner)
        {
            this._defenceCount = entity._defenceCount;
            this._infinity = entity._infinity;
        }

        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.CONTINUES; } }

        protected override bool isEntityRemoveDelivered
        {
            get
            {
                // Example: a count of 2 decremented twice reaches 0, and the effect asks for
                // removal; an unlimited shield always answers false.
                return _infinity ? false : _defenceCount == 0;
            }
        }

        protected override string GetDetailTextDelivered()
        {
            return "シールド" + _defenceCount;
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
                prm.playEffect("RES_ID_EF2011");
                MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_SHIELD");
                prm.AddEntityCrone(new Entity(this, prm));
                MGManager.LogManager.AddBattleLog(Owner, prm, "シールド(" + _defenceCount + ")を付与", MGBattleLogManager.LOG_TYPE.ABILITY);
            }
            yield return 0;
        }

        /// <summary>
        /// Leaves the affected parameters unchanged.
        /// </summary>
        public override void AffectParam(MGSkillAffectedParam param)
        {
        }

        public void decrementDeffenceCount()
        {
            if (_infinity == false && _defenceCount >= 0)
            {
                _defenceCount--;
            }
        }

        public int getDeffenceCount()
        {
            return _defenceCount;
        }
    }
}
