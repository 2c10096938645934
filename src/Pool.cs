/*
 * Keeps one list of inactive objects per prefab name. Add registers a prefab from Resources under
 * its asset name. PoolPopGO reuses the first stored object or makes a new one named after the key.
 * Recycle deactivates an object, moves it under the pool and files it by its name, so object names
 * must match the registered keys. The GetGo overloads pop an object, then place or parent it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour {
    static Pool instance;
    public static Pool Instance
    {
        get
        {
            if (null == instance)
            {
                instance = FindObjectOfType<Pool>();
                if (null == instance)
                {
                    // The pool object is created here only when none exists in the scene, and it
                    // survives scene loads.
                    goPool = new GameObject("GoPool").transform;
                    instance = goPool.gameObject.AddComponent<Pool>();
                    DontDestroyOnLoad(goPool);
                }
            }
            return instance;
        }
    }

	private Dictionary<string, List<GameObject>> GoDic = new Dictionary<string, List<GameObject>>();
	private Dictionary<string, GameObject> PrefabDic = new Dictionary<string, GameObject>();

	static Transform goPool;

	public void Add(string path)
	{
        GameObject go = Resources.Load<GameObject>(path);

        //Prefab是否在池子里，没有就添加
        if (!PrefabDic.ContainsKey(go.name))
		{
			PrefabDic.Add(go.name, go);
		}

		//这个Prefab的池子是否建了，没有则建一个
		if (!GoDic.ContainsKey(go.name))
		{
			GoDic.Add(go.name, new List<GameObject>());
		}
	}

	GameObject PoolPopGO(string key)
	{
        //池子里有没有
		if (GoDic.ContainsKey(key))
		{
			GameObject go;
			if (GoDic[key].Count > 0)
			{
				go = GoDic[key][0];
                if (go.activeInHierarchy)
                {
                    Debug.LogError("出错了哦, 为什么对象池里会有活物呢");
                }
                
				GoDic[key].Remove(go);
                if (null == go)
                {
                    Debug.LogError("出错了哦, 为什么对象池里会有空物体呢");
                }
				
				go.SetActive(true);
			}
			else
			{
				go = Instantiate(PrefabDic[key]);
				// Renaming to the key removes Unity's "(Clone)" suffix, so Recycle can find the
				// list through go.name.
				go.name = key;
			}
			return go;
		}

        //找不到的名字就报错
        Debug.LogError("对象池中找不到: " + key + ", 无法创建");
        return null;

	}

	/// <summary>
	/// Gives the component's object back to the pool of its name: inactive, under GoPool. An object
	/// already back in its pool is not added a second time.
	/// </summary>
	public void Recycle(Component comp)
	{
		GameObject go = comp.gameObject;
		// An object whose name is not a registered key makes this lookup throw.
		if (GoDic[go.name].Contains(go))
		{
			return;
		}
		go.SetActive(false);
		go.transform.SetParent(transform);
		GoDic[go.name].Add(go);
	}

	public T GetGo<T>(string name) where T : Component
	{
        GameObject go = PoolPopGO(name);
		return go.GetComponent<T>();
    }

	public T GetGo<T>(string name, Transform trs) where T : Component
	{
		GameObject go = PoolPopGO(name);
		go.transform.SetParent(trs);
		return go.GetComponent<T>();
    }

	public T GetGo<T>(string name, Vector3 pos) where T : Component
	{
		GameObject go = PoolPopGO(name);
		go.transform.position = pos;
		return go.GetComponent<T>();
    }

	public T GetGo<T>(string name, Vector3 pos, Transform trs) where T : Component
	{
		GameObject go = PoolPopGO(name);
        go.transform.SetParent(trs);
		// Position is set after parenting, so pos is the world position whatever the parent.
		go.transform.position = pos;
		return go.GetComponent<T>();
    }

	public T GetGo<T>(string name, Vector3 pos, Quaternion ros) where T : Component
	{
		GameObject go = PoolPopGO(name);
		go.transform.position = pos;
        go.transform.rotation = ros;
		return go.GetComponent<T>();
    }

    public T GetGo<T>(string name, Vector3 pos, Vector3 tar) where T : Component
    {
        GameObject go = PoolPopGO(name);
        go.transform.position = pos;
        go.transform.LookAt(tar);
        return go.GetComponent<T>();
    }

    public T GetGo<T>(string name, Vector3 pos, Quaternion ros, Transform trs) where T : Component
    {
        GameObject go = PoolPopGO(name);
        go.transform.position = pos;
        go.transform.rotation = ros;
        // Setting the parent last through the property keeps the world position and rotation just
        // applied.
        go.transform.parent = trs;
        return go.GetComponent<T>();
    }
}
