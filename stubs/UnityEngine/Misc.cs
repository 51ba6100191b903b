// Stand-in for the remaining engine helpers the game touches: IMGUI style values, Social
// (never signed in), the Android Java bridge (no Java VM: calls do nothing).
using System;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperRight }

    public class GUIStyleState { public Color textColor { get; set; } = Color.black; }
    public class GUIStyle
    {
        public GUIStyle() { }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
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
        protected AndroidJavaObject() { }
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
