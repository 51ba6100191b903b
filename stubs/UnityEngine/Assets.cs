// Stand-in for Unity's asset types (Sprite, Texture, Material, AudioClip, TextAsset, ...): blank
// placeholders with a name; TextAsset holds the text of a file from Resources/.
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; } = new Rect(0, 0, 1, 1);
    }

    public class Material : Object
    {
        public Material() { }
        public Color color { get; set; } = Color.white;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Stays 0 unless stub code sets it; a Unity clip reports its duration in seconds.
        /// </summary>
        public float length { get; internal set; }
    }

    public class RuntimeAnimatorController : Object { }
}
