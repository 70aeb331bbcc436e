/*
 * Lasting ailment in CONTINUES mode. Its execute step only yields once. On affect it plays an
 * effect and waits, without attaching a clone. AffectParam raises NUMBNESS_FLG, and the detail
 * text is a fixed label.
 */
namespace StatusError0005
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
			this.Owner.playEffect("RES_ID_EF3001", null);
			yield return MGManager.WaitTime(0.4f);
		}
		
		protected override string GetDetailTextDelivered()
		{
			string elementStr = "移動不能";
			return elementStr;
		}
		
		public override void AffectParam(MGSkillAffectedParam param)
		{
			param.NUMBNESS_FLG = true;
		}
	}
}
