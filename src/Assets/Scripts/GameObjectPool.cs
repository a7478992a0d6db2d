using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool
{
	private static Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

	public static GameObject Instantiate(string name, Transform parent, Vector3 position)
	{
		if(!pools.ContainsKey(name)) pools[name] = new List<GameObject>();
		GameObject go = pools[name].Find(g => g && !g.activeSelf);
		if(!go)
		{
			go = Object.Instantiate(Resources.Load(name), position, Quaternion.identity);
			pools[name].Add(go);
		}
		go.transform.parent = parent;
		go.transform.position = position;
		go.SetActive(true);
		return go;
	}

	public static T Instantiate<T>(string name, Transform parent, Vector3 position) where T : Component
	{
		return Instantiate(name, parent, position).GetComponent<T>();
	}

	public static void Recycle(GameObject go)
	{
		go.SetActive(false);
	}
}
