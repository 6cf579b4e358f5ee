/*
 * Pools role instances per asset bundle and prefab pair, keyed as "bundle-prefab", and creates
 * each pool lazily on the first Pop or Push for that pair. Awake builds an inactive "RolePool"
 * GameObject that holds pooled roles; it is registered with PreparationManager and removed again
 * in OnDestroy. Push finds the pool from the role's own Data, so a role returns to the pool
 * matching its assetBundle and name. Before a role is stored it is invalidated and reparented, and
 * ToPool does the same for every item in every pool.
 */
using Battle;
using System.Collections.Generic;
using UnityEngine;
using Galvavik.PoolManage;

/// <summary>
/// 角色对象池
/// </summary>
public class RolePool : M.BaseISingleton<RolePool>
{
    /// <summary>
    /// 所有的池
    /// </summary>
    private Dictionary<string, PoolManage<RoleBase>> pools = new Dictionary<string, PoolManage<RoleBase>>();

    /// <summary>
    /// Inactive parent, so any role parented here is inactive in the hierarchy while it sits in the
    /// pool.
    /// </summary>
    private Transform poolParent;

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Awake()
    {
        this.poolParent = new GameObject("RolePool").transform;
        this.poolParent.gameObject.SetActive(false);
        PreparationManager.Add("RolePool", this.poolParent.gameObject, true);

        base.Awake();
    }

    /// <summary>
    /// 获取key
    /// </summary>
    /// <param name="asb">ab包名</param>
    /// <param name="name">预制件名字</param>
    /// <returns></returns>
    private string GetKey(string asb,string name)
    {
        // For example, bundle "roles" and prefab "slime" give the key "roles-slime".
        return asb + "-" + name;
    }

    /// <summary>
    /// 判断p是否存在，不存在则创建
    /// </summary>
    /// <param name="asb"></param>
    /// <param name="name"></param>
    private void JudgeInitPool(string asb, string name)
    {
        string key = GetKey(asb, name);
        if (pools.ContainsKey(key) == false)
        {
            // Factory handed to the new pool: it captures this pair's names, loads the prefab from
            // the bundle, instantiates it and returns its RoleBase component.
            PoolManage<RoleBase>.AddCell func = delegate
            {
                var obj = LoadManager.GetBundleAsset<GameObject>(asb, name);
                var role = (GameObject)GameObject.Instantiate(obj);
                return role.GetComponent<RoleBase>();
            };
            PoolManage<RoleBase> p = new PoolManage<RoleBase>(func);
            pools.Add(key, p);
        }
    }

    /// <summary>
    /// 获取当前池子的上数据
    /// </summary>
    /// <returns></returns>
    public List<RoleBase> GetRoleData()
    {
        List<RoleBase> list = new List<RoleBase>();
        foreach (var pair in pools)
        {
            // One entry per pool, taken from that pool's GetData; the list is empty when no pool
            // has been created yet.
            list.Add(pair.Value.GetData());
        }
        return list;
    }

    /// <summary>
    /// 获取物体
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public RoleBase Pop(string asb,string name)
    {
        string key = GetKey(asb, name);
        JudgeInitPool(asb, name);
        var p = pools[key];
        return p.Pop();
    }

    /// <summary>
    /// 放回物体
    /// </summary>
    /// <param name="r"></param>
    public void Push(RoleBase r)
    {

        string asb = r.Data.assetBundle;
        string name = r.Data.name;
        string key = GetKey(asb, name);
        // Creates the pool if needed, so a role can be pushed even when no Pop ever made its pool.
        JudgeInitPool(asb, name);
        this.PushToParent(r);
        pools[key].Push(r);
    }

    /// <summary>
    /// 将物体放入到父级
    /// </summary>
    /// <param name="r"></param>
    private void PushToParent(RoleBase r)
    {
        r.Invalid(true);
        // worldPositionStays is false, so the role keeps its local position, rotation and scale
        // values under the new parent.
        r.m_transform.SetParent(this.poolParent, false);
    }

    /// <summary>
    /// 清空对象池
    /// </summary>
    public void ToPool()
    {
        foreach(var p in this.pools)
        {
            p.Value.ToPool();

            //将所有物体放入池子中
            p.Value.Each(false, item => {
                this.PushToParent(item);
            });
        }
    }


    protected override void OnDestroy()
    {
        PreparationManager.Remove("RolePool", true);
        base.OnDestroy();
    }
}
