using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pools kept by prefab name (a Resources path). Spawn reuses an object handed back with
/// ReturnObjectToPool, or makes a new one from the prefab.
/// </summary>
public static class PoolManager
{
    static Dictionary<string, PoolData> pools = new Dictionary<string, PoolData>();
    static PoolVisualizer visualizer;

    /// <summary>
    /// Called once per scene: pools of the previous scene held destroyed objects.
    /// </summary>
    public static void Initialize()
    {
        pools.Clear();
        visualizer = new GameObject("PoolManager").AddComponent<PoolVisualizer>();
    }

    public static GameObject Spawn(string prefab, Vector3 position, Quaternion rotation)
    {
        PoolData pool = GetPool(prefab);
        if (pool.pooledObjects.Count == 0)
        {
            pool.createdCount++;
            return Object.Instantiate((GameObject)Resources.Load(prefab), position, rotation);
        }

        GameObject obj = pool.pooledObjects[pool.pooledObjects.Count - 1];
        pool.pooledObjects.RemoveAt(pool.pooledObjects.Count - 1);
        obj.transform.SetPositionAndRotation(position, rotation);
        obj.SetActive(true);
        return obj;
    }

    public static void ReturnObjectToPool(string prefab, GameObject instance)
    {
        instance.SetActive(false);
        GetPool(prefab).pooledObjects.Add(instance);
    }

    static PoolData GetPool(string prefab)
    {
        PoolData pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new PoolData { prefab = prefab };
            pools.Add(prefab, pool);
            visualizer.allPoolData.Add(pool);
        }
        return pool;
    }
}
