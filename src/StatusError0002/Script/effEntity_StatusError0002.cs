/*
 * Damage-over-time ailment that works like StatusError0001 but uses its own log and detail labels.
 * Damage is fixed from AddDamage at construction. ExecuteAction can reduce it through a shield or
 * the SUFFER_DAMAGE check, and AffectAction attaches a clone to the owner. AffectParam raises the
 * poison flag.
 */
namespace StatusError0002
{
	
	
	public class Entity : StatusError.EntityBase
	{
		
		/// <summary>
		/// Taken from AddDamage once in the constructor and passed unchanged into every clone.
		/// </summary>
		private int _damage;
		
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
                : 
                base(owner, effBase)
		{
			this._damage = this.AddDamage;
		}
		
		public Entity(Entity entity, MGChrParam affectOwner)
                : 
                base(entity, affectOwner)
		{
			this._damage = entity._damage;
		}
		
		public override MGDef.SKILL.ENDTIMING_MODE EndMode
		{
			get
			{
				return MGDef.SKILL.ENDTIMING_MODE.EXECUTE;
			}
		}
		
		public override System.Collections.IEnumerator ExecuteAction(System.Collections.Generic.List<MGChrParam> targetList, int uniqID)
		{
			this.Owner.playEffect("RES_ID_EF3004", null);
			MGManager.PlaySound("RES_ID_SE_BATTLE_STATE_POISON_DAMAGE");
			int damage = this._damage;
			// A shield turns the hit into 1 damage, spends one charge of the first shield entity
			// and gives a non-enemy owner a mastery point.
			if (this.Owner.isShieldNow())
			{
				damage = 1;
				System.Collections.Generic.List<Skill.EntityBase> entityList = this.Owner.GetSelectEntity(MGDef.SKILL.SKILL_EFFECT_DIV.CODE0040_SET_SHIELD);
				((SkillCode0040.Entity)(entityList[0])).decrementDeffenceCount();
				if (!this.Owner.IsEnemy)
				{
					MGManager.MasteryManager.AddMasteryPoint(MGDef.MASTERY_DIV.SEALED_PROTECT, Competition_Data.BattleType.PvP, 0);
				}
			}
			else
			{
				damage = this._damage; 
			}
			// Evaluated after the shield step, so damage can drop to 0 even when a shield charge
			// has already been used.
			if (!this.Owner.checkStatusErrorEffect(MGDef.SKILL.STATUSERROR_EFFECT.SUFFER_DAMAGE))
			{
				damage = 0;
			}
			MGChrParam.ReceiveDamage(this.Owner, damage, MGChrParam.CheckCompatibility(this.Owner, this.Owner), false, false);
			this.Owner.CreateDamageText(damage, MGDef.ATTRIBUTE_IMPACT.NORMAL, false);
			// Zero damage skips both the battle log entry and the NOW_SUFFER_DAMAGE request; 8
			// damage logs the label followed by (8).
			if ((damage > 0))
			{
				MGManager.LogManager.AddBattleLog(this.Owner, null, ("猛毒ダメージ(" 
								+ (damage + ")")), MGBattleLogManager.LOG_TYPE.ATTACK);
				MGManager.PhaseManager.SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_SUFFER_DAMAGE, this.Owner, -1);
			}
			yield return MGManager.WaitTime(0.4f);
		}
		
		public override System.Collections.IEnumerator AffectAction(System.Collections.Generic.List<MGChrParam> targetList, int uniqID)
		{
			this.Owner.playEffect("RES_ID_EF3004", null);
			// The clone keeps this entity's _damage and has the current owner as its affect owner.
			this.Owner.AddEntityCrone(new Entity(this, this.Owner));
			yield return MGManager.WaitTime(0.4f);
		}
		
		protected override string GetDetailTextDelivered()
		{
			if ((this._damage > 0))
			{
				return (this._damage + "の猛毒ダメージ");
			}
			return "猛毒ダメージ";
		}
		
		public override void AffectParam(MGSkillAffectedParam param)
		{
			param.POISON_FLG = true;
		}
	}
}
