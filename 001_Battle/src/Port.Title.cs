/*
 * Keeps the player's titles and derives the combined stat bonus they grant. Load stores server
 * JSON in User_title_Manager, advances the title-receive flow, drops the cached bonus, reports the
 * equipped special title through onEquipChange and refreshes red-dot paths.
 * GetPropertyFromListUserTitleData builds the bonus from per-sequence (genre) picks made by
 * GetLastTitleAndNextTitle over base_title_order, plus a separate rule for genre 1002. The
 * player's own bonus is cached until the next Load or Destroy. Base tables load lazily on first
 * access, and releaseBaseData drops them.
 */
using UnityEngine;
using System.Collections.Generic;
using DB;
using M;
using System;

public class Port_Title : IPort
{
    public User_title_Manager user_title_manager = new User_title_Manager();
    public Action<Base_title> onEquipChange;
    private List<Base_title> listBaseTitle;
    private List<Base_title_order> listbto;  
    public Action<int, int> OnValueChange;
    public Action<string, int> OnReceiveTitle;
    private Property playerProperty;
    public TitleController titleController { get; set; }
    /// <summary>
    /// Lazily loads the whole base_title_order table on first read; setting null forces a reload on
    /// the next read.
    /// </summary>
    public List<Base_title_order> ListBaseTitleOrder
    {
        get
        {
            if (listbto == null)
            {
                listbto = DBManager.I.DBH.SelectDB<Base_title_order>("base_title_order", string.Empty, string.Empty);
            }
            return listbto;
        }
        set
        {
            listbto = value;
        }
    }
    /// <summary>
    /// Lazily loads the whole base_title table once; only releaseBaseData clears it again.
    /// </summary>
    public List<Base_title> GetBaseTitle
    {
        get
        {
            if (listBaseTitle == null)
            {
                listBaseTitle = DBManager.I.DBH.SelectDB<Base_title>("base_title", string.Empty, string.Empty);
            }
            return listBaseTitle;
        }

    }

    internal void Load(LitJson.JsonData jd)
    {
        // When the manager already exists, its content is replaced in place rather than swapping
        // the object.
        if (user_title_manager == null)
        {
            user_title_manager = new User_title_Manager(jd);
        }
        else
        {
            user_title_manager.setData(jd);
        }
        DataPort.titleRecevie.NextStep();
        // The cached bonus is cleared before anything reads it again, since the owned titles may
        // have changed.
        InitProperty();
        UpdateEquipTitle();
        
        // Red-dot paths are refreshed from each leaf up to its root menu entry.
        DataPort.redMessage.UpdateMessageByName("role/property/title", null);
        DataPort.redMessage.UpdateMessageByName("role/property", null);
        DataPort.redMessage.UpdateMessageByName("role", null);
        DataPort.redMessage.UpdateMessageByName("menu/title/flower", null);
        DataPort.redMessage.UpdateMessageByName("menu/title", null);
        DataPort.redMessage.UpdateMessageByName("menu", null);        
    }
    private void InitProperty() { playerProperty = null; }
    public bool isEquipUserSpecialEquipTitle()
    {
        return user_title_manager.UserSpecialTitle != null;
    }

    public void UpdateEquipTitle()
    {
        if (onEquipChange != null)
        {
            onEquipChange(GetUserSpecialEquipTitle());
        }
    }

    /// <summary>
    /// Returns null when no special title is equipped.
    /// </summary>
    public Base_title GetUserSpecialEquipTitle()
    {
        User_title ut = user_title_manager.UserSpecialTitle;
        if (ut == null)
        {
            return null;
        }
        return user_title_manager.UserSpecialTitle.baseTitle;
    }
    
    public void remove()
    {
        titleController = null;
    }
    public List<User_title> GetListUserTitleDataFromJson(LitJson.JsonData data)
    {

        List<User_title> list = new List<User_title>();
        // Entries whose base title row cannot be resolved after setData are dropped.
        for (int i = 0; i < data.Count; i++)
        {
            User_title user_title = new User_title();
            user_title.setData(data[i]);
            if (user_title.baseTitle != null)
            {
                list.Add(user_title);
            }
        }
        return list;
    }
	public Property GetPropertyTitleFromJsonData(LitJson.JsonData data)
    {
        List<User_title> list = GetListUserTitleDataFromJson(data);
        return GetPropertyFromListUserTitleData(list);
    }
	public Property GetOwnUserProperty(int func = 0)
    {
        // Built once from the manager's list and reused until InitProperty clears it.
        if (playerProperty == null)
        {
            playerProperty = GetPropertyFromListUserTitleData(user_title_manager.ListUserTitleData);
        }
        return playerProperty;
    }
    public Property GetPropertyFromListUserTitleData(List<User_title> list)
    {
        // The sum has four parts. First, per sequence, the owned pick among type 0 titles. Second,
        // per sequence, the owned pick among type 2 titles. Third, every owned type 1 title
        // outside genre 1002. Fourth, the single genre-1002 title from Find1002PropertyTitle. Each
        // pick becomes a Property and is added up. A null list yields an empty Property, still
        // flagged with _isUpRate.
        Property p = new Property();
        if (list != null)
        {
            List<User_title> titlesToAdd = GetAddPropListUserTitle(list, 0);
            List<User_title> moreTitlesToAdd = GetAddPropListUserTitle(list,2);
            moreTitlesToAdd.AddRange(list.FindAll(p => p.status == 1 && p.baseTitle.type == 1 && p.baseTitle.genre != 1002));
            titlesToAdd.AddRange(moreTitlesToAdd);
            User_title genre1002Title = Find1002PropertyTitle(list);
            if (genre1002Title != null) { 
                titlesToAdd.Add(genre1002Title); 
            }
            foreach (User_title u in titlesToAdd)
            {
                Property property = new Property(u.baseTitle);
                p += property;
            }
        }
        p._isUpRate = true;
        return p;
    }
    /// <summary>
    /// 每种类型都添加同一类型的最大加属性称号，因为目前 都是1000序列，只用到1001
    /// </summary>
    /// <param name="list"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private List<User_title> GetAddPropListUserTitle(List<User_title> list,int type)
    {
        List<User_title> titlesToAdd = new List<User_title>();
        foreach(Base_title_order bto in ListBaseTitleOrder){
            titlesToAdd.AddRange(GetLastTitleAndNextTitle(bto.genre,type, list).FindAll(p=>p.status == 1));
        }
        return titlesToAdd;
    }
    /// <summary>
    /// Picks the highest-sort owned title among genre 1002; with no final title (nextId 0), all
    /// genre-1002 titles are searched.
    /// </summary>
    private User_title Find1002PropertyTitle(List<User_title> list){
        // e is the first title in the whole list with nextId 0, of any genre; when it exists but
        // is not owned, titles with nextId 0 are left out of the search.
        User_title ut = null;
         User_title e = list.Find(d => d.baseTitle.nextId == 0);
         List<User_title> ut1002List ;
         if (e != null)
         {
             if (e.status != 1)
             {
                 ut1002List = list.FindAll(d => d.baseTitle.nextId != 0 && d.baseTitle.genre == 1002);
             }
             else {
                 ut1002List = list.FindAll(d => d.baseTitle.genre == 1002);
             }
         }
         else { 
             ut1002List = list.FindAll(d => d.baseTitle.genre == 1002); 
         }

         List<User_title> tempList = ut1002List;
         // This sorts a filtered copy, not the caller's list.
         tempList.Sort(delegate(User_title x, User_title y)
         {
             return y.baseTitle.sort - x.baseTitle.sort;
         });
        // After sorting by sort descending, the first owned title among the top two wins. E.g.
        // sorts 30 (unowned), 20 (owned), 10 (owned) return the title with sort 20. If both of the
        // top two are unowned, the result is null even when a lower one is owned.
        if(tempList.Count>0){
            if (tempList.Count >= 2)
            {
                if (tempList[0].status == 1)
                {
                    return tempList[0];
                }
                else if (tempList[1].status == 1)
                {
                    return tempList[1];
                }
            }
            else if(tempList.Count == 1 ){
                if (tempList[0].status == 1)
                {
                    return tempList[0];
                }
            }
        }
         return ut;
    }
    private List<Base_title> GetListBaseTitleFromUserTitleData(User_title utd)
    {
        Base_title bt = GetBaseTitle.Find(d => d.id == utd.tid);
        List<Base_title> list = new List<Base_title>();
        bool b = (bt.type == 1) ? true : false;
        if (utd.status == 1 && bt.orderfunc == 1)
        {
            list.Add(bt);
        }
        else if (utd.status == 0 && bt.orderfunc == 1)
        {

        }
        else if (utd.status == 1 && bt.orderfunc == -1)
        {
            list.Add(bt);
        }
        else if (utd.status == 0 && bt.orderfunc == -1)
        {
        }
        return list;
    }

    /// <summary>
    /// Clears both cached tables so the next property access reloads them from the database.
    /// </summary>
    public void releaseBaseData()
    {
        if (listbto != null)
        {
            listbto.Clear();
            listbto = null;
        }
        if (listBaseTitle != null)
        {
            listBaseTitle.Clear();
            listBaseTitle = null;
        }
    }

    /// <summary>
    /// 获得每种称号序列相关称号的数组，固定两个数目情况：前两个是已经获得情况，拿最高的，后两个是未获得情况，拿最低的。
    /// </summary>
    /// <param name="listUserTitle"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<User_title> GetLastTitleAndNextTitleGroup(List<User_title> listUserTitle,int type){
        // Concatenates the picks of every sequence in base_title_order order, owned or not, so
        // callers must filter by status themselves.
        List<User_title> arrUT = new List<User_title>();
        foreach (Base_title_order bto in ListBaseTitleOrder)
        {
            List<User_title> voUT = GetLastTitleAndNextTitle(bto.genre, type, listUserTitle);
            arrUT.AddRange(voUT);
        }
        return arrUT;
    }
    
    /// <summary>
    /// 获得当前序列有用的称号，只返回最有用的称号或者最有用称号和下级的称号
    /// </summary>
    /// <param name="genre"></param>
    /// <param name="type"></param>
    /// <param name="listUserTitle"></param>
    /// <returns></returns>
    public List<User_title> GetLastTitleAndNextTitle(int genre,int type,List<User_title> listUserTitle)
    {
        List<User_title> addList = new List<User_title>();
        // Sorting direction comes from the sequence's orderfunc: -1 sorts ascending by sort, any
        // other value descending.
        List<User_title> list = listUserTitle.FindAll(d => d.baseTitle.genre == genre && d.baseTitle.type == type);
        if (list.Count > 0)
        {
            list.Sort(delegate(User_title left, User_title right)
            {
                // The sequence row is looked up again on every comparison.
                Base_title_order bto = ListBaseTitleOrder.Find(d => d.genre == genre);
                int func = bto.orderfunc;
                int v = (func == -1 ? left.baseTitle.sort - right.baseTitle.sort : right.baseTitle.sort - left.baseTitle.sort);
                return v;
            });
            // With two or more titles, an owned first title is returned alone, and an unowned
            // first title comes with the one after it. Any other status on the first title yields
            // nothing. E.g. orderfunc -1 with sorts 5 (status 0), 8 and 12 returns the titles with
            // sort 5 and 8.
            if (list.Count >= 2)
            {
                if (list[0].status == 1)
                {
                    addList.Add(list[0]);
                }
                else if (list[0].status == 0)
                {
                    addList.Add(list[0]);
                    addList.Add(list[1]);
                }
            }
            else if (list.Count == 1)
            {
                // A lone title is returned whatever its status, which is why
                // GetAddPropListUserTitle filters the result by status 1.
                addList.Add(list[0]);
            }

        }
        return addList;
    }
    
	public User_title GetUserTitleByTitleID(int id)
    {
        // Returns null when the player holds no title with that id.
        return user_title_manager.ListUserTitleData.Find(d => d.tid == id);
    }
    
    public void Destroy()
    {
        // Tears down the manager, drops both base tables and the cached bonus, then unhooks equip
        // listeners.
        user_title_manager.Destroy();
        releaseBaseData();
        InitProperty();
        onEquipChange = null;
    }
}
