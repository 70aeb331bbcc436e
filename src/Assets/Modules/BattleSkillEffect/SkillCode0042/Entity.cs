/*
 * Attaches a damage limit value to targets. AffectAction plays an effect and a sound on each
 * filtered target and attaches a copy that keeps the PARAM_1 value; ExecuteAction does nothing.
 * The value is exposed read-only through DamageLimit. The effect stays in CONTINUES mode, and its
 * detail text is a fixed label.
 */
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0042
{
    public class Entity : Skill.EntityBase
    {
        private int _damageLimit;

        public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
            : base(owner, effBase)
        {
            // PARAM_1 becomes the limit and is copied unchanged into every clone attached by
            // AffectAction.
            _damageLimit = effBase.PARAM_1;
        }

        public Entity(Entity entity, MGChrParam affectOwner)
            : base(entity, affectOwner)
        {
            this._damageLimit = entity._damageLimit;
        }

        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return MGDef.SKILL.ENDTIMING_MODE.CONTINUES; } }

        public int DamageLimit
        {
            get
            {
                return _damageLimit;
            }
        }

        protected override string GetDetailTextDelivered()
        {
            return "ダメージ軽減";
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
            yield return 0;
        }
    }
}
