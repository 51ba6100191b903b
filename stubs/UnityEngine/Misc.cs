// Stand-in for the remaining engine helpers the game touches: IMGUI style values, Social
// (never signed in), the Android Java bridge (no Java VM: calls do nothing), JsonUtility (over Newtonsoft.Json).
using System;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyleState { public Color textColor { get; set; } = Color.black; public Texture2D background { get; set; } }
    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; alignment = other.alignment; normal = other.normal; } }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) { return false; }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return Newtonsoft.Json.JsonConvert.SerializeObject(obj); }
        public static string ToJson(object obj, bool prettyPrint) { return Newtonsoft.Json.JsonConvert.SerializeObject(obj, prettyPrint ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None); }
        public static T FromJson<T>(string json) { return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json); }
    }

    // On this player there is no Java VM: the bridge answers every call with nothing, and says so once.
    public class AndroidJavaObject : IDisposable
    {
        static bool told;
        protected static void NoJavaVM(string what)
        {
            if (told) return;
            told = true;
            Debug.Log("No Java VM on this player: " + what + " and later Java calls do nothing");
        }
        public AndroidJavaObject(string className, params object[] args) { NoJavaVM(className); }
        protected AndroidJavaObject() { }
        public void Call(string methodName, params object[] args) { NoJavaVM(methodName); }
        public T Call<T>(string methodName, params object[] args) { NoJavaVM(methodName); return default(T); }
        public T Get<T>(string fieldName) { NoJavaVM(fieldName); return default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { NoJavaVM(className); }
        public T CallStatic<T>(string methodName, params object[] args) { NoJavaVM(methodName); return default(T); }
        public void CallStatic(string methodName, params object[] args) { NoJavaVM(methodName); }
        public T GetStatic<T>(string fieldName) { NoJavaVM(fieldName); return default(T); }
        public void SetStatic<T>(string fieldName, T value) { NoJavaVM(fieldName); }
    }
    public static class AndroidJNI
    {
        public static int PushLocalFrame(int capacity) { return 0; }
        public static IntPtr PopLocalFrame(IntPtr ptr) { return IntPtr.Zero; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    // Stand-in for the platform's social sign-in: the local user is never authenticated.
    public static class Social
    {
        sealed class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get { return false; } }
            public string id { get { return "0"; } }
            public string userName { get { return ""; } }
            public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
        }
        public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();
        public static void ShowAchievementsUI() { Debug.Log("Social: no achievements UI on this player"); }
    }
}
