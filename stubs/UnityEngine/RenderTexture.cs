// Stands in for UnityEngine.RenderTexture: a render target's size; nothing is rendered.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            w = width;
            h = height;
            this.depth = depth;
        }

        public int depth { get; set; }
        public static RenderTexture active { get; set; }

        public bool Create() { return true; }
        public void Release() { }
    }
}
