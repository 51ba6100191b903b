// Stand-in for UnityEngine.Resources: text assets are read from the Resources/ folder beside the
// program (any file extension); anything else is a blank placeholder of the asked type (a component
// type comes on a new inactive GameObject), the same one for the same path (LoadAll of a folder
// gives one); or the asset
// that the host's AssetProvider makes for that path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Host hook: makes the asset (a prefab) for a path, or null where it has none; asked once a path.</summary>
        public static Func<string, Object> AssetProvider;

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static TextAsset LoadText(string path)
        {
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var file = Path.GetFileName(full);
            foreach (var candidate in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(candidate) == file || Path.GetFileName(candidate) == file)
                    return new TextAsset(File.ReadAllBytes(candidate)) { name = Path.GetFileNameWithoutExtension(candidate) };
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (!registered.TryGetValue(path, out var asset) && AssetProvider != null)
                asset = registered[path] = AssetProvider(path);
            if (asset != null)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                var text = LoadText(path);
                if (text != null || type == typeof(TextAsset)) return text;
                type = typeof(GameObject);
            }
            if (placeholders.TryGetValue((path, type), out var cached) && cached) return cached;
            var shortName = path.Substring(path.LastIndexOf('/') + 1);
            Object result;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = EngineLoop.MakeAsset(new GameObject(shortName));
                go.SetActive(false);
                result = type == typeof(GameObject) ? (Object)go : go.AddComponent(type);
            }
            else
            {
                result = (Object)Activator.CreateInstance(type, true);
                result.name = shortName;
            }
            return placeholders[(path, type)] = result;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (var o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] LoadAll(string path, Type type)
        {
            var list = new List<Object>();
            var dir = Path.Combine(Root, path);
            if ((type == typeof(TextAsset) || type == typeof(Object)) && Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir))
                    list.Add(new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) });
            else if (type != typeof(TextAsset) && type != typeof(Object))
                list.Add(Load(path, type));
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest { loaded = Load(path, type) };
            request.Finish();
            return request;
        }
    }
}
