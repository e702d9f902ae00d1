using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads from Resources and keeps what it loaded, keyed by path. A GameObject comes back as a new
/// instance of the cached prefab, ready to use in the scene; every other asset comes back as the
/// cached asset itself.
/// </summary>
public class ResourcesManager : Singleton<ResourcesManager>
{
    private Dictionary<string, Object> resDic = new Dictionary<string, Object>();

    /// <summary>
    /// The asset at path, from the cache when it was loaded before. A prefab is instantiated.
    /// </summary>
    public T Load<T>(string path) where T : Object
    {
        T res = LoadRes<T>(path);
        if (res is GameObject)
        {
            return Object.Instantiate(res);
        }
        return res;
    }

    /// <summary>
    /// A new instance of the prefab at path, made as a child of parent.
    /// </summary>
    public T Load<T>(string path, Transform parent) where T : Object
    {
        T res = LoadRes<T>(path);
        if (res == null)
        {
            return null;
        }
        return Object.Instantiate(res, parent);
    }

    /// <summary>
    /// Loads past the cache and does not keep the asset. A prefab is instantiated.
    /// </summary>
    public T LoadResNoCache<T>(string path) where T : Object
    {
        T res = Resources.Load<T>(path);
        if (res is GameObject)
        {
            return Object.Instantiate(res);
        }
        return res;
    }

    /// <summary>
    /// The prefab at path itself, not an instance, for code that instantiates it later (the ship
    /// appearances that mods describe). Null when there is none.
    /// </summary>
    public GameObject LoadAsMod(string path)
    {
        return LoadRes<GameObject>(path);
    }

    public void RemoveResFromCache(string path)
    {
        resDic.Remove(path);
    }

    public void ClearCache()
    {
        resDic.Clear();
    }

    private T LoadRes<T>(string path) where T : Object
    {
        Object res;
        if (resDic.TryGetValue(path, out res) && res is T cached && cached != null)
        {
            return cached;
        }
        T loaded = Resources.Load<T>(path);
        if (loaded != null)
        {
            resDic[path] = loaded;
        }
        return loaded;
    }
}
