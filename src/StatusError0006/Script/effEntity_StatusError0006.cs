/*
 * Lasting ailment in CONTINUES mode. ExecuteAction only yields once, and AffectAction just waits,
 * with no visual effect and no clone. While applied, it sets SLEEP_FLG on the affected parameters,
 * and its detail text is a fixed label.
 */
namespace StatusError0006
{
	
	
	public class Entity : StatusError.EntityBase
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
				return MGDef.SKILL.ENDTIMING_MODE.CONTINUES;
			}
		}
		
		public override System.Collections.IEnumerator ExecuteAction(System.Collections.Generic.List<MGChrParam> targetList, int uniqID)
		{
			yield return 0;
		}
		
		public override System.Collections.IEnumerator AffectAction(System.Collections.Generic.List<MGChrParam> targetList, int uniqID)
		{
			yield return MGManager.WaitTime(0.4f);
		}
		
		protected override string GetDetailTextDelivered()
		{
			string detailText = "睡眠";
			return detailText;
		}
		
		public override void AffectParam(MGSkillAffectedParam param)
		{
			param.SLEEP_FLG = true;
		}
	}
}
