/*
 * Serializable axis selections: None is 0, then single axes, pairs and XYZ numbered 1 to 7.
 */
using System;

namespace WeldaNex
{
	[Serializable]
	public enum ApplyTargetAxis
	{
		None = 0,
		Axis_X,
		Axis_Y,
		Axis_Z,
		Axis_XY,
		Axis_XZ,
		Axis_YZ,
		Axis_XYZ
	}
}
