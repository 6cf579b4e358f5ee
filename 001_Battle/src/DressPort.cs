/*
 * Keeps the player's dresses in memory from server JSON and groups them into suits by the suit id
 * of their base dress. Load accepts either an array or a single object and passes each entry to
 * AddUserDress. AddUserDress drops dresses unknown to the base_dress table, updates known ones in
 * place, and registers new ones in both a list and a dictionary keyed by did. Subscribers to
 * onValueChanged hear about every added or updated dress. The base_dress rows are lazily cached in
 * ListBaseDress.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class DressPort : IPort
{

    /// <summary>
    /// lsUserDress and dictUserDress hold the same User_dress objects, keyed by did, and are only
    /// ever appended to together, so their counts stay equal.
    /// </summary>
    private List<User_dress> lsUserDress = new List<User_dress>();

    private Dictionary<int, User_dress> dictUserDress = new Dictionary<int, User_dress>();

    /// <summary>
    /// lsUserDressSuit and dictUserDressSuit likewise hold the same suits, keyed by suitId.
    /// </summary>
    private List<User_dress_suit> lsUserDressSuit = new List<User_dress_suit>();

    private Dictionary<int, User_dress_suit> dictUserDressSuit = new Dictionary<int, User_dress_suit>();

    public event Action<User_dress> onValueChanged;

    private List<Base_dress> _listBaseDress;



    ~DressPort()
    {
        onValueChanged = null;
    }


    #region User
    public void Load(JsonData jsonData)
    {
        // Runs once per Load call, before any entry is added or updated.
        User_dress.UpdatePerminentProperty();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserDress(jsonData[i]);
            }
        }
        else
        {
            AddUserDress(jsonData);
        }
    }


    private void AddUserDress(JsonData jsonData)
    {
        int did = (int)jsonData["did"];

        //判断数据库中有没这样的皮肤如果没有就不添加
        if(ListBaseDress.FindIndex(d=>d.id==did)==-1)
        {
            return;
        }

        if (dictUserDress.ContainsKey(did))
        {
            User_dress ud = dictUserDress[did];

            // An existing dress is updated in place and keeps whatever suit it was first placed
            // in; its suit membership is not recomputed here.
            ud.SetData(jsonData);

            if (onValueChanged != null)
            {
                onValueChanged(ud);
            }
        }
        else
        {
            User_dress ud = new User_dress(jsonData);
            dictUserDress.Add(did, ud);
            lsUserDress.Add(ud);

            // A dress whose BaseDress is null is still stored and announced, but belongs to no
            // suit.
            Base_dress bd = ud.BaseDress;
            if (bd != null)
            {
                int suitId = bd.suitId;
                if (dictUserDressSuit.ContainsKey(suitId))
                {
                    User_dress_suit uds = dictUserDressSuit[suitId];
                    uds.dresses.Add(ud);
                }
                else
                {
                    // A new suit takes the uid of the first dress that creates it.
                    User_dress_suit uds = new User_dress_suit(ud.uid, suitId);
                    uds.dresses.Add(ud);
                    dictUserDressSuit.Add(suitId, uds);
                    lsUserDressSuit.Add(uds);
                }
            }


            if (onValueChanged != null)
            {
                onValueChanged(ud);
            }
        }
    }


    public List<User_dress> GetUserDresses()
    {
        // Returns the internal list itself, so changes a caller makes to it alter this port's
        // state. The suit getters below behave the same way.
        return lsUserDress;
    }


    public List<User_dress> GetEquipedUserDresses()
    {
        // A dress counts as worn only when equip is above 0 and its base dress has isOpen equal to
        // 1.
        return lsUserDress.FindAll(d => (d.equip > 0) && (d.BaseDress.isOpen==1));
    }


    public List<User_dress_suit> GetIsCollectedUserDressSuits()
    {
        return lsUserDressSuit.FindAll(s => s.IsCollected());
    }

    public List<User_dress_suit> GetUserDressSuits()
    {
        return lsUserDressSuit;
    }

    public Dictionary<int, User_dress_suit> GetUserDressSuitsDictionary()
    {
        return dictUserDressSuit;
    }


    public bool IsContainDressId(int did)
    {
        return dictUserDress.ContainsKey(did);
    }

    public bool IsContainDressSuitId(int dsid)
    {
        return dictUserDressSuit.ContainsKey(dsid);
    }


    public User_dress GetUserDressId(int did)
    {
        if (dictUserDress.ContainsKey(did))
        {
            return dictUserDress[did];
        }

        return null;
    }

    public User_dress_suit GetUserDressSuitId(int dsid)
    {
        if (dictUserDressSuit.ContainsKey(dsid))
        {
            return dictUserDressSuit[dsid];
        }

        return null;
    }

    public List<Base_dress> ListBaseDress
    {
        get
        {
            if (_listBaseDress == null)
            {
                // The table is loaded on first access and reused afterwards. After Destroy nulls
                // it, the next access reloads it.
                _listBaseDress = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_dress>("base_dress", string.Empty, string.Empty);
            }

            return _listBaseDress;
        }

        set 
        {
            _listBaseDress = value;
        }
    }

    #endregion


    public void Destroy()
    {
        // Only the base table cache is released; the user dress and suit collections are left as
        // they are.
        if (_listBaseDress != null)
        {
            _listBaseDress.Clear();
        }
        _listBaseDress = null;
    }

    public bool IsDressCanBuy(Base_dress dress)
    {
        // A dress is buyable only when all four flags hold together: isPokedex 0, vip -1,
        // activityId 0 and isPlan 0.
        return dress.isPokedex == 0 && dress.vip == -1 && dress.activityId==0 && dress.isPlan==0;
    }
}
