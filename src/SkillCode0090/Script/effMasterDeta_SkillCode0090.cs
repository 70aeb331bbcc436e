/*
 * Parsed master that maps this effect to the Entity type of the same namespace.
 */
namespace SkillCode0090
{
	
	
	public class ParsedEffectMaster : Skill.ParsedEffectMaster
	{
		
		public ParsedEffectMaster()
		{
		}
		
		public override System.Type GetEntityType
		{
			get
			{
				return typeof(Entity);
			}
		}
	}
}
