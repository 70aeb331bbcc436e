// The game's own code, missing from the first commit, written from its callers: the battle's 3D camera with the post
// filter (bloom and colour correction). MG3dStageWork sets the filter values per mode: index 0 while the field
// animates, 1 for the ambient look. Nothing is drawn without Unity.
using UnityEngine;

public class MGCamera_3d_Filter : MonoBehaviour
{
	public Material matRenderBG;

	public static float[] bloomPowTbl = new float[2];
	public static float[] bloomThresholdTbl = new float[2];
	public static float[] bloomRadiusTbl = new float[2];
	public static float[] bloomTexDivisionTbl = new float[2];
	public static float[] correctSaturationTbl = new float[2];
	public static float[] correctBrightnessTbl = new float[2];
	public static float[] correctContrastTbl = new float[2];
	public static float[] correctColorScaleRTbl = new float[2];
	public static float[] correctColorScaleGTbl = new float[2];
	public static float[] correctColorScaleBTbl = new float[2];
}
