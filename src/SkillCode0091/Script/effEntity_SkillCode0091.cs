/*
 * Forces the battle result when executed, with the sides reversed from SkillCode0090. An enemy
 * owner sets SKILL_WIN and any other owner sets SKILL_LOSE. AffectAction only yields once.
 */
namespace SkillCode0091
{
	
	
	public class Entity : Skill.EntityBase
	{
		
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
		
		public override MGDef.SKILL.ENDTIMING_MODE EndMode
		{
			get
			{
				return MGDef.SKILL.ENDTIMING_MODE.EXECUTE;
			}
		}
		
		protected override string GetDetailTextDelivered()
		{
			string detailText = string.Empty;
			return detailText;
		}
		
		public override System.Collections.IEnumerator ExecuteAction(System.Collections.Generic.List<MGChrParam> targetList, int uniqId)
		{
			// Swapping these two branches would make this effect behave exactly like
			// SkillCode0090.
			if (this.Owner.IsEnemy)
			{
				MGManager.BattleInfo.SetForceResult(MGDef.RESULT_TYPE.SKILL_WIN);
			}
			else
			{
				MGManager.BattleInfo.SetForceResult(MGDef.RESULT_TYPE.SKILL_LOSE);
			}
			yield return 0;
		}
		
		public override System.Collections.IEnumerator AffectAction(System.Collections.Generic.List<MGChrParam> targetList, int uniqId)
		{
			yield return 0;
		}
	}
}
