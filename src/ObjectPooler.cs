using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools copies of the tagged prefabs (the score and combo popups); an inactive copy is handed out
/// again, and another is made when all of a tag are in use.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler sharedInstance;
    public List<GameObject> objectsToPool;
    public int amountToPool = 1;
    List<GameObject> pooledObjects = new List<GameObject>();

    void Awake()
    {
        sharedInstance = this;
    }

    void Start()
    {
        foreach (GameObject prefab in objectsToPool)
        {
            for (int i = 0; i < amountToPool; i++) MakePooledObject(prefab);
        }
    }

    public GameObject GetPooledObject(string tag, Transform parent)
    {
        GameObject pooled = pooledObjects.Find(o => !o.activeInHierarchy && o.tag == tag);
        if (pooled == null)
        {
            GameObject prefab = objectsToPool.Find(p => p.tag == tag);
            if (prefab == null) return null;
            pooled = MakePooledObject(prefab);
        }
        if (parent != null) pooled.transform.SetParent(parent, false);
        return pooled;
    }

    GameObject MakePooledObject(GameObject prefab)
    {
        GameObject pooled = Instantiate(prefab);
        pooled.SetActive(false);
        pooledObjects.Add(pooled);
        return pooled;
    }
}
