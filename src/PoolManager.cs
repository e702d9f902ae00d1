using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Keeps short-lived effect objects for reuse, one pool per prefab path. A saved object is
/// deactivated and parked under the pool's root; loading takes one back out or makes a new one.
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    private Dictionary<string, List<GameObject>> poolDic = new Dictionary<string, List<GameObject>>();

    private GameObject poolObj;

    /// <summary>
    /// Hands callback an active object of the prefab at path: a pooled one when the pool has one,
    /// otherwise a new instance.
    /// </summary>
    public void LoadGameObject(string path, UnityAction<GameObject> callback)
    {
        GameObject obj = null;
        if (poolDic.TryGetValue(path, out List<GameObject> pool))
        {
            while (pool.Count > 0 && obj == null)
            {
                obj = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
            }
        }
        if (obj != null)
        {
            obj.transform.SetParent(null);
            obj.SetActive(true);
        }
        else
        {
            obj = Singleton<ResourcesManager>.Instance().Load<GameObject>(path);
            obj.name = path;
        }
        callback?.Invoke(obj);
    }

    /// <summary>
    /// Gives obj back to the pool of path: it is deactivated until the next LoadGameObject.
    /// </summary>
    public void SaveGameObject(string path, GameObject obj)
    {
        if (poolObj == null)
        {
            poolObj = new GameObject("Pool");
        }
        obj.SetActive(false);
        obj.transform.SetParent(poolObj.transform);
        if (!poolDic.ContainsKey(path))
        {
            poolDic.Add(path, new List<GameObject>());
        }
        poolDic[path].Add(obj);
    }
}
