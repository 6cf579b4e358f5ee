/*
 * Holds the player's bag as User_item records keyed by "iid". Load fills it from JSON, filtered
 * against the base_item table that ListBaseItem reads from the local database on first use.
 * AddUserBag inserts, updates or removes records by their "num" and notifies listeners through
 * onValueChanged. Query helpers return fresh lists built from the dictionary. When the bag has no
 * record, GetUserBag also answers a fixed set of ids from DataPort.user.data. Item use goes to the
 * server, shows any "addWards" in the reply and then runs the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DB;
using M;
using System.Resources;
using System.Linq;
using SimpleSQL;
using LitJson;


/// <summary>
///  背包
/// </summary>
public class ItemPort : IPort
{
    /// <summary>
    /// Cached base_item rows. Null until ListBaseItem first loads them, and set back to null by
    /// Destroy so the next read reloads them.
    /// </summary>
    private List<Base_item> listBaseItem = null;

    public event Action<User_item> onValueChanged;

    Dictionary<int, User_item> queue = new Dictionary<int, User_item>();
    public ItemPort() { }
    ~ItemPort()
    {
        onValueChanged = null;
    }
    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (var i = 0; i < jsonData.Count; i++)
            {
                AddUserBag(jsonData[i]);
            }
        }
        else
        {
            AddUserBag(jsonData);
        }
    }

    void AddUserBag(JsonData jsonData)
    {
        int iid = (int)jsonData["iid"];
        int num = (int)jsonData["num"];

        // Entries whose iid has no base_item row are dropped before any change or event.
        if(ListBaseItem.FindIndex(d=>d.id==iid)==-1)
        {
            return;
        }

        if (queue.ContainsKey(iid))
        {
            var o = queue[iid];
            o.SetData(jsonData);

            // A count above zero keeps the record and passes it to listeners; zero or less removes
            // it and signals with null.
            if (num > 0)
            {
                if (onValueChanged != null)
                {
                    onValueChanged(o);
                }
            }
            else
            {
                RemoveUserBag(iid);

                if (onValueChanged != null)
                {
                    onValueChanged(null);
                }
            }

        }
        else
        {
            // A new entry with a non-positive count is not stored, yet listeners are still
            // signalled with null.
            if (num > 0)
                queue.Add(iid, new User_item(jsonData));

            if (onValueChanged != null)
            {
                onValueChanged(null);
            }
        }
    }

    public void RemoveUserBag(User_item uBag)
    {
        queue.Remove(uBag.iid);
    }

    public void RemoveUserBag(int iid)
    {
        if (queue.ContainsKey(iid))
        {
            queue.Remove(iid);
        }
    }
    /// <summary>
    /// Subtracts num from the stored count and removes the record once the count reaches zero or
    /// below; an unknown iid is ignored.
    /// </summary>
    public void RemoveUserBag(int iid, int num)
    {
        if (queue.ContainsKey(iid))
        {
            var ub = queue[iid];
            ub.num -= num;
            if (ub.num <= 0)
            {
                queue.Remove(ub.iid);
            }
        }
    }

    public User_item GetUserBag(int iid)
    {
        if (queue.ContainsKey(iid))
        {
            return queue[iid];

        }
        else
        {
            // Each id in the switch gets a new User_item built from the matching
            // DataPort.user.data field. That item is not added to the bag, and any other unknown
            // id returns null.
            User_item item = null;
            switch (iid)
            {
                case 1:
                    item = new User_item(iid, (int)DataPort.user.data.gold);
                    break;
                case 2:
                    item = new User_item(iid, (int)DataPort.user.data.spar);
                    break;
                case 5:
                    item = new User_item(iid, DataPort.user.data.action);
                    break;
                case 6:
                    item = new User_item(iid, (int)DataPort.user.data.badge);
                    break;
                case 7:
                    item = new User_item(iid, DataPort.user.data.consCoin);
                    break;
                case 8:
                    item = new User_item(iid, DataPort.user.data.consDis);
                    break;
                case 9:
                    item = new User_item(iid, DataPort.user.data.cristal);
                    break;
                case 11:
                    item = new User_item(iid, DataPort.user.data.food);
                    break;
                default:
                    break;
            }
            return item;
        }
    }

    public List<User_item> GetAllUserBag()
    {
        List<User_item> ls = new List<User_item>();
        foreach (var po in queue.Values)
        {
            ls.Add(po);
        }
        return ls;
    }

    /// <summary>
    /// An item is added once per matching entry in types, so a repeated type adds the same record
    /// twice.
    /// </summary>
    public List<User_item> GetAllUserByType(params int[] types)
    {
        var list = new List<User_item>();
        foreach (var po in queue.Values)
        {
            for(int i=0;i< types.Length;i++)
            {
                if (po.BaseItem.type==types[i])
                {
                    list.Add(po);
                }
            }
        }
        return list;
    }
    public void ItemSort(List<User_item> list)
    {
        // Orders by base type descending, then by base id ascending. A type-6 item comes before a
        // type-3 one, and two type-3 items with ids 10 and 4 end up as 4, then 10.
        list.Sort(delegate (User_item a, User_item b)
        {
            var c = -a.BaseItem.type.CompareTo(b.BaseItem.type);
            if (c == 0)
            {
                c = a.BaseItem.id.CompareTo(b.BaseItem.id);
            }
            return c;
        });
    }
    /// 目前用于启明尘瓶
    public List<User_item> GetAllExpBottle()
    {
        return GetAllItemsInSet(BaseIDSet.ITEM_EXP_BOTTLE);
    }
    public List<User_item> GetAllEquipRefineDust()
    {
        return GetAllItemsInSet(BaseIDSet.ITEM_EQUIP_REFINE_DUST);
    }
    public List<User_item> GetAllLuckyPaper()
    {
        return GetAllItemsInSet(BaseIDSet.ITEM_LUCKY_PAPER);
    }

    public List<User_item> GetAllEquipBalls()
    {
        return GetAllUserByType(new[] { 6 });
    }

    /// <summary>
    /// The result follows the order of idSet and skips ids the bag does not hold.
    /// </summary>
    public List<User_item> GetAllItemsInSet(int[] idSet)
    {
        List<User_item> list = new List<User_item>();

        for (int i = 0; i < idSet.Length; i++)
        {
            int id = idSet[i];
            if (queue.ContainsKey(id))
            {
                list.Add(queue[id]);
            }
        }

        return list;
    }

    /// 点击一键使用，使用单个宝箱
    public void UseItemOneBox(int id, Action _cb)
    {
        // Runs on the server reply: shows the award list when "addWards" is present, then always
        // calls _cb.
        Action<JsonData> _hcb = (j) =>
        {
            Debug.Log("j.json:" + j.ToJson());

            if (j.Keys.Contains("addWards"))
            {
                DataPort.tip.ViewAwardList(j["addWards"].ToString(), null);
            }

            _cb();
        };
        var jd = new JsonData();
        jd["id"] = id;
        SocketController.api("Item.UseOne", jd, _hcb,true);
    }
    /// <summary>
    /// Same reply handling as UseItemOneBox, but the request goes to Item.UseMax.
    /// </summary>
    public void UseItemOneKey(int id, Action _cb)
    {
        Action<JsonData> _hcb = (j) =>
        {
            Debug.Log("j.json:" + j.ToJson());

            if (j.Keys.Contains("addWards"))
            {
                DataPort.tip.ViewAwardList(j["addWards"].ToString(), null);
            }

            _cb();
        };
        var jd = new JsonData();
        jd["id"] = id;
        SocketController.api("Item.UseMax", jd, _hcb,true);
    }

    public User_item GetUserItemByUID(int uid)
    {
        // Only records of type 5 are searched; returns null when no uid matches.
        var _arr = GetAllUserByType(new int[] { 5 });
        return _arr.Find(d => d.uid == uid);
    }


    /// <summary>
    /// Only releases the cached base rows; bag records and listeners stay.
    /// </summary>
    public void Destroy()
    {
        if (listBaseItem != null)
        {
            listBaseItem.Clear();
        }
        listBaseItem = null;
    }

    public List<Base_item> ListBaseItem
    {
        get
        {
            if (listBaseItem==null)
            {
                listBaseItem= DBManager.I.DBH.SelectDB<Base_item>("base_item", string.Empty, string.Empty);
            }
            return listBaseItem;
        }
        set
        {
            listBaseItem = value;
        }
    }

    /// <summary>
    /// Accepts only an exact Base_item or string. Any other type, or a lookup that finds nothing,
    /// yields 0.
    /// </summary>
    public int GetUserHasNum(object data)
    {
        if (data.GetType() == typeof(Base_item))
        {
            var item = data as Base_item;
            // Goes through DataPort.item, so the user-data fallback of GetUserBag applies here
            // too.
            User_item bagItem = DataPort.item.GetUserBag(item.id);
            if (bagItem != null)
            {
                return bagItem.num;
            }
        }
        //如 i_27:20
        else if (data.GetType() == typeof(string))
        {
            // For a string such as "i_27:20", the part after "i_" is cut at ':' and its first
            // piece, 27, is parsed as the id. Strings not starting with "i" give 0, and a
            // non-numeric id makes int.Parse throw.
            var awarditem = data.ToString().ToArray('_', true, true);
            if (awarditem.Length > 1 && awarditem[0].Equals("i"))
            {
                var item1 = awarditem[1].ToArray(':', true, true)[0];
                User_item bagItem = DataPort.item.GetUserBag(int.Parse(item1));
                if (bagItem != null)
                {
                    return bagItem.num;
                }
            }
        }
        return 0;
    }
}
