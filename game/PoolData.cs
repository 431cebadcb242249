using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool of PoolManager: the prefab it is kept by, how many objects it has made, and those
/// waiting to be used again.
/// </summary>
[System.Serializable]
public class PoolData
{
    public string prefab;
    public int createdCount;
    public List<GameObject> pooledObjects = new List<GameObject>();
}
