// Stand-in for Gamelogic Extensions' MonoBehaviourPool<T> (Gamelogic.Extensions): a working pool of prefab instances.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gamelogic.Extensions
{
    public class MonoBehaviourPool<T> where T : MonoBehaviour
    {
        readonly T prefab;
        readonly Transform parent;
        readonly Action<T> destroyObject, setToSleep, wakeUp;
        readonly List<T> sleeping = new List<T>();
        readonly List<T> awake = new List<T>();

        public MonoBehaviourPool(T prefab, int initialCount, Action<T> destroyObject, Action<T> setToSleep, Action<T> wakeUp, Transform parent = null)
        {
            this.prefab = prefab;
            this.parent = parent;
            this.destroyObject = destroyObject;
            this.setToSleep = setToSleep;
            this.wakeUp = wakeUp;
            IncCapacity(initialCount);
        }

        public bool IsObjectAvailable { get { return sleeping.Count > 0; } }

        public void IncCapacity(int increment)
        {
            for (int i = 0; i < increment; i++)
            {
                var obj = parent != null ? UnityEngine.Object.Instantiate(prefab, parent) : UnityEngine.Object.Instantiate(prefab);
                setToSleep?.Invoke(obj);
                sleeping.Add(obj);
            }
        }

        public T GetNewObject()
        {
            if (sleeping.Count == 0) return null;
            var obj = sleeping[sleeping.Count - 1];
            sleeping.RemoveAt(sleeping.Count - 1);
            awake.Add(obj);
            wakeUp?.Invoke(obj);
            return obj;
        }

        public void ReleaseObject(T obj)
        {
            if (obj == null || !awake.Remove(obj)) return;
            setToSleep?.Invoke(obj);
            sleeping.Add(obj);
        }

        public void Clear()
        {
            foreach (var obj in awake) destroyObject?.Invoke(obj);
            foreach (var obj in sleeping) destroyObject?.Invoke(obj);
            awake.Clear();
            sleeping.Clear();
        }
    }
}
