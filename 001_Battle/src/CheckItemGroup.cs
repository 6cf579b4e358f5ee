/*
 * Turns a comma-separated cost string into a row of CheckItem views under rect_cost, and can
 * report whether every cost is covered. SetData builds a fresh CheckItemVo for each entry and
 * pools the views: existing ones are reused and reactivated, new ones are instantiated from
 * obj_cost_pref only when the pool is too short, and leftovers are hidden. SetClickable and
 * IsAllEnough work on the Vos kept from the last SetData call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CheckItemGroup : MonoBehaviour
{
    List<CheckItemVo> listCheckItemVo = new List<CheckItemVo>();
    List<CheckItem> listCheckItem;
    [SerializeField]
    private Transform rect_cost;
    [SerializeField]
    private GameObject obj_cost_pref;

    public void SetData(string value, bool isCanClick = true)
    {
        listCheckItemVo.Clear();
        if (listCheckItem == null)
        {
            listCheckItem = new List<CheckItem>();
        }
        string[] vals;
        vals = value.ToArray(',');

        // i is declared outside the loop so the second loop starts hiding at the first unused
        // view. For example, 2 entries with 4 pooled views hides views 2 and 3.
        int i = 0;
        for (; i < vals.Length; i++)
        {
            CheckItemVo civ = new CheckItemVo();
            civ.Cost = vals[i];
            civ.canClick = isCanClick;
            CheckItem ci = null;
            if (i >= listCheckItem.Count)
            {
                GameObject tempObj = Instantiate(obj_cost_pref) as GameObject;
                ci = tempObj.GetComponent<CheckItem>();
                ci.transform.SetParent(rect_cost, false);
                listCheckItem.Add(ci);
            }
            else
            {
                ci = listCheckItem[i];
                ci.gameObject.SetActive(true);
            }
            listCheckItemVo.Add(civ);
            ci.Data = civ;
        }
        for (; i < listCheckItem.Count; i++)
        {
            listCheckItem[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Changes the flag on the existing Vos directly. CheckItem reads canClick when it is clicked,
    /// so no UI refresh is needed.
    /// </summary>
    public void SetClickable(bool value)
    {
        for (int i = 0; i < listCheckItemVo.Count; i++)
        {
            listCheckItemVo[i].canClick = value;
        }
    }

    void OnDestroy()
    {
        if (listCheckItemVo != null)
        {
            listCheckItemVo.Clear();
        }
        if (listCheckItem != null)
        {
            listCheckItem.ForEach(d =>
            {
                Destroy(d.gameObject);
            });
            listCheckItem.Clear();
        }
    }

    /// <summary>
    /// An empty group, including one before any SetData call, counts as enough.
    /// </summary>
    public bool IsAllEnough()
    {
        if (listCheckItemVo.Count == 0)
        {
            return true;
        }
        return listCheckItemVo.TrueForAll(d =>
       {
           return d.IsEnough();
       });
    }
}
