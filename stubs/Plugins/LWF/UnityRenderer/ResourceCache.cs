// Stands in for the LWF renderer's Unity resource cache (LWF.UnityRenderer.ResourceCache): nothing is drawn; it holds
// the textures that a loaded animation's data names.
using System.Collections.Generic;

namespace LWF.UnityRenderer
{
	public class ResourceCache
	{
		static readonly ResourceCache _instance = new ResourceCache();

		public static ResourceCache SharedInstance()
		{
			return _instance;
		}

		/// <summary>The textures in use, by name.</summary>
		public Dictionary<string, CacheItem<TextureContext>> textureCache = new Dictionary<string, CacheItem<TextureContext>>();
	}
}
