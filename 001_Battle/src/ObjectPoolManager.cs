/*
 * Keeps one Pool per prefab in poolList, using the list index as the pool id. Static calls go to a
 * single instance that Init creates on demand. Spawning by prefab finds the pool with GetPoolID
 * and creates it through _New on first use, while spawning by id first checks the id's range.
 * Unspawning asks the pools to take the object back and destroys it when none accepts it or when
 * no manager exists. The parent-taking Spawn also attaches ObjectDestroyInPool, so the object
 * returns itself after a delay.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 物体对象池，预先缓存游戏物体，以便下次快速重用
/// </summary>
public class ObjectPoolManager:MonoBehaviour
{
    public static ObjectPoolManager instance;
    public List<Pool> poolList = new List<Pool>();
    #region Instance_Management
    void Awake()
    {
        // A later manager's Awake leaves the existing instance in place, so static calls keep
        // using the first one.
        if (instance != null) return;
        instance = this;
        // Keeps the manager, and the pools it holds, across scene loads.
        GameObject.DontDestroyOnLoad(this.gameObject);
    }
    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
    #endregion

    #region 缓存prefab 
    Dictionary<string, GameObject> cacheModels = new Dictionary<string, GameObject>();
    public static void cachePrefab(string key, GameObject pre)
    {
    }
    #endregion

    #region CreatePool
    public static int CreatePool(GameObject pre, int preloadCount = 1)
    {
        if (instance == null)
            Init();

        return instance._CreatePool(pre, preloadCount);
    }
    public int _CreatePool(GameObject pre, int preloadCount = 1)
    {
        int id = GetPoolID(pre);

        // -1 means no pool holds this prefab yet; _New builds one preloaded with preloadCount
        // objects and returns its index.
        if (id == -1)
            id = _New(pre, preloadCount);

        return id;
    }
    bool _PoolExist(int pid)
    {
        // Valid ids run from 0 to poolList.Count - 1.
        if(pid < 0 || pid >= poolList.Count)
        {
            Debug.LogError("Pool ID does not exist");
            return false;
        }
        return true;
    }
    #endregion

    #region Spawn
    public static GameObject Spawn(GameObject pre, Transform parent, float destroyTime = 2.0f)
    {
        return Spawn(pre, parent, Vector3.zero, Vector3.one, destroyTime);
    }

    public static GameObject Spawn(GameObject pre,Transform parent,Vector3 localPos,Vector3 localScale,float destroyTime = 2.0f)
    {
        GameObject tmp = Spawn(pre);
        Transform tmpTF = tmp.transform;

        // Assigning the parent keeps the world position, so position and scale are then
        // overwritten as local values under the new parent.
        tmpTF.parent = parent;
        tmpTF.localPosition = localPos;
        tmpTF.localScale = localScale;

        // Each call adds a new timer component, which destroys itself after unspawning, so a
        // reused object does not pile them up.
        var destroyScript = tmp.AddComponent<ObjectDestroyInPool>();
        destroyScript.delayTime = destroyTime;

        return tmp;
    }
    public static Transform Spawn(Transform objT)
    {
        return Spawn(objT.gameObject, Vector3.zero, Quaternion.identity).transform;
    }
    public static Transform Spawn(Transform objT, Vector3 pos, Quaternion rot)
    {
        if (instance == null)
            Init();
        return instance._Spawn(objT.gameObject, pos, rot).transform;
    }
    public static GameObject Spawn(GameObject pre)
    {
        return Spawn(pre, Vector3.zero, Quaternion.identity);
    }
    public static GameObject Spawn(GameObject pre, Vector3 pos, Quaternion rot)
    {
        if (instance == null)
            Init();
        return instance._Spawn(pre, pos, rot);
    }
    public GameObject _Spawn(GameObject pre, Vector3 pos, Quaternion rot)
    {
        if (pre == null)
        {
            Debug.Log("NullReferenceException: obj unspecified");
            return null;
        }

        // Only a new pool is preloaded with one object; an existing pool is returned as it is.
        int id = _CreatePool(pre, 1);

        return poolList[id].Spawn(pos, rot);
    }
    #endregion Spawn

    #region Spawn(int)
    public static GameObject Spawn(int id)
    {
        return Spawn(id, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(int pid, Vector3 pos, Quaternion rot)
    {
        if (instance == null)
            Init();

        return instance._Spawn(pid, pos, rot);
    }

    public GameObject _Spawn(int pid, Vector3 pos, Quaternion rot)
    {
        if (_PoolExist(pid))
            return poolList[pid].Spawn(pos, rot);
        return null;
    }
    #endregion

    #region Unspawn
    /// <summary>
    /// Without a manager there is no pool to return to, so the object is destroyed.
    /// </summary>
    public static void Unspawn(Transform objT)
    {
        if (instance != null)
            instance._Unspawn(objT.gameObject);
        else
            Destroy(objT.gameObject);
    }

    public static void Unspawn(GameObject obj)
    {
        if (instance != null)
            instance._Unspawn(obj);
        else
            Destroy(obj);
    }

    public void _Unspawn(GameObject obj)
    {
        // The first pool whose Unspawn returns true keeps the object; if none does, the object is
        // destroyed.
        for (int i = 0; i < poolList.Count; i++)
        {
            if (poolList[i].Unspawn(obj))
                return;
        }
        Destroy(obj);
    }

    #endregion

    #region Unspawn(int)
    public static void Unspawn(int pid, Transform objT)
    {
        if (instance != null)
            instance._Unspawn(pid, objT.gameObject);
        else
            Destroy(objT.gameObject);
    }

    /// <summary>
    /// 取消实例化游戏物体，每次生命周期结束后使用该方法回收,代替Object.Destroy()方法
    /// </summary>
    /// <param name="pid">Pid.</param>
    /// <param name="obj">Object.</param>
    public static void Unspawn(int pid, GameObject obj)
    {
        if (instance != null)
            instance._Unspawn(pid, obj);
        else
            Destroy(obj);
    }

    /// <summary>
    /// Drops obj from every pool's active list without deactivating or destroying it;
    /// ObjectDestroyInPool calls this right before destroying the object itself.
    /// </summary>
    public void DestroyListData(GameObject obj)
    {
        for (int id = 0; id < poolList.Count; id++)
        {
            List<GameObject> activeListTemp = poolList[id].activeList;
            if (activeListTemp.Contains(obj))
                activeListTemp.Remove(obj);
        }
    }

    public void _Unspawn(int pid, GameObject obj)
    {
        // An id out of range logs an error and leaves obj as it is.
        if (!_PoolExist(pid))
        {
            return;
        }

        if (poolList[pid].Unspawn(obj))
        {
            return;
        }

        Destroy(obj);
    }
    #endregion

    #region UnspawnAll

    /// <summary>
    /// 取消所有实例化的预置
    /// </summary>
    public static void UnspawnAll(Transform preT)
    {
        // Without a manager, nothing is done.
        if (instance != null)
            instance._UnspawnAll(preT.gameObject);
    }
    public static void UnspawnAll(GameObject pre)
    {
        if (instance != null)
            instance._UnspawnAll(pre);
    }
    public void _UnspawnAll(GameObject pre)
    {
        // Stops at the first pool that reports handling pre.
        for (int i = 0; i < poolList.Count; i++)
        {
            if (poolList[i].UnspawnAll(pre))
                return;
        }
    }
    public static void UnspawnAll(int pid, Transform preT)
    {
        if (instance != null)
            instance._UnspawnAll(pid, preT.gameObject);
    }
    public static void UnspawnAll(int pid, GameObject pre)
    {
        if (instance != null)
            instance._UnspawnAll(pid, pre);
    }
    public void _UnspawnAll(int pid, GameObject pre)
    {
        // pre is not used; the pool is chosen by pid alone.
        poolList[pid].UnspawnAll();
    }
    /// <summary>
    /// Destroys every active and inactive object in every pool, then empties poolList, so all
    /// earlier pool ids stop being valid.
    /// </summary>
    public void UnspawnAll()
    {
        foreach (Pool pool in poolList)
        {

            foreach (GameObject gobj in pool.activeList)
                Destroy(gobj);

            foreach (GameObject gobj in pool.inactiveList)
                Destroy(gobj);
        }
        poolList.Clear();
    }
    #endregion

    #region New
    public static int New(Transform objT, int count = 1)
    {
        if (instance == null)
            Init();
        return instance._New(objT.gameObject, count);
    }
    public static int New(GameObject obj, int count = 1)
    {
        if (instance == null)
            Init();
        return instance._New(obj, count);
    }
    public int _New(GameObject obj, int count = 1)
    {
        // An existing pool keeps its id and has its object count matched to count; otherwise a new
        // pool is appended, and with 3 pools already present its id is 3.
        int id = GetPoolID(obj);
        if (id != -1)
        {
            poolList[id].MatchObjectCount(count);
        }
        else
        {
            Pool pool = new Pool();
            pool.prefab = obj;
            pool.MatchObjectCount(count);
            poolList.Add(pool);
            id = poolList.Count - 1;
        }
        return id;
    }
    #endregion

    int GetPoolID(GameObject pre)
    {
        for (int i = 0; i < poolList.Count; i++)
        {
            // Pools are matched by prefab reference, in list order.
            if (poolList[i].prefab == pre)
                return i;
        }
        return -1;
    }

    public static void Init()
    {
        if (instance != null) return;
        GameObject tmp = new GameObject();
        tmp.name = "ObjectPoolManager";
        // AddComponent runs Awake at once, which already sets instance and marks the object
        // DontDestroyOnLoad; this line stores the same component.
        instance = tmp.AddComponent<ObjectPoolManager>();
    }

    #region Clear
    public static void ClearAll()
    {
        if (instance == null)
            Init();
        instance._ClearAll();
    }
    public void _ClearAll()
    {
        // Clears every pool and replaces the list, so ids issued afterwards start again at 0.
        for (int i = 0; i < instance.poolList.Count; i++)
            poolList[i].Clear();
        poolList = new List<Pool>();
    }
    public static void ClearAll(int pid)
    {
        if (instance == null)
            Init();
        instance._ClearAll(pid);
    }
    /// <summary>
    /// pid is not used; every pool is cleared, as in _ClearAll.
    /// </summary>
    public void _ClearAll(int pid)
    {
        for (int i = 0; i < instance.poolList.Count; i++)
        {
            instance.poolList[i].Clear();
        }
        instance.poolList = new List<Pool>();
    }
    #endregion

    /// <summary>
    /// Needs an existing manager, since this method does not call Init.
    /// </summary>
    public static Transform GetOPMTransform()
    {
        return instance.transform;
    }
}
