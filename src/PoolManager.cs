using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of prefabs for reuse. The copies live under one object that is kept across
/// scene loads, so a later scene never gets a destroyed copy.
/// </summary>
public static class PoolManager
{
    private static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
    private static GameObject owner;

    public static void WarmPool(GameObject prefab, int size)
    {
        for (int i = 0; i < size; i++)
        {
            Free(prefab).Add(MakeCopy(prefab));
        }
    }

    public static GameObject SpawnObject(GameObject prefab)
    {
        List<GameObject> free = Free(prefab);
        GameObject copy = free.Count > 0 ? free[free.Count - 1] : MakeCopy(prefab);
        free.Remove(copy);
        copy.SetActive(true);
        return copy;
    }

    public static void ReleaseObject(GameObject clone)
    {
        clone.SetActive(false);
        GameObject prefab;
        if (prefabOf.TryGetValue(clone, out prefab) && !Free(prefab).Contains(clone))
        {
            Free(prefab).Add(clone);
        }
    }

    private static List<GameObject> Free(GameObject prefab)
    {
        List<GameObject> free;
        if (!pools.TryGetValue(prefab, out free))
        {
            free = new List<GameObject>();
            pools[prefab] = free;
        }
        free.RemoveAll(copy => copy == null);
        return free;
    }

    private static GameObject MakeCopy(GameObject prefab)
    {
        if (owner == null)
        {
            owner = new GameObject("Pool");
            Object.DontDestroyOnLoad(owner);
        }
        // The prefab is made inactive for the copy, so the copy wakes only when it is spawned.
        bool active = prefab.activeSelf;
        prefab.SetActive(false);
        GameObject copy = Object.Instantiate(prefab);
        prefab.SetActive(active);
        copy.transform.SetParent(owner.transform, true);
        prefabOf[copy] = prefab;
        return copy;
    }
}
