// Stands in for the ObjectPool script's extension methods: pools of inactive copies for the prefabs that CreatePool
// was called on, which Spawn reuses before instantiating and Recycle returns copies to. Any other prefab's copies are
// new each time and destroyed when recycled.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
	static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
	static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();   // pooled copy -> prefab

	// Makes a pool for the prefab, filled with that many inactive copies.
	public static void CreatePool(this GameObject prefab, int initialPoolSize)
	{
		if (pools.ContainsKey(prefab)) return;
		var list = new List<GameObject>();
		pools[prefab] = list;
		for (int i = 0; i < initialPoolSize; i++)
		{
			var copy = Object.Instantiate(prefab);
			copy.SetActive(false);
			prefabOf[copy] = prefab;
			list.Add(copy);
		}
	}

	public static GameObject Spawn(this GameObject prefab)
	{
		return Spawn(prefab, prefab.transform.localPosition, prefab.transform.localRotation);
	}

	public static GameObject Spawn(this GameObject prefab, Vector3 position)
	{
		return Spawn(prefab, position, prefab.transform.localRotation);
	}

	// A recycled copy from the prefab's pool if it has one and a copy is left, else a new one (of that pool, if any);
	// placed and activated.
	public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null)
	{
		List<GameObject> list;
		GameObject obj = null;
		if (pools.TryGetValue(prefab, out list))
		{
			while (obj == null && list.Count > 0)
			{
				obj = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
			}
		}
		if (obj == null)
		{
			obj = Object.Instantiate(prefab);
			if (list != null) prefabOf[obj] = prefab;
		}
		obj.transform.SetParent(parent);
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.SetActive(true);
		return obj;
	}

	// Back to its prefab's pool, inactive; an object from no pool is destroyed.
	public static void Recycle(this GameObject obj)
	{
		GameObject prefab;
		if (prefabOf.TryGetValue(obj, out prefab))
		{
			obj.SetActive(false);
			if (!pools[prefab].Contains(obj)) pools[prefab].Add(obj);
		}
		else
			Object.Destroy(obj);
	}
}
