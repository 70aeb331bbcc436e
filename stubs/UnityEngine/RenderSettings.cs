// Stands in for UnityEngine.RenderSettings: the scene's lighting settings, kept and not drawn.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
    }
}
