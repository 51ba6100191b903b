// Stand-in for Soomla's singleton helpers (Soomla.Traceback.Singletons): one MonoBehaviour instance per type, created on demand.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Traceback.Singletons
{
    public abstract class UnitySingleton : MonoBehaviour
    {
        static readonly Dictionary<Type, UnitySingleton> instances = new Dictionary<Type, UnitySingleton>();

        protected virtual bool DontDestroySingleton { get { return false; } }
        protected virtual void InitAfterRegisteringAsSingleInstance() { }

        protected virtual void Awake()
        {
            if (instances.TryGetValue(GetType(), out var existing) && existing != null && existing != this)
            {
                Destroy(gameObject);
                return;
            }
            Register(this);
        }

        static void Register(UnitySingleton s)
        {
            if (instances.TryGetValue(s.GetType(), out var existing) && existing == s) return;
            instances[s.GetType()] = s;
            if (s.DontDestroySingleton) DontDestroyOnLoad(s.gameObject);
            s.InitAfterRegisteringAsSingleInstance();
        }

        public static T GetSynchronousCodeGeneratedInstance<T>() where T : UnitySingleton
        {
            if (instances.TryGetValue(typeof(T), out var existing) && existing != null) return (T)existing;
            var created = new GameObject(typeof(T).Name).AddComponent<T>();
            Register(created);
            return created;
        }
    }

    public abstract class CodeGeneratedSingleton<T> : UnitySingleton where T : UnitySingleton { }
}
