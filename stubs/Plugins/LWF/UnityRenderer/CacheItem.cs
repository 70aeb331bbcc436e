// Stands in for the LWF renderer's Unity resource cache (LWF.UnityRenderer.CacheItem): one cached entity.
namespace LWF.UnityRenderer
{
	public class CacheItem<T>
	{
		readonly T _entity;

		public CacheItem(T entity)
		{
			_entity = entity;
		}

		public T Entity()
		{
			return _entity;
		}
	}
}
