/*
 * Keeps GameObjects by string key under two inactive child holders of a persistent host. One is a
 * pool emptied on every scene load, and the other is a cross-scene store kept until its objects
 * are removed or cleaned. The static methods create the host on first use and forward to the
 * instance. Adding an object parents it under an inactive holder, so it stays hidden while stored;
 * removing or cleaning destroys the objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreparationManager : M.BaseISingleton<PreparationManager>
{
    Transform tfTmp;
    Transform tfDontDestroy;
    Dictionary<string, GameObject> dicPool = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> dicDontDestroy = new Dictionary<string, GameObject>();

    /// <summary>
    /// Because the holders are inactive, any object parented to them is inactive in the hierarchy.
    /// The host survives scene loads because it is marked DontDestroyOnLoad here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Transform transIns = transform;
        DontDestroyOnLoad(gameObject);
        tfTmp = new GameObject("TfTmp").transform;
        tfTmp.SetParent(transIns, false);
        tfTmp.gameObject.SetActive(false);
        tfDontDestroy = new GameObject("TfDontDestroy").transform;
        tfDontDestroy.SetParent(transIns, false);
        tfDontDestroy.gameObject.SetActive(false);
    }

    /// <summary>
    /// Checks only the cross-scene store, so keys held in the per-scene pool are not reported.
    /// </summary>
    bool _Contains(string key)
    {
        return dicDontDestroy.ContainsKey(key);
    }

    /// <summary>
    /// A key already present in the chosen store leaves gobj untouched, so the new object is
    /// neither parented nor tracked. The same key may exist in both stores at once.
    /// </summary>
    void _Add(string key, GameObject gobj, bool dontDestroy)
    {
        if (dontDestroy)
        {
            if (_Contains(key))
            {
                return;
            }
            gobj.transform.SetParent(tfDontDestroy);
            dicDontDestroy.Add(key, gobj);
        }
        else
        {
            if (dicPool.ContainsKey(key))
            {
                return;
            }
            gobj.transform.SetParent(tfTmp);
            dicPool.Add(key, gobj);
        }
    }

    void _Remove(string key, bool dontDestroy)
    {
        if (dontDestroy)
        {
            if (!_Contains(key))
            {
                return;
            }
            Destroy(dicDontDestroy[key]);
            dicDontDestroy.Remove(key);
        }
        else
        {
            if (!dicPool.ContainsKey(key))
            {
                return;
            }
            Destroy(dicPool[key]);
            dicPool.Remove(key);
        }
    }

    void _Clean(bool dontDestroy)
    {
        if (dontDestroy)
        {
            // Destroy takes effect at the end of the frame, while the dictionary is cleared at
            // once.
            foreach (var data in dicDontDestroy)
            {
                Destroy(data.Value);
            }
            dicDontDestroy.Clear();
        }
        else
        {
            foreach (var data in dicPool)
            {
                Destroy(data.Value);
            }
            dicPool.Clear();
        }
    }

    /// <summary>
    /// Unity calls this after each scene load, and only the per-scene pool is emptied.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        _Clean(false);
    }

    /// <summary>
    /// 外部初始化
    /// </summary>
    static void _Init()
    {
        if (!PreparationManager.IsValid())
        {
            GameObject o = new GameObject("PreparationManager");
            o.AddComponent<PreparationManager>();
        }
    }

    /// <summary>
    /// 查看有没有key
    /// </summary>
    public static bool Contains(string key)
    {
        _Init();
        return PreparationManager.I._Contains(key);
    }

    /// <summary>
    /// 增加物件
    /// </summary>
    /// <param name="key">拿取的Key, 如果添加相同的Key没有效果</param>
    /// <param name="gobj">添加的物件</param>
    /// <param name="dontDestroy">是否删除场景</param>
    public static void Add(string key, GameObject gobj, bool dontDestroy)
    {
        _Init();
        PreparationManager.I._Add(key, gobj, dontDestroy);
    }

    /// <summary>
    /// 删除物件
    /// </summary>
    /// <param name="key">拿取的Key</param>
    public static void Remove(string key, bool dontDestroy)
    {
        _Init();
        PreparationManager.I._Remove(key, dontDestroy);
    }

    /// <summary>
    /// 清理垃圾
    /// </summary>
    /// <param name="dontDestroy">是否清理跨场景数据</param>
    public static void Clean(bool dontDestroy)
    {
        _Init();
        PreparationManager.I._Clean(dontDestroy);
    }
}
