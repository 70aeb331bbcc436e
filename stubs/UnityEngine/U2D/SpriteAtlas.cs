// Stands in for UnityEngine.U2D.SpriteAtlas: an atlas asset; as its sprites are not to be had, each name asked for is a blank sprite.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public int spriteCount { get { return sprites.Count; } }

        public Sprite GetSprite(string name)
        {
            Sprite s;
            if (name == null) return null;
            if (!sprites.TryGetValue(name, out s))
            {
                var tex = new Texture2D(2, 2) { name = name };
                s = Sprite.Create(tex, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
                s.name = name;
                sprites[name] = s;
            }
            return s;
        }

        public int GetSprites(Sprite[] result)
        {
            int n = 0;
            foreach (var s in sprites.Values) { if (n >= result.Length) break; result[n++] = s; }
            return n;
        }
    }
}
