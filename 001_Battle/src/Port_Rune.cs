/*
 * Keeps the player's rune inventory in step with server JSON and works out rune costs and stat
 * bonuses from two tables, base_rune and base_rune_grade, each loaded from the database on first
 * use. Load passes each record to AddUserEquip, which adds, updates or drops it in both the
 * id-keyed dictionary and the plain list. It fires onValueChanged for each record and
 * onValueChangedN once per batch. GetNeedRuneNum and RuneProperty branch on the configured rune
 * type: BAHAMUT derives counts from per-pet ratios, while BLUEBIRD reads counts straight from the
 * grade rows and sums rune stats through ChangeProperty.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;

public class Port_Rune
{

    /// <summary>
    /// Filled from base_rune on the first ListBase access and reused afterwards; setting it back to
    /// null makes the next access query the database again.
    /// </summary>
    private List<Base_rune> listBase;

    private List<Base_runeUpgrade> listBaseRuneUpgrade;


    /// <summary>
    /// Scratch result of RuneProperty: each call replaces it with a new Property and returns that
    /// same object, so it is shared until the next call.
    /// </summary>
    private Property _runeProperty;
    //数量集合
    public List<User_rune> queueNotSort = new List<User_rune>();

    /// <summary>
    /// Keyed by the server record id; AddUserEquip adds and removes the same User_rune objects here
    /// and in queueNotSort together, and queueNotSort keeps arrival order.
    /// </summary>
    public Dictionary<int, User_rune> queue = new Dictionary<int, User_rune>();

    public List<Base_rune> ListBase
    {
        get
        {
            if (listBase == null)
            {
                listBase = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_rune>("base_rune", "1", string.Empty);
            }
            return listBase;
        }
    }
    public List<Base_runeUpgrade> ListBaseRuneUpgrade
    {
        get
        {
            if (listBaseRuneUpgrade == null)
            {
                listBaseRuneUpgrade = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_runeUpgrade>("base_rune_grade", "1", string.Empty);
            }
            return listBaseRuneUpgrade;
        }
    }
    public Port_Rune()
    {

    }

    public Base_rune SelectFirstBase(int id)
    {
        return ListBase.Find(p => p.id == id);
    }

    /// <summary>
    /// Returns the first grade row matching both grow and type, or null; callers in this class pass
    /// the pet's next upgrade level as grow.
    /// </summary>
    public Base_runeUpgrade SelectFirstBaseRuneUpgrade(int grow, int type)
    {
        return ListBaseRuneUpgrade.Find(p => p.grow == grow && p.type == type);
    }

    private void OnDestroy()
    {
        listBase = null;
        listBaseRuneUpgrade = null;
    }

    /// <summary>
    /// Accepts either one record or an array of them; onValueChangedN fires once after the whole
    /// batch, after the per-record onValueChanged calls.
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
            onValueChangedN();
    }

    private void AddUserEquip(JsonData jsonData)
    {
        int id = (int)jsonData["id"];
        int baseId = (int)jsonData["runeId"];
        int num = (int)jsonData["num"];
        // Records whose runeId has no row in base_rune are dropped before either collection is
        // touched.
        if (DataPort.rune.SelectFirstBase(baseId) == null) return;
        if (queue.ContainsKey(id))
        {
            User_rune userEquip = queue[id];
            userEquip.SetData(jsonData);
            // An existing record whose new num is zero or below is removed from both collections,
            // and listeners receive null instead of the record.
            if (num > 0)
            {
                if (onValueChanged != null)
                    onValueChanged(userEquip);
            }
            else
            {
                queue.Remove(id);
                queueNotSort.Remove(userEquip);
                if (onValueChanged != null)
                    onValueChanged(null);
            }
        }
        else
        {
            // New records are added whatever their num, so a zero count can sit in the
            // collections; GetAll filters those out.
            User_rune userEquip = new User_rune(jsonData);
            queue.Add(id, userEquip);
            queueNotSort.Add(userEquip);
            if (onValueChanged != null)
                onValueChanged(userEquip);
        }
    }

    public event Action<User_rune> onValueChanged;

    public event Action onValueChangedN;

    ~Port_Rune()
    {
        onValueChanged = null;
        onValueChangedN = null;
    }


    /// <summary>
    /// Linear scan by base rune id, not record id; returns the first match met while enumerating
    /// the dictionary, or null.
    /// </summary>
    public User_rune getUserRune(int runeId)
    {
        foreach (User_rune item in queue.Values)
        {
            if (item.runeId == runeId)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a new list on each call, keeping only records with a positive num.
    /// </summary>
    public List<User_rune> GetAll()
    {
        List<User_rune> listRune = new List<User_rune>();
        foreach (User_rune item in queue.Values)
        {
            if (item.num > 0)
            {
                listRune.Add(item);
            }
        }
        return listRune;
    }

    /// <summary>
    /// True only when every slot string in userPet.rune parses to a non-zero number; an empty slot
    /// array gives true, and a non-numeric slot makes int.Parse throw.
    /// </summary>
    public bool isCheckWearRuneEnough(User_pet userPet)
    {
        for (int i = 0; i < userPet.rune.Length; i++)
        {
            if (int.Parse(userPet.rune[i]) == 0)
            {
                return false;
            }
        }
        return true;
    }



    /// <summary>
    /// Reads the grade row for the pet's next upgrade (upgrade + 1); float products are cast to
    /// int, which truncates toward zero.
    /// </summary>
    public int GetNeedRuneNum(int index, User_pet userPet)
    {
        int num = 0;
        Base_runeUpgrade baseRuneUpgrade;
        if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.BAHAMUT)
        {
            baseRuneUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(userPet.upgrade + 1, userPet.BasePet.type);
            // Slots 4 and 5 split runeNumList[1] using runeChaneList[5]. With 10 and 0.5,
            // runeMatch is 5, so slot 4 needs 10 - 5 = 5 and slot 5 needs 5.
            if (index > 3)
            {
                float runeMatch = baseRuneUpgrade.runeNumList[1] * userPet.BasePet.runeChaneList[5];
                if (index == 4)
                {
                    num = (baseRuneUpgrade.runeNumList[1] - (int)runeMatch);
                }
                else
                {
                    num = (int)runeMatch;
                }
            }
            else if (index == 0)
            {
                // Slot 0 gets what is left of runeNumList[0] after slots 1 to 3 take their shares,
                // each share raised to at least 1. With 20 and ratios 0.2, 0.2 and 0.02 the shares
                // are 4, 4 and 1, leaving 11.
                float float0 = baseRuneUpgrade.runeNumList[0] * userPet.BasePet.runeChaneList[1];
                float float1 = baseRuneUpgrade.runeNumList[0] * userPet.BasePet.runeChaneList[2];
                float float2 = baseRuneUpgrade.runeNumList[0] * userPet.BasePet.runeChaneList[3];

                num = baseRuneUpgrade.runeNumList[0] -
                            (((int)float0) < 1 ? 1 : (int)float0) -
                            (((int)float1) < 1 ? 1 : (int)float1) -
                            (((int)float2) < 1 ? 1 : (int)float2); //开三个Wear
            }
            else
            {
                // Slots 1 to 3 each take runeNumList[0] times their own ratio, truncated.
                float float4 = baseRuneUpgrade.runeNumList[0] * userPet.BasePet.runeChaneList[index];
                num = (int)float4;
            }
            // Any BAHAMUT result of zero or below, including a negative slot-0 remainder, is
            // raised to 1.
            if (num <= 0)
            {
                num = 1;
            }
        }
        else if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.BLUEBIRD)
        {
            // BLUEBIRD looks up the grade row by the pet's pid instead of its base type and reads
            // the slot count directly; any other rune type leaves num at 0.
            baseRuneUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(userPet.upgrade + 1, userPet.pid);
            num = baseRuneUpgrade.runeNumList[index];
        }
        return num;

    }
    /// <summary>
    /// BAHAMUT only parses the given property JSON and ignores userPet; BLUEBIRD ignores _property
    /// and needs a non-null userPet.
    /// </summary>
    public Property RuneProperty(string _property, User_pet userPet = null)
    {
        _runeProperty = new Property();

        if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.BAHAMUT)
        {
            _runeProperty.InitValueFromJson(_property);
        }
        else if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.BLUEBIRD)
        {
            //升级属性
            Base_runeUpgrade baseRuneUpgrade1;
            // Each finished grade from 1 up to upgrade counts all of its runes, with the up bonus
            // included.
            for (int i = 1; i < userPet.upgrade + 1; i++)
            {
                baseRuneUpgrade1 = DataPort.rune.SelectFirstBaseRuneUpgrade(i, userPet.pid);
                for (int j = 0; j < baseRuneUpgrade1.runeIdList.Count; j++)
                {
                    _runeProperty = ChangeProperty(_runeProperty, baseRuneUpgrade1, j, true);
                }
            }
            // 镶嵌属性
            for (int i = 0; i < userPet.rune.Length; i++)
            {
                // Slots still holding "0" are skipped. A filled slot i adds the i-th rune of the
                // next grade without the up bonus, so slot order must line up with runeIdList.
                if (userPet.rune[i].Equals("0"))
                    continue;
                baseRuneUpgrade1 = DataPort.rune.SelectFirstBaseRuneUpgrade(userPet.upgrade + 1, userPet.pid);
                _runeProperty = ChangeProperty(_runeProperty, baseRuneUpgrade1, i);
            }
        }
        return _runeProperty;
    }

    /// <summary>
    /// Parses the rune's property JSON and, for each of hp, attack, pDef and mDef that it contains,
    /// adds value times the grade's count. When _isAdd is set, up times the count is also added to
    /// each stat present; for example hp 10, up 2 and count 3 add 10*3 + 6 = 36 hp.
    /// </summary>
    private Property ChangeProperty(Property _runeProperty, Base_runeUpgrade baseRuneUpgrade, int _index, bool _isAdd = false)
    {
        Base_rune baseRune = SelectFirstBase(baseRuneUpgrade.runeIdList[_index]);
        JsonData data = LitJson.JsonMapper.ToObject(baseRune.property);
        IDictionary dic = data;
        float upNum = 0;
        if (_isAdd)
        {
            upNum = float.Parse(dic["up"].ToString()) * baseRuneUpgrade.runeNumList[_index];
        }
        if (dic.Contains("hp"))
        {
            _runeProperty.hp = (XorFloat)((float)_runeProperty.hp + (float.Parse(dic["hp"].ToString()) * baseRuneUpgrade.runeNumList[_index] + upNum));
        }
        if (dic.Contains("attack"))
        {
            _runeProperty.attack = (XorFloat)((float)_runeProperty.attack + (float.Parse(dic["attack"].ToString()) * baseRuneUpgrade.runeNumList[_index] + upNum));
        }
        if (dic.Contains("pDef"))
        {
            _runeProperty.pDef = (XorFloat)((float)_runeProperty.pDef + (float.Parse(dic["pDef"].ToString()) * baseRuneUpgrade.runeNumList[_index] + upNum));
        }
        if (dic.Contains("mDef"))
        {
            _runeProperty.mDef = (XorFloat)((float)_runeProperty.mDef + (float.Parse(dic["mDef"].ToString()) * baseRuneUpgrade.runeNumList[_index] + upNum));
        }
        return _runeProperty;
    }


}
