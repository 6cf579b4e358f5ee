/*
 * Keeps the player's fetter record from server data and the fetter tables read from the local
 * database on first use, and works out the stat bonus a pet gets from its fetters. Load takes one
 * record or an array, merges each into a single User_fetters object, raises onValueChanged per
 * record and onValueChangedN once at the end. GetFetterProperty reads a pet's fetter ids and sums,
 * for every fetter above level 0, its base property plus its per-level increase.
 */
using System;
using System.Collections.Generic;
using LitJson;

using M_DB = M.BaseISingleton<DB.DBManager>;

/// <summary>
/// 羁绊数据代理Port
/// </summary>
public class Port_Fetter
{
    /// <summary>
    /// 羁绊数据
    /// </summary>
    User_fetters userFetters;
    /// <summary>
    /// 羁绊列表
    /// </summary>
    List<Base_fetters> listFetters;
    /// <summary>
    /// 克制列表
    /// </summary>
    List<Base_fetters_restraint> listFettersRestraint;    

    public event Action<User_fetters> onValueChanged;
    public event Action onValueChangedN;

    public Port_Fetter()
    {
    }

    ~Port_Fetter()
    {
        onValueChanged = null;
        onValueChangedN = null;
    }

    /// <summary>
    /// 羁绊列表
    /// </summary>
    public List<Base_fetters> ListFetters
    {
        // Loaded on first access with the where clause 1, which selects every row, and cached
        // until OnDestroy clears it.
        get
        {
            if (listFetters == null)
            {
                listFetters = M_DB.I.DBH.SelectDB<Base_fetters>("base_fetters", "1", string.Empty);
            }
            return listFetters;
        }
    }

    public List<Base_fetters_restraint> ListFettersRestraint
    {
        get
        {
            if (listFettersRestraint == null)
            {
                listFettersRestraint = M_DB.I.DBH.SelectDB<Base_fetters_restraint>("base_fetters_restraint", "1", string.Empty);
            }
            return listFettersRestraint;
        }
    }

    /// <summary>
    /// Clears the cached tables so the next property access reads them again.
    /// </summary>
    void OnDestroy()
    {
        listFetters = null;
        listFettersRestraint = null;
    }

    /// <summary>
    /// Each record is merged and reported as it arrives; the parameterless event fires once after
    /// all of them.
    /// </summary>
    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserEquip(jsonData[i]);
            }
        }
        else
        {
            AddUserEquip(jsonData);
        }

        if (onValueChangedN != null)
        {
            onValueChangedN();
        }
    }

    void AddUserEquip(JsonData jsonData)
    {
        // The first record creates the object; later records are merged into the same instance, so
        // handlers holding it keep a current reference.
        if (userFetters == null)
        {
            userFetters = new User_fetters(jsonData);
        }
        else
        {
            userFetters.SetData(jsonData);
        }

        if (onValueChanged != null)
        {
            onValueChanged(userFetters);
        }
    }

    /// <summary>
    /// 获取羁绊等级
    /// </summary>
    /// <param name="fid"></param>
    /// <returns></returns>
    public int GetUserFetterLv(int fid)
    {
        // Fetter ids are 1-based positions in lv: fid 1 reads lv[0]. A record must already have
        // been loaded by Load.
        return int.Parse(userFetters.lv[fid - 1]);
    }
    
    /// <summary>
    /// 获取羁绊属性
    /// </summary>
    /// <param name="userPet"></param>
    /// <param name="_isPlayer">true 取自己的 false 取传进来的</param>
    /// <param name="_userFetter"></param>
    /// <returns></returns>
    public Property GetFetterProperty(User_pet userPet, bool _isPlayer,User_fetters _userFetter=null)
    {
        Property property = new Property();
        // When the player's own record is not wanted, the caller must pass one or gets null; a
        // null record or a missing fid or lv also yields null.
        if (!_isPlayer && _userFetter == null)
            return null;

        if (_isPlayer)
            _userFetter = userFetters;


        if (_userFetter == null || _userFetter.fid == null || _userFetter.lv == null)
            return null;

        // The pet's fetter ids come as a comma-separated list from its base data.
        string[] fetterId = userPet.BasePet.fettersid.ToArray(',', true, true);
        var count = fetterId.Length;
        int id, lv;
        Base_fetters fetter = null;
        Property pro, pro2;
        for (int i = 0; i < count; ++i)
        {
            // Fetter id 3 maps to lv[2]; ids past the end of lv count as level 0 and add nothing.
            id = int.Parse(fetterId[i]) - 1;
            if (_userFetter.lv.Length <= id)
                lv = 0;
            else
                lv = int.Parse(_userFetter.lv[id]);

            if (lv > 0)
            {
                fetter = ListFetters.Find(d =>
                {
                    return d.id == int.Parse(fetterId[i]);
                });
               
                pro = new Property();
                pro.InitValueFromJson(fetter.prop, "%", true);

                pro2 = new Property();
                pro2.InitValueFromJson(fetter.prop_up, "%");

                // Level 1 gives prop alone, and each further level adds prop_up once, so level 3
                // gives prop plus two times prop_up.
                property += pro + pro2 * (lv - 1);


            }
        }

        // Set on the sum once all fetters are added.
        property._isUpRate = true;

        return property;
    }


}


/// <summary>
/// 宠物羁绊显示数据
/// </summary>
public class HeroPetFetterData
{
    /// <summary>
    /// 1.1  1.2  1.3  2.1  2.2 （第一个数字代表宠物状态 其中1代表可树设置 2代表还没拥有无法设置) 
    /// </summary>
    public int sortId;
    /// <summary>
    /// 1 生效 2可激活 3未激活
    /// </summary>
    public int status;
    /// <summary>
    /// 1对方职业 2对方宠物
    /// </summary>
    public int type;
    /// <summary>
    /// 针对宠物
    /// </summary>
    public string heros;
    /// <summary>
    /// 属性加成
    /// </summary>
    public Property property;
    /// <summary>
    /// 下一级属性
    /// </summary>
    public Property propertyNext;

    /// <summary>
    /// s名称
    /// </summary>
    public string name;
    /// <summary>
    /// 描述
    /// </summary>
    public string info;
    /// <summary>
    /// 等级
    /// </summary>
    public int lv;
    /// <summary>
    /// 升级描述
    /// </summary>
    public string lvup;
    /// <summary>
    /// 羁绊Id
    /// </summary>
    public int fetterId;

    public Base_fetters baseFetters;
}
