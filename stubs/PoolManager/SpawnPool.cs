// Stand-in for Pool Manager (PathologicalGames): pools of prefab instances that are reused instead of destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	// Pools by name. Every SpawnPool adds itself, when it wakes, to each of these dictionaries (the game keeps one, PoolManager.Pools).
	public class SpawnPoolsDict : Dictionary<string, SpawnPool>
	{
		internal static readonly List<SpawnPoolsDict> all = new List<SpawnPoolsDict>();
		public SpawnPoolsDict() { all.Add(this); }
	}

	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount = 1;
		public bool cullDespawned;
		public int cullAbove = 50;
		internal readonly List<Transform> spawned = new List<Transform>();
		internal readonly List<Transform> despawned = new List<Transform>();

		public PrefabPool(Transform prefab) { this.prefab = prefab; }
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = string.Empty;
		public bool dontDestroyOnLoad;
		readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

		public void Awake()
		{
			if (string.IsNullOrEmpty(poolName)) poolName = name;
			foreach (var d in SpawnPoolsDict.all) d[poolName] = this;
		}

		public void Start() { if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject); }

		public void OnDestroy()
		{
			foreach (var d in SpawnPoolsDict.all)
			{
				SpawnPool p;
				if (d.TryGetValue(poolName, out p) && p == this) d.Remove(poolName);
			}
		}

		// Adds the prefab's pool and makes its preloaded instances, inactive under this pool.
		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			if (GetPrefabPool(prefabPool.prefab) != null) return;
			prefabPools.Add(prefabPool);
			for (int i = 0; i < prefabPool.preloadAmount; i++) prefabPool.despawned.Add(Make(prefabPool, false));
		}

		public PrefabPool GetPrefabPool(Transform prefab) { return prefabPools.Find(p => p.prefab == prefab); }

		public PrefabPool GetPrefabPool(GameObject prefab) { return prefab == null ? null : GetPrefabPool(prefab.transform); }

		// A despawned instance of the named prefab made active again, or a new one.
		public Transform Spawn(string prefabName)
		{
			var pool = prefabPools.Find(p => p.prefab != null && p.prefab.name == prefabName);
			if (pool == null) { Debug.LogError("SpawnPool " + poolName + ": no prefab pool for '" + prefabName + "'."); return null; }
			pool.despawned.RemoveAll(t => t == null);
			Transform inst;
			if (pool.despawned.Count > 0) { inst = pool.despawned[0]; pool.despawned.RemoveAt(0); }
			else inst = Make(pool, false);
			pool.spawned.Add(inst);
			inst.gameObject.SetActive(true);
			return inst;
		}

		Transform Make(PrefabPool pool, bool active)
		{
			var inst = Instantiate(pool.prefab.gameObject, transform).transform;
			inst.name = pool.prefab.name + (pool.spawned.Count + pool.despawned.Count + 1).ToString("000");
			inst.gameObject.SetActive(active);
			return inst;
		}
	}
}
