/*
 * On execute, every target in the passed list gets a label text, a visual effect, a sound and a
 * heal of its full max HP, all in a single pass. One wait follows the whole loop. AffectAction
 * only yields once.
 */
namespace SKillCode0100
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
			string resurrectionStr = "蘇生";
			return resurrectionStr;
		}
		
		public override System.Collections.IEnumerator ExecuteAction(System.Collections.Generic.List<MGChrParam> targetList, int uniqId)
		{
			// Walks the caller's list as given, with no filter or dead check, so the caller alone
			// decides who is included.
			System.Collections.Generic.IEnumerator<MGChrParam> enumerator = targetList.GetEnumerator();
			try
			{
				for (
				; enumerator.MoveNext();
				)
				{
					MGChrParam prm = enumerator.Current;
					prm.CreateText(MGDef.SKILL.DetailText.getSkillDetailStrWard(this.SkillEffectDiv), MGObject_TextBase.TEXT_COLOR.WHITE);
					prm.playEffect("RES_ID_EF2013", null);
					MGManager.PlaySound("SE_BATTLE_BUFF_HEAL");
					// Passes HpMax as the heal amount whatever the current HP is, so a unit at 30
					// of 100 still gets RecoveryHp(100).
					prm.RecoveryHp(prm.HpMax);
				}
			}
			finally
			{
				if ((enumerator != null))
				{
					enumerator.Dispose();
				}
			}
			// The wait runs once after all targets, so every target's effect and sound start
			// together.
			yield return MGManager.WaitTime(0.4f);
		}
		
		public override System.Collections.IEnumerator AffectAction(System.Collections.Generic.List<MGChrParam> targetList, int uniqId)
		{
			yield return 0;
		}
	}
}
