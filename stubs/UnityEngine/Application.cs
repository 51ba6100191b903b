// Stand-in for UnityEngine.Application, SystemInfo and Screen: a headless Linux player.
// persistentDataPath is UNITY_PERSISTENT_DATA_PATH when set, else PersistentData/ beside the program.
// UNITY_EDITOR=1 plays the editor's part (isEditor: the game's debug mode, keys and cheats).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor { get { return Environment.GetEnvironmentVariable("UNITY_EDITOR") == "1"; } }
        /// <summary>
        /// Always true, unlike Unity, where it is false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get; internal set; } = true;
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always English, where Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.standin.hospital";
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { EngineLoop.Quit(); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans, Chinese, English,
        French, German, Indonesian, Italian, Japanese, Korean,
        Portuguese, Russian,
        Spanish, ChineseSimplified
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                var id = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID");
                return string.IsNullOrEmpty(id) ? Environment.MachineName.ToLowerInvariant() + "-standin" : id;
            }
        }
        public static string deviceModel { get { return "Headless"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable and fixed at 1080 by 1920, whereas Unity's Screen.width and height are
        /// read-only and give the real display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}
