// Stands in for UnityEngine.SpriteRenderer: keeps its sprite, colour and flips.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
}
