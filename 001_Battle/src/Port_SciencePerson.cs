/*
 * Works out the stat bonuses granted by the player's science-person entries, each pairing a level
 * row from base_science_person_lv with its base entry, and caches the player's own totals. Flat
 * totals (addOrMul 0) and percent totals (addOrMul 1) are summed either into one Property
 * (GetProperty) or per career key (GetPropertyCareer), while the fight variants keep only entries
 * tied to a given fight type. The constructor hooks the user's change event so that a change
 * carrying plv refreshes UserSciencePerson and clears all four caches, and the finalizer unhooks
 * it. Destroy drops both tables and the single-Property caches.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Port_SciencePerson : IPort
{
    public User_sciencePerson userSciencePerson;

    List<Base_science_person_lv> _baseSciencePersonLv;
    List<Base_science_person> _baseSciencePerson;

    private bool isCaheOwnProp = false;

    /// <summary>
    /// Cached player totals for addOrMul 0 and 1. Once set they are returned without looking at the
    /// data passed in, until OnPlvChange or Destroy clears them.
    /// </summary>
    private Property caheOwnProperty = null;
    private Property caheOwnMulProperty = null;


    //分职业的科技人
    private Dictionary<int, Property> dicCaheOwnProperty = null;
    /// <summary>
    /// Per-career versions of the caches above, filled by GetPropertyCareer; only InitData, reached
    /// through OnPlvChange, resets them.
    /// </summary>
    private Dictionary<int, Property> dicCaheOwnMulProperty = null;

    public Port_SciencePerson()
    {
        // Subscribes only if the user port already exists when this port is built; otherwise plv
        // changes never reach this instance.
        if (DataPort.user != null)
        {
            DataPort.user.OnValueChanged += OnPlvChange;
        }
    }

    public User_sciencePerson UserSciencePerson
    {
        get
        {
            // Created empty on first access, so callers never get null.
            if (userSciencePerson == null)
            {
                userSciencePerson = new User_sciencePerson();
            }
            return userSciencePerson;
        }
    }

    ~Port_SciencePerson()
    {
        if (DataPort.user != null)
        {
            DataPort.user.OnValueChanged -= OnPlvChange;
        }
    }

    void OnPlvChange(User user, JsonData jd)
    {
        // User changes without a plv field are ignored.
        if (user != null && jd.Contains("plv"))
        {
            UserSciencePerson.SetData(jd);
            caheOwnProperty = null;
            caheOwnMulProperty = null;
            InitData();
        }
    }

    public void LoadData(JsonData jdata)
    {

    }

    #region 功能方法
    public Property GetFightProperty(List<User_sciencePersonData> data, FightStartTypeEnum fightType, int addOrMul = 0)
    {

        // Only the OLD science-person type builds a result; XSNZR_CQ and every other type return
        // null. addOrMul 0 reads the flat column; any other value reads the percent column and
        // parses it with a % suffix.
        switch (VersionInit.Instance.versionVo.sciencePersonType)
        {
            case VersionEnum.SciencePersonType.OLD:
                Property property = new Property();
                for (int i = 0; i < data.Count; i++)
                {
                    User_sciencePersonData uspd = data[i];
                    Base_science_person_lv bspl = BaseSciencePersonLv.Find(d => d.lv == uspd.lv);
                    string item = bspl.propertyData(uspd.BaseData.sort, addOrMul == 0 ? 0 : 1);
                    string[] tagets = uspd.BaseData.target.ToArray('#');
                    // An entry counts when the first '#' field of its target is "1" and its level
                    // row has data. The third field lists fight types separated by '|', and each
                    // listed type equal to fightType adds the property once.
                    if (tagets[0] == "1" && item != string.Empty)
                    {
                        string targetFightType = tagets[2];
                        string[] fts = targetFightType.ToArray('|');
                        for (int j = 0; j < fts.Length; j++)
                        {
                            if (int.Parse(fts[j]) == (int)fightType)
                            {
                                Property p = new Property();
                                p.InitValueFromJson(item, addOrMul == 0 ? string.Empty : "%");
                                property += p;
                            }
                        }
                    }
                }
                property._isUpRate = true;
                return property;
            case VersionEnum.SciencePersonType.XSNZR_CQ:
            default:
                return null;
        }
    }

    public List<Base_science_person_lv> BaseSciencePersonLv
    {
        get
        {
            if (_baseSciencePersonLv == null)
            {
                // Both tables load from the database on first access and stay loaded until
                // Destroy.
                _baseSciencePersonLv = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_science_person_lv>
            ("base_science_person_lv", string.Empty, string.Empty);
            }
            return _baseSciencePersonLv;
        }
    }

    public List<Base_science_person> BaseSciencePerson
    {
        get
        {
            if (_baseSciencePerson == null)
            {
                _baseSciencePerson = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_science_person>
                ("base_science_person", string.Empty, string.Empty);
            }
            return _baseSciencePerson;
        }
    }

    /// <summary>
    /// 获取传入 参数 指定的 属性值的 加成/百分比 （角色【职业通用】，所以没有分职业）
    /// </summary>
    /// <param name="data">全部的科技人属性</param>
    /// <returns></returns>
    public Property GetProperty(List<User_sciencePersonData> data, int addOrMul = 0, bool isPlayer = false)
    {
        // With isPlayer set, results for addOrMul 0 and 1 are cached and later returned as they
        // are. Other addOrMul values are treated like 1 by GetProp but are neither cached nor read
        // from the cache.
        Property sciencePersonProperty = null;
        if (isPlayer && caheOwnProperty != null && addOrMul == 0)
        {
            return caheOwnProperty;
        }

        if (isPlayer && caheOwnMulProperty != null && addOrMul == 1)
        {
            return caheOwnMulProperty;
        }
        sciencePersonProperty = new Property();
        GetProp(data, addOrMul, ref sciencePersonProperty);
        if (isPlayer && addOrMul == 0)
        {
            caheOwnProperty = sciencePersonProperty;
        }

        if (isPlayer && addOrMul == 1)
        {
            caheOwnMulProperty = sciencePersonProperty;
        }
        return sciencePersonProperty;
    }

    /// <summary>
    /// Sums the entries whose target has "0" as its first '#' field, the opposite of the fight-only
    /// entries in GetFightProperty. Level rows are matched by lv alone here, while
    /// GetPropertySingle matches lv and type.
    /// </summary>
    private Property GetProp(List<User_sciencePersonData> data, int addOrMul, ref Property prop)
    {
        for (int i = 0; i < data.Count; i++)
        {
            User_sciencePersonData uspd = data[i];
            Base_science_person_lv bspl = BaseSciencePersonLv.Find(d => d.lv == uspd.lv);
            string item = bspl.propertyData(uspd.BaseData.sort, addOrMul == 0 ? 0 : 1);//加成/百分比
            string[] tagets = uspd.BaseData.target.ToArray('#');
            if (tagets[0] == "0" && item != string.Empty)
            {
                Property p = new Property();
                p.InitValueFromJson(item, addOrMul == 0 ? string.Empty : "%");
                prop += p;
            }
        }
        prop._isUpRate = true;
        return prop;
    }


    /// <summary>
    /// Falls back to this port's own UserSciencePerson when usp is null; returns null when no
    /// entry's base id matches.
    /// </summary>
    public User_sciencePersonData GetUserSciencePerson(int id, User_sciencePerson usp = null)
    {
        User_sciencePerson u = usp;
        User_sciencePersonData uspd = null;
        if (usp == null)
        {
            u = DataPort.sciencePerson.UserSciencePerson;
        }
        uspd = u.ListUserPerson.Find(d => d.BaseData.id == id);
        return uspd;
    }

    /// <summary>
    /// Empties both tables and the single-Property caches; the next table access reloads from the
    /// database.
    /// </summary>
    public void Destroy()
    {
        if (_baseSciencePersonLv != null)
        {
            _baseSciencePersonLv.Clear();
        }
        _baseSciencePersonLv = null;

        if (_baseSciencePerson != null)
        {
            _baseSciencePerson.Clear();
        }
        _baseSciencePerson = null;
        caheOwnProperty = null;
        caheOwnMulProperty = null;
        DestroyCareer();
    }

    private void DestroyCareer()
    {
    }
    #endregion
    /// <summary>
    /// Seeds keys -1 to 3 with empty Property objects so GetPropertyByCareer always finds them, and
    /// a null data returns those seeds without caching. Only entries with pType 0 are added, under
    /// their career key; other entries still create an empty slot for their career.
    /// </summary>
    public Dictionary<int, Property> GetPropertyCareer(List<User_sciencePersonData> data, int addOrMul = 0, bool isPlayer = false)
    {
        Dictionary<int, Property> dicProp = null;
        if (isPlayer && dicCaheOwnProperty != null && addOrMul == 0)
        {
            return dicCaheOwnProperty;
        }

        if (isPlayer && dicCaheOwnMulProperty != null && addOrMul == 1)
        {
            return dicCaheOwnMulProperty;
        }
        dicProp = new Dictionary<int, Property>();
        dicProp.Add(-1, new Property());
        dicProp.Add(0, new Property());
        dicProp.Add(1, new Property());
        dicProp.Add(2, new Property());
        dicProp.Add(3, new Property());
        if (data == null)
        {
            return dicProp;
        }
        for (int i = 0; i < data.Count; i++)
        {
            User_sciencePersonData uspd = data[i];
            if (!dicProp.ContainsKey(uspd.BaseData.career))
            {
                dicProp.Add(uspd.BaseData.career, new Property());
            }
            if (uspd.BaseData.pType == 0)
            {
                dicProp[uspd.BaseData.career] += GetPropertySingle(uspd, addOrMul);
            }
        }
        if (isPlayer && addOrMul == 0)
        {
            dicCaheOwnProperty = dicProp;
        }

        if (isPlayer && addOrMul == 1)
        {
            dicCaheOwnMulProperty = dicProp;
        }
        return dicProp;
    }

    public Property GetPropertySingle(User_sciencePersonData uspd, int addorMul = 0)
    {
        Property prop = new Property();
        Base_science_person bsp = uspd.BaseData;
        // Matches the level row by both lv and type and reads column sortp. The JSON is parsed
        // without a % suffix whatever addorMul is, and a missing row gives an empty Property.
        Base_science_person_lv bspl = BaseSciencePersonLv.Find(d => d.lv == uspd.lv && bsp.type == d.type);
        if (bspl != null)
        {
            Property p = new Property();
            string item = bspl.propertyData(bsp.sortp, addorMul);
            p.InitValueFromJson(item, string.Empty);
            prop += p;
            prop._isUpRate = true;
        }
        return prop;
    }

    void InitData()
    {
        dicCaheOwnProperty = null;
        dicCaheOwnMulProperty = null;
    }

    /// <summary>
    /// A role reads key 0, any other caller reads its career key, and key -1 is added on top in
    /// both cases: for career 2 the result is propData[2] plus propData[-1]. A missing key leaves a
    /// new empty Property as the base.
    /// </summary>
    public Property GetPropertyByCareer(Dictionary<int, Property> propData, bool isRole, int career)
    {
        Property p = new Property();
        if (isRole && propData.ContainsKey(0))
        {
            p = propData[0];
        }
        else if (!isRole && propData.ContainsKey(career))
        {
            p = propData[career];
        }
        if (propData.ContainsKey(-1))
        {
            p += propData[-1];
        }
        p._isUpRate = true;
        return p;
    }

    /// <summary>
    /// Neither cached nor seeded: keys exist only for careers found in data, and only entries with
    /// pType 1 whose fightType equals the requested one add to them.
    /// </summary>
    public Dictionary<int, Property> GetFightPropertyCareer(List<User_sciencePersonData> data, FightStartTypeEnum fightType, int addOrMul = 0)
    {
        Dictionary<int, Property> fightProperty = new Dictionary<int, Property>();
        if (data == null)
        {
            return fightProperty;
        }
        for (int i = 0; i < data.Count; i++)
        {
            User_sciencePersonData uspd = data[i];
            if (!fightProperty.ContainsKey(uspd.BaseData.career))
            {
                fightProperty.Add(uspd.BaseData.career, new Property());
            }
            if (uspd.BaseData.pType == 1 && (int)fightType == uspd.BaseData.fightType)
            {
                fightProperty[uspd.BaseData.career] += GetPropertySingle(uspd, addOrMul);
            }
        }
        return fightProperty;
    }
}
