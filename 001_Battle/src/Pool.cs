using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The copies of one prefab kept by ObjectPoolManager: those in use (activeList) and those put
/// away inactive under the manager for reuse (inactiveList).
/// </summary>
[System.Serializable]
public class Pool
{
	public GameObject prefab;
	public List<GameObject> activeList = new List<GameObject>();
	public List<GameObject> inactiveList = new List<GameObject>();

	/// <summary>
	/// A put-away copy when there is one, else a new one; active at pos and rot.
	/// </summary>
	public GameObject Spawn(Vector3 pos, Quaternion rot)
	{
		GameObject obj;
		if (inactiveList.Count > 0)
		{
			obj = inactiveList[0];
			inactiveList.RemoveAt(0);
			obj.transform.position = pos;
			obj.transform.rotation = rot;
		}
		else
		{
			obj = Object.Instantiate(prefab, pos, rot);
		}
		obj.SetActive(true);
		activeList.Add(obj);
		return obj;
	}

	/// <summary>
	/// Puts a copy of this pool away; false when obj is not one of its copies in use.
	/// </summary>
	public bool Unspawn(GameObject obj)
	{
		if (!activeList.Remove(obj))
		{
			return false;
		}
		PutAway(obj);
		return true;
	}

	/// <summary>
	/// Puts away every copy in use when pre is this pool's prefab; false otherwise.
	/// </summary>
	public bool UnspawnAll(GameObject pre)
	{
		if (pre != prefab)
		{
			return false;
		}
		UnspawnAll();
		return true;
	}

	public void UnspawnAll()
	{
		GameObject[] objs = activeList.ToArray();
		activeList.Clear();
		for (int i = 0; i < objs.Length; i++)
		{
			if (objs[i] != null)
			{
				PutAway(objs[i]);
			}
		}
	}

	/// <summary>
	/// Makes new put-away copies until the pool holds at least count copies in all.
	/// </summary>
	public void MatchObjectCount(int count)
	{
		while (activeList.Count + inactiveList.Count < count)
		{
			GameObject obj = Object.Instantiate(prefab);
			PutAway(obj);
		}
	}

	/// <summary>
	/// Destroys every copy, in use or not.
	/// </summary>
	public void Clear()
	{
		for (int i = 0; i < activeList.Count; i++)
		{
			if (activeList[i] != null) Object.Destroy(activeList[i]);
		}
		for (int i = 0; i < inactiveList.Count; i++)
		{
			if (inactiveList[i] != null) Object.Destroy(inactiveList[i]);
		}
		activeList.Clear();
		inactiveList.Clear();
	}

	private void PutAway(GameObject obj)
	{
		obj.SetActive(false);
		obj.transform.SetParent(ObjectPoolManager.GetOPMTransform(), false);
		inactiveList.Add(obj);
	}
}
