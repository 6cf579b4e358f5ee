/*
 * Keeps one instance of a mask prefab, loaded from Resources, under each camera in the scene while
 * opened. After Open, Update scans all cameras every tenth frame, and for each one it reactivates
 * the existing mask or instantiates a new one. Cameras registered through AddIgnoreCamera are
 * skipped. Close deactivates every pooled mask, and pool and ignore entries are keyed by the hash
 * code of the camera's GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
///  挂相机，挂1个prefab
/// </summary>
public class MaskScene : MonoBehaviour
{
    public static MaskScene I { get; private set; }

    public static bool isValid
    {
        get { return I != null; }
    }

    Dictionary<int, GameObject> listPool = new Dictionary<int, GameObject>();
    List<int> listIgnore = new List<int>();
    GameObject _mask;

    bool open = false;
    int time = 0;

    void Awake()
    {
        // A second instance removes only its own component and leaves the first as I.
        if (isValid)
        {
            Destroy(this);
            return;
        }
        I = this;
    }

    public void Open()
    {
        open = true;
    }

    void Check()
    {
        Camera[] cams = FindObjectsOfType<Camera>();
        for (int i = 0; i < cams.Length; i++)
        {
            int hash = cams[i].gameObject.GetHashCode();
            // 过滤不需要的
            if (listIgnore.Contains(hash))
            {
                continue;
            }
            if (listPool.ContainsKey(hash))
            {
                listPool[hash].SetActive(true);
            }
            else
            {
                AddMask(cams[i]);
            }
        }

        // 清理一次池子
        foreach (var item in listPool)
        {
            if (item.Value != null && !item.Value.activeSelf)
            {
                listPool.Remove(item.Key);
                break;
            }
        }

    }

    void Update()
    {
        // 检测
        if (open)
        {
            time++; // 多少帧变量溢出，概率为0 ，得看接入的游戏了
            if (time % 10 == 0)
            {
                Check();
            }
        }
    }

    void AddMask(Camera parent)
    {
        var newmask = Instantiate(mask);
        newmask.transform.SetParent(parent.transform, false);
        if (parent.cullingMask != -1 && parent.cullingMask > 0)
        {
            // Puts the mask on the highest layer the camera renders: a mask of 32 is binary
            // 100000, length 6, giving layer 5. Zero or negative masks keep the prefab's layer.
            newmask.layer = Convert.ToString(parent.cullingMask, 2).Length - 1;
        }
        listPool[parent.gameObject.GetHashCode()] = newmask;
    }


    GameObject mask
    {
        get
        {
            if (_mask == null)
            {
                // Loaded on first use and cached for every later mask.
                _mask = Resources.Load<GameObject>("prefab/SceneMask");
            }
            return _mask;
        }
    }


    public void Close()
    {
        open = false;

        foreach (var item in listPool)
        {
            if (item.Value != null)
            {
                item.Value.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Expects the GetHashCode value of the camera's GameObject, which matches the keys Check
    /// compares against.
    /// </summary>
    public void AddIgnoreCamera(int hash)
    {
        if (!listIgnore.Contains(hash))
        {
            listIgnore.Add(hash);
        }
    }
}
