using System;
using UnityEngine;

/// <summary>
///     For making a <see cref="MonoBehaviour" /> poolable, inherit it from MonoPoolObject and create a Prefab for it;
///     a pooled instance goes back to its pool with ReturnToPool
/// </summary>
public class MonoPoolObject : MonoBehaviour
{
    /// <summary>
    /// Shared callbacks for pools, skipping objects that were already destroyed.
    /// </summary>
    public static Action<MonoPoolObject> DefaultSleepAction = obj =>
    {
        if (obj != null)
            obj.OnSleep();
    };

    public static Action<MonoPoolObject> DefaultAwakeAction = obj =>
    {
        if (obj != null)
            obj.OnAwake();
    };

    protected IMonoPool monoPool;

    /// <summary>
    ///     Method that will be invoked on release
    /// </summary>
    protected virtual void OnSleep()
    {
        gameObject.SetActive(false);
        gameObject.transform.Rotate(Vector3.zero); //https://forum.unity.com/threads/rotation-issue-on-instantiation.575722/
    }

    /// <summary>
    ///     Method that will be invoked on wake-up
    /// </summary>
    protected virtual void OnAwake()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    ///     Sets the pool this object belongs to
    /// </summary>
    public void SetMonoPool(IMonoPool pool)
    {
        monoPool = pool;
    }

    /// <summary>
    /// Does nothing for an object that was never handed out by a pool.
    /// </summary>
    public void ReturnToPool()
    {
        if (monoPool != null)
            monoPool.ReturnObject(this);
    }
}
