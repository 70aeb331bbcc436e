/*
 * Raises the tension gauge of the owner's own side instead of acting on single targets. Both
 * coroutines pick the enemy gauge when Owner.IsEnemy is true and the player gauge otherwise. They
 * then add the PARAM_1 amount and play the same visual effect and sound on the owner. Only
 * ExecuteAction also floats the skill's detail word over the owner, so the affect path shows no
 * text.
 */
using System.Collections;
using System.Collections.Generic;

namespace SkillCode0036
{
    public class Entity : Skill.EntityBase
    {
        private int _chageValue;

        public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
            : base(owner, effBase)
        {
            // Amount that AddPoint adds to the chosen gauge on every execute or affect call.
            this._chageValue = effBase.PARAM_1;
        }

        public Entity(Entity entity, MGChrParam affectOwner)
            : base(entity, affectOwner)
        {
            this._chageValue = entity._chageValue;
        }

        public override MGDef.SKILL.ENDTIMING_MODE EndMode { get { return IsEternity ? MGDef.SKILL.ENDTIMING_MODE.CONTINUES : MGDef.SKILL.ENDTIMING_MODE.DELIVERED; } }

        protected override string GetDetailTextDelivered()
        {
            return "突撃ゲージUP";
        }

        public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
        {
            // An enemy owner fills the enemy gauge, and any other owner fills the player gauge;
            // the choice rests on Owner alone.
            MGObject_tensionGauge work = null;
            if (Owner.IsEnemy)
            {
                work = MGManager.Page.E_TensionGauge;
            }
            else
            {
                work = MGManager.Page.P_TensionGauge;
            }
            work.AddPoint(_chageValue);
            Owner.playEffect("RES_ID_EF2001");
            MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_ABILITYUP");
            Owner.CreateText(MGDef.SKILL.DetailText.getSkillDetailStrWard(SkillEffectDiv), MGObject_TextBase.TEXT_COLOR.WHITE);
            yield return MGManager.WaitTime(0.4f);
        }

        public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId)
        {
            MGObject_tensionGauge work = null;
            if (Owner.IsEnemy)
            {
                work = MGManager.Page.E_TensionGauge;
            }
            else
            {
                work = MGManager.Page.P_TensionGauge;
            }
            work.AddPoint(_chageValue);
            Owner.playEffect("RES_ID_EF2001");
            MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_ABILITYUP");
            yield return MGManager.WaitTime(0.4f);
        }
    }
}
