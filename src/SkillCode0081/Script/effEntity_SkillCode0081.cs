/*
 * Drains living targets and passes their stats to the owner. ExecuteAction filters the targets and
 * adds each live one's current HP, ATK and SPD into the three totals. It then deals that target
 * damage equal to its current HP. After a short wait it adds the positive ATK and SPD totals to
 * the owner and heals the owner by the HP total. AffectAction only yields once.
 */
namespace SkillCode0081
{
	
	
	public class Entity : Skill.EntityBase
	{
		
		/// <summary>
		/// The three totals start at zero and only grow inside ExecuteAction, so running it again
		/// on the same instance adds onto the earlier sums.
		/// </summary>
		private int _hpParam;
		
		private int _atkParam;
		
		private int _spParam;
		
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
                : 
                base(owner, effBase)
		{
		}
		
		public Entity(Entity entity, MGChrParam affectOwner)
                : 
                base(entity, affectOwner)
		{
		}
		
		public int HpParam
		{
			get
			{
				return this._hpParam;
			}
		}
		
		public int AtkParam
		{
			get
			{
				return this._atkParam;
			}
		}
		
		public int SpdParam
		{
			get
			{
				return this._spParam;
			}
		}
		
		public override MGDef.SKILL.ENDTIMING_MODE EndMode
		{
			get
			{
				return MGDef.SKILL.ENDTIMING_MODE.EXECUTE;
			}
		}
		
		protected override string GetDetailTextDelivered()
		{
			string sacrificeStr = "生贄";
			return sacrificeStr;
		}
		
		public override System.Collections.IEnumerator ExecuteAction(System.Collections.Generic.List<MGChrParam> targetList, int uniqId)
		{
			// Narrows the caller's list with the effect's attach filter, relative to the owner;
			// dead entries are still skipped in the loop below.
			System.Collections.Generic.List<MGChrParam> targets = 
                        MGManager.BattleInfo.GetTargetList(this.AttachTargetFilter, this.Owner, targetList, true, false);
			System.Collections.Generic.IEnumerator<MGChrParam> enumerator = targets.GetEnumerator();
			try
			{
				for (
				; enumerator.MoveNext();
				)
				{
					MGChrParam prm = enumerator.Current;
					if (prm.IsDead)
					{
					}
					else
					{
						this._hpParam += prm.HpNow;
						this._atkParam += prm.ATK;
						this._spParam += prm.SPD;
						// Damage equals the HP read before the hit: a target at 120 HP adds 120 to
						// the HP total and then takes 120.
						int damage = prm.HpNow;
						prm.CreateText(MGDef.SKILL.DetailText.getSkillDetailStrWard(this.SkillEffectDiv), MGObject_TextBase.TEXT_COLOR.WHITE);
						prm.playEffect("RES_ID_EF1003", null);
						
						MGChrParam.ReceiveDamage(prm, damage, MGDef.ATTRIBUTE_IMPACT.NORMAL, false, false);
					}
				}
			}
			finally
			{
				if ((enumerator != null))
				{
					enumerator.Dispose();
				}
			}
			yield return MGManager.WaitTime(0.3f);
			this.Owner.playEffect("RES_ID_EF2001", null);
			MGManager.PlaySound("RES_ID_SE_BATTLE_BUFF_ABILITYUP");
			// Only positive totals are applied, so if every target was dead the owner just gets
			// the effect and sound.
			if ((this._atkParam > 0))
			{
				this.Owner.TOTAL_ATTACK += this._atkParam;
			}				
			if ((this._spParam > 0))
			{
				this.Owner.TOTAL_SPEED += this._spParam;
			}				
			if ((this._hpParam > 0))
			{
				this.Owner.RecoveryHp(this._hpParam);
			}				
			yield return MGManager.WaitTime(0.4f);
		}
		
		public override System.Collections.IEnumerator AffectAction(System.Collections.Generic.List<MGChrParam> targetList, int uniqId)
		{
			yield return 0;
		}
	}
}
