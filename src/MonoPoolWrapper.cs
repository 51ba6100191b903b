/*
 * Adapts a Gamelogic MonoBehaviourPool to the IMonoPool interface used by MonoPoolObject. Objects
 * handed out are tagged with this wrapper so that ReturnToPool sends them back here. Returned
 * objects are reparented under a named container GameObject, and an empty pool grows by one object
 * on demand.
 */
using System;
using Gamelogic.Extensions;
using UnityEngine;

/// <summary>
///     Wraps the Gamelogic MonoBehaviourPool to make it compatible with the MonoPoolObject
/// </summary>
public class MonoPoolWrapper<T> : IMonoPool where T : MonoPoolObject
{
    private const string DefaultPoolName = "Pooled objects";
    private readonly MonoBehaviourPool<T> monoPool;
    private string poolName;
    private GameObject poolParent;

    public MonoPoolWrapper(T prefab, int initialCount, Action<T> setToSleep, Action<T> wakeUp, string poolName = null)
    {
        if (poolName == null)
            poolName = prefab.name;
        this.poolName = poolName;

        // In testing mode no pool is built, and the pool field stays null.
        if (GalvoviaSettings.IsTesting)
        {
            //Can't create with new MonoBehaviourPool due to the passed pool and new GameObjects in constructor
            this.monoPool = null;
        }
        else
        {
            // Reading PoolParent here finds or creates the container before the pool instantiates
            // its first objects under it.
            this.monoPool = new MonoBehaviourPool<T>(prefab, initialCount, KillAction, setToSleep, wakeUp, PoolParent.transform);
        }
    }

    public GameObject PoolParent
    {
        get
        {
            if (poolParent == null)
            {
                poolParent = GameObject.Find(poolName);
                if (poolParent == null)
                {
                    poolParent = new GameObject(poolName);
                    // The new container is nested under a scene object named by DefaultPoolName,
                    // which must already exist.
                    poolParent.transform.SetParent(GameObject.Find(DefaultPoolName).transform);
                }
            }

            return poolParent;
        }
    }

    public T GetObjectFromPool()
    {
        T obj = null;
        if (!monoPool.IsObjectAvailable)
            obj = IncCapacityAndReturnObj();
        else
            obj = monoPool.GetNewObject();

        // Tagging the object lets its ReturnToPool call route back to this wrapper.
        obj.SetMonoPool(this);

        return obj;
    }

    private T IncCapacityAndReturnObj()
    {
        monoPool.IncCapacity(1);

        if (monoPool.IsObjectAvailable)
            return monoPool.GetNewObject();

        return null;
    }

    public void ReturnObject(MonoPoolObject pooledObj)
    {
        if (PoolParent != null && pooledObj != null)
            pooledObj.transform.SetParent(PoolParent.transform, true);
        monoPool.ReleaseObject(pooledObj as T);
    }

    public void ClearPool()
    {
        if (monoPool != null)
            monoPool.Clear();
    }

    private void KillAction(T obj)
    {
        if (obj != null)
            UnityEngine.Object.Destroy(obj.gameObject);
    }
}
