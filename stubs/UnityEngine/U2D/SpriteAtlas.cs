// Stand-in for UnityEngine.U2D.SpriteAtlas: GetSprite hands out a blank Sprite with the asked name.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        public Sprite GetSprite(string name)
        {
            if (name == null) return null;
            if (!sprites.TryGetValue(name, out var s) || s == null) sprites[name] = s = new Sprite { name = name };
            return s;
        }
    }
}
