// Stands in for the SpriteStudio 5 player's data library (Library_SpriteStudio): the key-frame and mesh values
// that the game's LZSS serializer packs, as plain serializable data.
using System;
using UnityEngine;

public static class Library_SpriteStudio
{
	public static class KeyFrame
	{
		public static class ValueCell
		{
			[Serializable]
			public class Data
			{
				public int TextureNo;
				public Rect Rectangle;
				public Vector2 Pivot;
				public Vector2 SizeOriginal;
				public string name;
			}
		}

		[Serializable]
		public class ValueBools
		{
			public int Flag;
		}

		[Serializable]
		public class ValueQuadrilateral
		{
			public Vector2[] _coordinate = new Vector2[0];
		}
	}

	public static class AnimationData
	{
		public static class Fix
		{
			[Serializable]
			public class MeshAlies
			{
				public Vector3[] Coordinate = new Vector3[0];
				public Color32[] ColorOverlay = new Color32[0];
				public Vector2[] UV = new Vector2[0];
				public Vector2[] UV2 = new Vector2[0];
			}
		}
	}
}
