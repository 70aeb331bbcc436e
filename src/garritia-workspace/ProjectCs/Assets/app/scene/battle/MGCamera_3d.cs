// The game's own code, missing from the first commit, written from its callers: the battle's 3D camera without post
// filter (MG3dStageWork adds it in place of MGCamera_3d_Filter when the post filter is off), drawing the field camera's
// picture (backgroundImageTex) behind the scene through matRenderBG. Nothing is drawn without Unity.
using UnityEngine;

public class MGCamera_3d : MonoBehaviour
{
	public Material matRenderBG;
	public RenderTexture backgroundImageTex;
}
