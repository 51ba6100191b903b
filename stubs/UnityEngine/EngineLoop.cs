// Stand-in for the Unity player loop. It keeps the live objects, calls the MonoBehaviour
// messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplicationFocus/Pause/Quit, private ones too, as Unity does), runs coroutines, applies
// Destroy at the end of the frame and carries out scene loads. The host calls Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Behaviour> pendingRefresh = new List<Behaviour>();
        static int suspendDepth;
        static int nextOrder;
        static float fixedAccumulator;
        internal static Coroutine current;

        /// <summary>Exceptions thrown by game code inside engine messages and coroutines (Unity logs them and goes on).</summary>
        public static int ExceptionCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static bool InFrame { get; private set; }

        // ---- registry ----
        internal static void Register(GameObject go) { gameObjects.Add(go); }
        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) { mb.order = ++nextOrder; behaviours.Add(mb); }
        }
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (var go in gameObjects.ToArray()) if (!go.isDestroyed && !go.transform.root.gameObject.isAsset) yield return go;
        }

        public static bool IsAsset(GameObject go) { return go.transform.root.gameObject.isAsset; }

        /// <summary>Marks a GameObject tree as an asset (a prefab): it is out of the scene, gets no messages and survives scene loads.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        // While suspended (a scene being built, a tree being copied) no Awake/OnEnable is sent;
        // Resume sends them for everything created meanwhile, as Unity does once a scene is loaded.
        internal static void Suspend() { suspendDepth++; }
        internal static void Resume()
        {
            if (--suspendDepth > 0) return;
            var pending = pendingRefresh.ToArray();
            pendingRefresh.Clear();
            foreach (var b in pending) Refresh(b);
        }

        internal static void Refresh(GameObject go)
        {
            if (go == null) return;
            foreach (var c in go.components.ToArray()) if (c is Behaviour b) Refresh(b);
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Refresh(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.isDestroyed || mb.gameObject == null) return;
            var go = mb.gameObject;
            if (go.transform.root.gameObject.isAsset) return;
            if (suspendDepth > 0) { if (!pendingRefresh.Contains(mb)) pendingRefresh.Add(mb); return; }
            if (go.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake", null);
            }
            bool shouldLive = !mb.isDestroyed && go.activeInHierarchy && mb.enabled;
            if (shouldLive && !mb.live) { mb.live = true; Send(mb, "OnEnable", null); }
            else if (!shouldLive && mb.live)
            {
                mb.live = false;
                Send(mb, "OnDisable", null);
            }
            if (!go.activeInHierarchy && mb.coroutines.Count > 0) StopCoroutines(mb, co => true);
        }

        // ---- messages ----
        static MethodInfo Find(Type type, string name)
        {
            var key = (type, name);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethod) { m = candidate; break; }
                if (m != null) break;
            }
            return methodCache[key] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            return m.Invoke(mb, ps.Length == 0 ? null : new[] { arg });
        }

        /// <summary>Sends an engine message; exceptions are logged and counted, and the loop goes on, as in Unity.</summary>
        public static void Send(MonoBehaviour mb, string name, object arg)
        {
            if (Find(mb.GetType(), name) == null) return;
            try
            {
                var result = Call(mb, name, arg);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            ExceptionCount++;
            Debug.LogException(e);
        }

        /// <summary>Sends a message (OnApplicationFocus, OnApplicationPause, ...) to every live MonoBehaviour.</summary>
        public static void SendToAll(string name, object arg)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.live && !mb.isDestroyed) Send(mb, name, arg);
        }

        // ---- find ----
        internal static Object FindFirst(Type type, bool includeInactive)
        {
            foreach (var go in LiveGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) return go;
                foreach (var c in go.components) if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            var l = new List<Object>();
            foreach (var go in LiveGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) { l.Add(go); continue; }
                foreach (var c in go.components) if (!c.isDestroyed && type.IsInstanceOfType(c)) l.Add(c);
            }
            return l;
        }
        internal static GameObject FindGameObject(string path)
        {
            var parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var go in LiveGameObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[0]) continue;
                if (path.StartsWith("/") && go.transform.parent != null) continue;
                if (parts.Length == 1) return go;
                var t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj)
        {
            if (obj == null) return;
            if (!(obj is GameObject) && !(obj is Component)) { obj.isDestroyed = true; return; }
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform t) DestroyTree(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject?.components.Remove(c);
            }
            else obj.isDestroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            if (go.isDestroyed) return;
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            go.transform.SetParentSilently(null);
            go.isDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.isDestroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Send(mb, "OnDisable", null); }
                StopCoroutines(mb, co => true);
                if (mb.awoken) Send(mb, "OnDestroy", null);
            }
            c.isDestroyed = true;
        }

        static void FlushDestroyQueue()
        {
            if (destroyQueue.Count == 0) return;
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var obj in batch) DestroyNow(obj);
            }
            Sweep();
        }

        // Destroyed objects leave the registry in one pass after a batch (one by one, a scene's
        // thousands of objects took quadratic time).
        static void Sweep()
        {
            gameObjects.RemoveAll(go => go.isDestroyed);
            behaviours.RemoveAll(mb => mb.isDestroyed);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            owner.coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var co in owner.coroutines.ToArray())
                if (which(co)) { co.done = true; owner.coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            var previous = current;
            current = co;
            co.lastFrame = Time.frameCount;
            try
            {
                while (!co.done && co.stack.Count > 0)
                {
                    var top = co.stack.Peek();
                    bool more;
                    try { more = top.MoveNext(); }
                    catch (Exception e) { Report(e); co.done = true; break; }
                    if (co.done) break;
                    if (!more) { co.stack.Pop(); continue; }
                    var y = top.Current;
                    if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                    co.wait = y;
                    co.waitStart = Time.time;
                    return;
                }
                co.done = true;
                co.owner.coroutines.Remove(co);
            }
            finally { current = previous; }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.lastFrame == Time.frameCount) return false;
            switch (w)
            {
                case null: return true;
                case WaitForSeconds s: return Time.time - co.waitStart >= s.seconds;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.coroutines.Count == 0) continue;
                foreach (var co in mb.coroutines.ToArray())
                    if (!co.done && Ready(co, endOfFrame)) Advance(co);
            }
        }

        // ---- the frame ----
        public static void Step(float deltaTime)
        {
            InFrame = true;
            try
            {
                Time.BeginFrame(deltaTime);
                foreach (var mb in behaviours.ToArray())
                    if (mb.live && !mb.started && !mb.isDestroyed) { mb.started = true; Send(mb, "Start", null); }

                // Nothing bounds the accumulator, so one long step runs many FixedUpdate passes,
                // 50 for a step of 1 with timeScale 1 and fixedDeltaTime 0.02; Unity limits this
                // with Time.maximumDeltaTime.
                fixedAccumulator += deltaTime * Time.timeScale;
                while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.BeginFixed();
                    foreach (var mb in behaviours.ToArray())
                        if (mb.live && mb.started && !mb.isDestroyed) Send(mb, "FixedUpdate", null);
                    Time.EndFixed();
                }
                foreach (var mb in behaviours.ToArray())
                    if (mb.live && mb.started && !mb.isDestroyed) Send(mb, "Update", null);
                RunCoroutines(false);
                foreach (var mb in behaviours.ToArray())
                    if (mb.live && mb.started && !mb.isDestroyed) Send(mb, "LateUpdate", null);
                RunCoroutines(true);
                FlushDestroyQueue();
                SceneManager.ProcessPendingLoad();
                FlushDestroyQueue();
            }
            finally { InFrame = false; }
        }

        /// <summary>
        /// What the (mobile) player does on quit: the app goes to the background (OnApplicationPause,
        /// OnApplicationFocus), then OnApplicationQuit to every live MonoBehaviour; PlayerPrefs are saved.
        /// </summary>
        public static void Quit()
        {
            Application.isFocused = false;
            SendToAll("OnApplicationPause", true);
            SendToAll("OnApplicationFocus", false);
            SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>Destroys every scene object and resets time and state, as a new run of the program
        /// would; assets (prefabs) stay loaded.</summary>
        public static void Reset()
        {
            foreach (var go in gameObjects.ToArray()) if (go.transform.parent == null && !go.isAsset) DestroyTree(go);
            gameObjects.RemoveAll(go => go.isDestroyed || !go.transform.root.gameObject.isAsset);
            behaviours.Clear(); destroyQueue.Clear(); pendingRefresh.Clear();
            suspendDepth = 0; fixedAccumulator = 0f; ExceptionCount = 0; QuitRequested = false; Application.isFocused = true;
            Time.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reload();
        }

        internal static void UnloadScene()
        {
            foreach (var go in gameObjects.ToArray())
                if (!go.isDestroyed && go.transform.parent == null && !go.dontDestroyOnLoad && !go.isAsset) DestroyTree(go);
            Sweep();
        }
        internal static void BuildScene(Action build)
        {
            Suspend();
            try { build(); }
            finally { Resume(); }
        }
    }
}
