/*
 * Three block kinds, numbered 0 to 2: uncompressed, static and dynamic.
 */
namespace Unity.IO.Compression
{
	internal enum BlockType
	{
		Uncompressed = 0,
		Static = 1,
		Dynamic = 2
	}
}
