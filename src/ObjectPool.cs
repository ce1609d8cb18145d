using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pooled tile kinds; ObjectPoolsInitializers pairs them with its pathObjects in this order.
/// </summary>
public enum PoolType
{
    Ground, MovingTile, AlignTile
};

/// <summary>
/// Keeps inactive copies of one prefab and hands them out; a copy goes back by being deactivated.
/// </summary>
public class ObjectPool
{
    GameObject prefab;
    System.Action<GameObject> onCreate;
    List<GameObject> pooled = new List<GameObject>();

    public ObjectPool(GameObject prefab, int size, System.Action<GameObject> onCreate)
    {
        this.prefab = prefab;
        this.onCreate = onCreate;
        for (int i = 0; i < size; i++)
        {
            Create();
        }
    }

    GameObject Create()
    {
        GameObject go = Object.Instantiate(prefab);
        go.SetActive(false);
        pooled.Add(go);
        onCreate(go);
        return go;
    }

    /// <summary>
    /// Hands out an inactive copy, placed and active; a new copy when none is left.
    /// </summary>
    public GameObject Spawn(Vector3 position, Quaternion rotation)
    {
        GameObject go = pooled.Find(o => o != null && !o.activeSelf);
        if (go == null)
        {
            go = Create();
        }
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        return go;
    }

    public void Destroy(GameObject go)
    {
        go.SetActive(false);
    }

    public void Reset()
    {
        foreach (GameObject go in pooled)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }

    public void Clear()
    {
        foreach (GameObject go in pooled)
        {
            Object.Destroy(go);
        }
        pooled.Clear();
    }
}
