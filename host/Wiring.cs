using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// What the editor's inspector did for a scene: each object that a component's serialized fields
/// (public, or [SerializeField]) point to is made here, as a child object carrying that type. A game
/// type with a static Instance is one object per scene, shared by every field that names it; a field
/// named like a prefab gets an asset (out of the scene) to copy from; art is a blank placeholder.
/// </summary>
public static class Wiring
{
    const int MaxDepth = 6;
    static readonly Assembly game = typeof(GalvoviaSettings).Assembly;
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static T Create<T>(string name, Transform parent = null) where T : Component
    {
        return (T)Create(typeof(T), name, parent, 0, false);
    }

    /// <summary>An asset (a prefab): out of the scene, to be copied with Instantiate.</summary>
    public static Component Prefab(Type type, string name)
    {
        return Create(type, name, null, 0, true);
    }

    /// <summary>A Doozy panel: the component with a UIElement of that name on its object.</summary>
    public static T Panel<T>(string elementName, Transform parent = null) where T : Component
    {
        var component = Create<T>(elementName, parent);
        Element(component.gameObject, elementName);
        return component;
    }

    public static DoozyUI.UIElement Element(GameObject go, string elementName)
    {
        var element = go.GetComponent<DoozyUI.UIElement>() ?? go.AddComponent<DoozyUI.UIElement>();
        element.elementName = elementName;
        return element;
    }

    static Component Create(Type type, string name, Transform parent, int depth, bool asset)
    {
        var go = new GameObject(name);
        if (asset) EngineLoop.MakeAsset(go);
        if (parent != null) go.transform.SetParent(parent, false);
        var component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
        // Doozy shows and hides by name: each element gets its own, as the editor named them.
        if (component is DoozyUI.UIElement element && element.elementName == "") element.elementName = name;
        Fill(component, depth);
        return component;
    }

    static bool IsSingleton(Type type)
    {
        return type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy) != null
            || type.GetField("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy) != null;
    }

    static bool LooksLikePrefab(string fieldName)
    {
        return fieldName.IndexOf("Prefab", StringComparison.OrdinalIgnoreCase) >= 0
            || fieldName.IndexOf("Template", StringComparison.OrdinalIgnoreCase) >= 0;
    }

    /// <summary>Fills the unset serialized reference fields of a game component.</summary>
    public static void Fill(Component component, int depth = 0)
    {
        if (component.GetType().Assembly != game) return;
        var parent = Panels.ContentParent(component, !EngineLoop.IsAsset(component.gameObject));
        for (var t = component.GetType(); t != null && t.Assembly == game; t = t.BaseType)
        {
            foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsLiteral) continue;
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.GetCustomAttribute<NonSerializedAttribute>() != null || f.GetCustomAttribute<HideInInspector>() != null) continue;
                if (f.GetValue(component) != null) continue;
                var value = Make(Placed.CellType(component.GetType(), f), f.Name, parent, depth + 1);
                if (value != null) f.SetValue(component, value);
            }
        }
        Panels.HookShowEvents(component);
        Placed.Add(component, depth);
    }

    /// <summary>A child object carrying the type, its references filled like the scene's.</summary>
    public static Component Child(Type type, string name, Transform parent, int depth)
    {
        return Create(type, name, parent, depth + 1, false);
    }

    static object Make(Type type, string name, Transform parent, int depth)
    {
        if (type == typeof(GameObject))
        {
            if (depth > MaxDepth) return null;
            var go = new GameObject(name);
            if (LooksLikePrefab(name)) EngineLoop.MakeAsset(go);
            else go.transform.SetParent(parent, false);
            return go;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (type.IsAbstract || depth > MaxDepth) return null;
            bool prefab = LooksLikePrefab(name);
            if (!prefab && type.Assembly == game && IsSingleton(type))
            {
                var existing = Object.FindObjectsOfType<Object>(true).FirstOrDefault(type.IsInstanceOfType);
                if (existing != null) return existing;
            }
            return Create(type, name, prefab ? null : parent, depth, prefab);
        }
        if (typeof(Object).IsAssignableFrom(type))
        {
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
            return Activator.CreateInstance(type);
        return null;
    }
}
