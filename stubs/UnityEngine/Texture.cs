// Stands in for UnityEngine.Texture: an image's size and settings; nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int w, h;

        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }
}
