/*
 * Object pool for Unity prefabs. Init loads the prefab from Resources by prefabPath, pre-creates
 * preloadInstance copies under root and keeps them in a list. GetInstance returns the first pooled
 * instance reporting isAvaiable, or creates, initializes and stores a new one when none is free.
 * ClearAll calls Clear on every instance that is not available. Init must run before GetInstance
 * or ClearAll, because the list and the prefab are only set there.
 */
using UnityEngine;
using System.Collections.Generic;

public class Factory<T> : MonoBehaviour where T: FactoryInstance, new()
{
    List<T> instances;

    /// <summary>
    /// number of instance preload
    /// </summary>
    public int preloadInstance;

    /// <summary>
    /// path of prefab
    /// we load by path to load only once
    /// </summary>
    public string prefabPath;

    /// <summary>
    /// prefab for instantiate
    /// </summary>
    GameObject prefab;

    /// <summary>
    /// transform parent for instance instantiate
    /// </summary>
    public Transform root;

    public void Init()
    {
        instances = new List<T>();
        
		prefab = Resources.Load<GameObject>(prefabPath);
        
        //preload
        if (preloadInstance > 0)
        {
            T instance;
            for (int i = 0; i < preloadInstance; i++)
            {
                instance = InstantiateNewInstance(prefab);
                instance.Init();
                instances.Add(instance);
            }
        }

        Resources.UnloadUnusedAssets();
    }

    T InstantiateNewInstance(GameObject go)
    {
        GameObject _newObject = Instantiate(go) as GameObject;
		if (root != null)
		{
			_newObject.transform.SetParent(root);
		}

		T instance = _newObject.GetComponent<T>();
		return instance;
    }

    /// <summary>
    /// Returns the instance without changing its availability here; the pool grows by one only when
    /// every stored instance is busy.
    /// </summary>
    public T GetInstance()
    {
        for (int i = 0; i < instances.Count; i++)
        {
            if (instances[i].isAvaiable)
            {
                return instances[i];
            }
        }

        //create new instance
        T _instance = InstantiateNewInstance(prefab);
        _instance.Init();
        instances.Add(_instance);
        return _instance;
    }

    public void ClearAll()
    {
        for (int i = 0; i < instances.Count; i++)
        {
            if (!instances[i].isAvaiable)
            {
                instances[i].Clear();
            }
        }
    }
}
