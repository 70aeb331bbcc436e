/*
 * Effect master for this ailment that points to the Entity type of the same namespace.
 */
namespace StatusError0006
{
	
	
	public class EffectMaster : StatusError.StatusErrorEffectBase
	{
		
		public EffectMaster()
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
