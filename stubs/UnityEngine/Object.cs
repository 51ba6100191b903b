// Stand-in for UnityEngine.Object: the base of every engine object, with Unity's
// "destroyed objects compare equal to null" rule, Instantiate (copies an object
// tree with its components), Destroy (at the end of the frame) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;
        internal readonly int instanceId = ++nextInstanceId;
        internal bool isDestroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }
        public HideFlags hideFlags { get; set; }

        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }
        public override bool Equals(object other)
        {
            if (other == null) return isDestroyed;
            return other is Object o && this == o;
        }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                // An object that is neither a GameObject nor a component gets a shallow
                // MemberwiseClone here, so reference fields such as lists stay shared with the
                // original. Unity copies the object's serialized data instead.
                var copy = (Object)original.MemberwiseCloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineLoop.Suspend();
            GameObject clone;
            try
            {
                clone = CloneTree(sourceGo, map);
                clone.name = sourceGo.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
                if (parent != null) clone.transform.SetParent(parent, worldStays);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            finally { EngineLoop.Resume(); }
            EngineLoop.Refresh(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        internal object MemberwiseCloneObject() { return MemberwiseClone(); }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            go.SetActiveSilently(src.activeSelf);
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            var t = go.transform;
            var st = src.transform;
            map[st] = t;
            t.CopyLocalFrom(st);
            foreach (var comp in src.components)
            {
                if (comp is Transform) continue;
                // MemberwiseClone copies every field, private and non-serialized ones included.
                // Unity's Instantiate copies only serialized fields, so non-serialized fields
                // start at their initial values in Unity but keep the original's values here.
                var c = (Component)comp.MemberwiseCloneObject();
                c.ResetForClone(go);
                go.components.Add(c);
                EngineLoop.Register(c);
                map[comp] = c;
            }
            foreach (var child in st.children.ToArray())
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentSilently(t);
                cc.transform.CopyLocalFrom(child);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] FieldsOf(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[type] = list.ToArray();
        }

        // Unity copies the serialized state of a prefab: references into the copied tree point to the copies,
        // lists and arrays are copied rather than shared.
        static void RemapFields(Component c, Dictionary<object, object> map)
        {
            foreach (var f in FieldsOf(c.GetType()))
            {
                if (f.IsInitOnly || f.FieldType.IsValueType || f.FieldType == typeof(string)) continue;
                var value = f.GetValue(c);
                if (value == null) continue;
                if (map.TryGetValue(value, out var mapped)) { f.SetValue(c, mapped); continue; }
                if (value is Array arr && arr.Rank == 1)
                {
                    var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                    for (int i = 0; i < arr.Length; i++) { var e = arr.GetValue(i); copy.SetValue(e != null && map.TryGetValue(e, out var m) ? m : e, i); }
                    f.SetValue(c, copy);
                }
                else if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var e in list) copy.Add(e != null && map.TryGetValue(e, out var m) ? m : e);
                    f.SetValue(c, copy);
                }
            }
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { EngineLoop.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity's DontDestroyOnLoad works only on a root GameObject and warns when given a
            // child; this stub accepts a child and marks the child's root instead, keeping the
            // whole hierarchy.
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)EngineLoop.FindFirst(typeof(T), includeInactive); }
        public static Object FindObjectOfType(Type type) { return EngineLoop.FindFirst(type, false); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var all = EngineLoop.FindAll(typeof(T), includeInactive);
            var result = new T[all.Count];
            for (int i = 0; i < all.Count; i++) result[i] = (T)all[i];
            return result;
        }
        public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindAll(type, false).ToArray(); }
    }

    [Flags]
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
}
