/*
 * A lazily created singleton that maps each PoolType to one ObjectPool and forwards spawn, destroy
 * and reset calls to it. ObjectPoolsInitializers fills it through CreatePool. Spawn returns null
 * and Destroy does nothing while no pool is registered at all.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ObjectPoolManager
{

    public Dictionary<PoolType, ObjectPool> objectsPool;

    static ObjectPoolManager instance;

    public static ObjectPoolManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ObjectPoolManager();
                instance.objectsPool = new Dictionary<PoolType, ObjectPool>();
            }
            return instance;
        }
    }

    /// <summary>
    /// A repeated call for a registered type keeps the existing pool and clears it; the passed pool
    /// is dropped.
    /// </summary>
    public void CreatePool(PoolType type,ObjectPool pool)
    {
        if (!objectsPool.ContainsKey(type))
        {
            objectsPool.Add(type, pool);
        }
        else
        {
            objectsPool[type].Clear();
        }
    }

    public void Reset()
    {
        foreach (var pool in objectsPool)
        {
            pool.Value.Reset();
        }
    }

    /// <summary>
    /// Returns null for an unregistered type, because the lookup's exception is swallowed.
    /// </summary>
    public ObjectPool GetPool(PoolType type)
    {
        try
        {
            return objectsPool[type];
        }
        catch
        {

        }
        return null;
    }

    public GameObject Spawn(PoolType type,Vector3 instantiateVector)
    {
        if (Instance.objectsPool.Any())
        {
            return Instance.GetPool(type).Spawn(instantiateVector, Quaternion.identity);
        }
        return null;
    }

    public void Destroy(PoolType type,GameObject target)
    {
        if (Instance.objectsPool.Any())
        {
            Instance.GetPool(type).Destroy(target);
        }
    }

}
