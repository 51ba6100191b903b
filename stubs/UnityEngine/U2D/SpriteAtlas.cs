// Stand-in for UnityEngine.U2D.SpriteAtlas: GetSprite hands out a blank Sprite with the asked name.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        public int spriteCount { get { return sprites.Count; } }
        public bool isVariant { get { return false; } }
        public string tag { get { return name; } }
        public Sprite GetSprite(string name)
        {
            if (name == null) return null;
            if (!sprites.TryGetValue(name, out var s) || s == null) sprites[name] = s = new Sprite { name = name };
            return s;
        }
        public int GetSprites(Sprite[] result)
        {
            int i = 0;
            foreach (var s in sprites.Values) { if (i >= result.Length) break; result[i++] = s; }
            return i;
        }
        public bool CanBindTo(Sprite sprite) { return sprite != null && sprites.ContainsValue(sprite); }
    }
}
