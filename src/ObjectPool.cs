/*
 * Keeps inactive GameObjects in a static dictionary keyed by object name so they can be reused
 * instead of instantiated. Return deactivates an object and queues it under its name. Get removes
 * the oldest entry stored under prefabName plus "(Clone)", the name Instantiate gives copies. When
 * nothing is queued, Get loads the prefab from Resources and instantiates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance;
    /// <summary>
    /// The dictionary is static, so all ObjectPool components share it and it survives scene loads
    /// until ClearPool is called.
    /// </summary>
    static Dictionary<string, ArrayList> pool = new Dictionary<string, ArrayList>();
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    public Object Return(GameObject o)
    {
        // Objects are pooled under their current name, so an object renamed after Instantiate will
        // not match any key that Get builds.
        string key = o.gameObject.name;
        if (!pool.ContainsKey(key))
        {
            pool[key] = new ArrayList();
            pool[key].Add(o);
        }
        else
        {
            pool[key].Add(o);
        }
        o.SetActive(false);
        return o;
    }
    
    public void ClearPool()
    {
        pool.Clear();
    }
    public Object Get(string prefabName, Vector3 position, Quaternion quaternion,Transform parent)
    {
        Object go;
        //pool总有相对应的键，并且对应的value不为空
        string key = prefabName + "(Clone)";
        if (pool.ContainsKey(key) && pool[key].Count > 0)
        {
            ArrayList list = pool[key];
            // Taking index 0 makes reuse first in, first out.
            go = list[0] as Object;
            list.RemoveAt(0);
            (go as GameObject).SetActive(true);
            (go as GameObject).transform.position = position;
            (go as GameObject).transform.rotation = quaternion;
            (go as GameObject).transform.SetParent(parent);
        }
        else
        {
            go = Instantiate(Resources.Load(prefabName), position, quaternion,parent);
        }
        return go;
    }
    public Object Get(string prefabName, Transform parent)
    {
        Object go;
        //pool总有相对应的键，并且对应的value不为空
        string key = prefabName + "(Clone)";
        if (pool.ContainsKey(key) && pool[key].Count > 0)
        {
            ArrayList list = pool[key];
            go = list[0] as Object;
            list.RemoveAt(0);
            (go as GameObject).SetActive(true);
            (go as GameObject).transform.SetParent(parent);
        }
        else
        {
            go = Instantiate(Resources.Load(prefabName),parent);
        }
        return go;
    }
}
