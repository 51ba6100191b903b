// Stand-in for UnityEngine.SceneManagement: the host registers each scene as a builder that
// creates its objects; LoadScene(Async) unloads the scene's objects but DontDestroyOnLoad ones
// and runs the named scene's builder at the end of the frame, then Awake/OnEnable follow.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(string name, int index) { this.name = name; buildIndex = index; }
        public string name { get; }
        public int buildIndex { get; }
        public bool IsValid() { return name != null; }
        public override string ToString() { return name ?? "(no scene)"; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        static Scene active;
        static string pending;
        static AsyncOperation pendingOperation;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>Host hook: registers a scene, in build order, as the code that creates its objects.</summary>
        public static void RegisterScene(string name, Action build)
        {
            int i = IndexOf(name);
            if (i >= 0) builders[i] = new KeyValuePair<string, Action>(name, build);
            else builders.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static Scene GetActiveScene() { return active; }

        static string NameOf(int index) { return index >= 0 && index < builders.Count ? builders[index].Key : null; }
        static int IndexOf(string name) { return builders.FindIndex(b => string.Equals(b.Key, name, StringComparison.OrdinalIgnoreCase)); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }
        public static void LoadScene(string sceneName) { Request(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Request(sceneName); }

        static AsyncOperation Request(string sceneName)
        {
            if (sceneName == null || IndexOf(sceneName) < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            pending = sceneName;
            pendingOperation = new AsyncOperation();
            // Outside a frame the load runs at once, inside this call; Unity's LoadScene never
            // completes before the next frame.
            if (!EngineLoop.InFrame) ProcessPendingLoad();
            return pendingOperation;
        }

        internal static void ProcessPendingLoad()
        {
            if (pending == null || !pendingOperation.allowSceneActivation) return;
            var name = pending;
            var op = pendingOperation;
            pending = null;
            pendingOperation = null;
            var previous = active;
            EngineLoop.UnloadScene();
            if (previous.IsValid()) sceneUnloaded?.Invoke(previous);
            int index = IndexOf(name);
            active = new Scene(builders[index].Key, index);
            EngineLoop.BuildScene(builders[index].Value);
            Time.LevelLoaded();
            op.Finish();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset() { active = default(Scene); pending = null; pendingOperation = null; }
    }
}
