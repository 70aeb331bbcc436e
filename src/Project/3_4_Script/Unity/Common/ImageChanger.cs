// The game's own component, missing from the first commit, written from its callers: puts a mini character's own
// texture and UV data (RES_ID_I<name>_TEX / _UV) on its SpriteStudio parts (MiniCharacterController). The SpriteStudio
// stand-in draws nothing, so there is nothing to replace: it reports whether both parts of the image were there.
using System;
using UnityEngine;

public class ImageChanger : MonoBehaviour
{
	public void ReplaceImage(Script_SpriteStudio_PartsRoot partsRoot, Texture2D texture, TextAsset uvData, Action<bool> onFinish)
	{
		if (onFinish != null)
		{
			onFinish(partsRoot != null && texture != null && uvData != null);
		}
	}
}
