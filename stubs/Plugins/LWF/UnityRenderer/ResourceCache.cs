// Stands in for the LWF renderer's Unity resource cache (LWF.UnityRenderer.ResourceCache): nothing is drawn; a loaded
// animation caches the textures its data names (LWFObject.Load), each with a blank material.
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
