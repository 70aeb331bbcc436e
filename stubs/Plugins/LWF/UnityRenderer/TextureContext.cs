// Stands in for the LWF renderer's Unity resource cache (LWF.UnityRenderer.TextureContext): a texture's material.
using UnityEngine;

namespace LWF.UnityRenderer
{
	public class TextureContext
	{
		public Material material;
	}
}
