/*
 * Holds the player's artifacts and wish logs, which arrive as JSON, and caches lookup tables that
 * are read from the local database on first use. From these it derives stat totals and red-dot
 * checks. Server data comes in through Load, LoadAddup, LoadUserArtifactWish and
 * LoadUserArtifactWishLog. Load and AddUserPet clear the cached player totals, so the next player
 * call to GetArtifactPropertyAll, GetUserDiskProperty or GetUserDiskUpgradeProperty recomputes
 * them. Stat methods branch on the configured SuperEquipType: Origin gives a two-entry array
 * (role, then pet or hero), and Fish gives a four-entry array indexed by each table row's career
 * value.
 */
using GM;
using SimpleSQL;
using System.Collections.Generic;
using UnityEngine;

public class Port_Artifact
{  
    /// <summary>
    /// Mission counters filled by LoadAddup. GetArtifactSpecNum reads it directly, so LoadAddup
    /// must run before that call or it dereferences null.
    /// </summary>
    public User_mission_addup userMissionAddup;

    /// <summary>
    /// artifact hindu property
    /// </summary>
    private List<Base_artifact_spec> listBaseSpec;
    /// <summary>
    /// Holds the same User_artifact objects as queue, kept in arrival order. The red-dot scans
    /// iterate this list rather than the dictionary.
    /// </summary>
    public List<User_artifact> queueNotSort = new List<User_artifact>();
    /// <summary>
    /// Artifacts keyed by the JSON "aid" field. AddUserPet updates an existing entry in place, so
    /// an object reference taken earlier stays current.
    /// </summary>
    public Dictionary<int, User_artifact> queue = new Dictionary<int, User_artifact>();

    /// <summary>
    /// artifact hinudu soul property
    /// </summary>
    private List<Base_artifact_soul> listBaseSoul;

    /// <summary>
    /// Reads the whole spec table on the first access and reuses that list for the life of this
    /// object. Later database changes are not picked up.
    /// </summary>
    public List<Base_artifact_spec> ListBaseSpec
    {
        get
        {
            if (listBaseSpec == null)
            {
                listBaseSpec = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_artifact_spec>("base_artifact_spec", "1", string.Empty);
            }
            return listBaseSpec;
        }
    }

    /// <summary>
    /// select base tip
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Base_artifact_spec SelectFirstBase(int id)
    {
        // Returns the first row whose id matches, or null when none does. GetArtifactProperty
        // dereferences the result without checking, so every id listed in an artifact's spec
        // string must exist in the table.
        return ListBaseSpec.Find(p => p.id == id);
    }

    /// <summary>
    /// Loaded lazily and kept, like ListBaseSpec. GetArtifactPropertySoul relies on the order of
    /// this list, because it sums rows by position.
    /// </summary>
    public List<Base_artifact_soul> ListBaseSoul
    {
        get
        {
            if (listBaseSoul == null)
            {
                listBaseSoul = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_artifact_soul>("base_artifact_soul", "1", string.Empty);
            }
            return listBaseSoul;
        }
    }

    public Base_artifact_soul SelectFirstBaseSoul(int aid,int lv)
    {
        // Returns the row for this artifact at this exact soul level, or null.
        return ListBaseSoul.Find(p => p.aid == aid && p.lv == lv);
    }

    public Base_artifact_soul SelectFirstBaseSoulSp(int aid,float sp)
    {
        // Returns the first row in table order whose sp is strictly greater than the given value.
        // With rows sp 1.0, 1.2, 1.5 and sp = 1.2, the result is the 1.5 row.
        return ListBaseSoul.Find(p => p.aid == aid && p.sp > sp);
    }

    public List<Base_artifact_soul> SelectBaseSouls(int aid)
    {
        return ListBaseSoul.FindAll(p => p.aid == aid);
    }

    /// <summary>
    /// load userPet'ss message
    /// </summary>
    /// <param name="jsonData"></param>
    public void Load(LitJson.JsonData jsonData)
    {
        // Accepts either an array of artifacts or a single artifact object.
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserPet(jsonData[i]);
            }
        }
        else
        {
            AddUserPet(jsonData);
        }
        // Resets the disk and upgrade caches so the next player query rebuilds them from the new
        // data. The upgrade and disk helpers add into the array they are given, so reusing a
        // filled array would count stats twice. An empty array adds nothing, so selfPro stays as
        // it was while these caches are still cleared.
        isPlayerCountPropDisk = false;
        isPlayerCountPropUpgrade = false;
        caheUserDiskProperty = null;
        caheUserUpgradeProperty = null;

        // Listeners are notified only after every entry is merged and the caches are reset.
        this.onValueChanged?.Invoke();
    }

    public event System.Action onValueChanged;

    ~Port_Artifact()
    {
        this.onValueChanged = null;
    }

    private void AddUserPet(LitJson.JsonData jsonData)
    {
        // The aid key comes from the JSON. An entry whose aid is already known refreshes the
        // stored object instead of adding a second one.
        int aid = (int)jsonData["aid"];
        if (queue.ContainsKey(aid))
        {
            User_artifact ua = queue[aid];
            ua.SetData(jsonData);
            // Drops the cached player total because this artifact's data changed.
            selfPro =  null;
        }
        else
        {
            // A new artifact is added to both collections so that lookups by aid and ordered scans
            // stay in step.
            User_artifact ua = new User_artifact(jsonData);
            queue.Add(aid,ua);
            queueNotSort.Add(ua);
            selfPro = null;
        }
    }

    public void LoadAddup(LitJson.JsonData jsonData) 
    {
        // Created on the first call, then refreshed in place on later calls.
        if (userMissionAddup == null)
        {
            userMissionAddup = new User_mission_addup(jsonData);
        }
        else
        {
            userMissionAddup.SetData(jsonData);
        }
    }

    /// <summary>
    /// Counts active slots. A slot's state is the integer parsed from the spec string, and 2 means
    /// active. From level 2 on, every slot counts. Example: spec ["2","1","2"] at lv 1 gives 2; the
    /// same spec at lv 2 gives 3. An unknown aid gives 0.
    /// </summary>
    public int GetActivityNum(int aid)
    {
        if(queue.ContainsKey(aid) == false)
        {
            return 0;
        }
        int i = 0;
        int number = queue[aid].spec.Length;
        if (queue[aid].lv >= 2)
        {
            return number;
        }
        for (int j = 0; j < number; j++)
        {
            if (int.Parse(queue[aid].spec[j]) == 2)
            {
                i++;
            }
        }
        return i;
    }

    /// <summary>
    /// Same count as the aid overload, but for an artifact already in hand. There is no dictionary
    /// lookup, so a null argument throws.
    /// </summary>
    public int GetActivityNum(User_artifact _userArtifact)
    {
        int i = 0;
        int number = _userArtifact.spec.Length;
        if (_userArtifact.lv >= 2)
        {
            return number;
        }
        for (int j = 0; j < number; j++)
        {
            if (int.Parse(_userArtifact.spec[j]) == 2)
            {
                i++;
            }
        }
        return i;
    }

    /// <summary>
    /// return a pet base of id
    /// </summary>
    /// <param name="aid"> aid </param>
    /// <returns></returns>
    public User_artifact GetUserAritfact(int aid)
    {
        // Uses the dictionary indexer, so an aid that was never loaded throws KeyNotFoundException
        // instead of returning null.
        return queue[aid];
    }

    /// <summary>
    /// Get Tip Property
    /// </summary>
    public Property[] GetArtifactProperty(User_artifact _userArtifact)
    {
        Property[] property = null;
        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            //artifact
            case VersionEnum.SuperEquipType.Origin:
                {
                    Property proRole = new Property();
                    Property proPet = new Property();

                    // The base spec string lists one table id per slot, separated by commas. Slot
                    // i of the user artifact is read with the same index, so the user spec needs
                    // at least as many entries as this list.
                    string[] idArray = _userArtifact.BaseArtifact.spec.ToArray(',');
                    int i;
                    for (i = 0; i < idArray.Length; i++)
                    {
                        // A slot adds its stats when it is active below level 2, or at any state
                        // from level 2 on. The slot state is still parsed first, so it must be a
                        // valid integer even at higher levels.
                        if ((int.Parse(_userArtifact.spec[i]) == 2 && _userArtifact.lv < 2) ||
                           _userArtifact.lv >= 2)
                        {
                            Base_artifact_spec baseSpec = SelectFirstBase(int.Parse(idArray[i]));
                            // Empty role or pet text is skipped, so a row can add to only one
                            // side.
                            if (baseSpec.spec_role != null && !baseSpec.spec_role.Equals(string.Empty))
                            {
                                Property pro = new Property();
                                pro.InitValueFromJson(baseSpec.spec_role);
                                proRole += pro;
                            }
                            if (baseSpec.spec_pet != null && !baseSpec.spec_pet.Equals(string.Empty))
                            {
                                Property pro = new Property();
                                pro.InitValueFromJson(baseSpec.spec_pet);
                                proPet += pro;
                            }
                        }
                    }
                    // The ListAward values act as two tiers: [0] and [2] are activity thresholds,
                    // and [1] and [3] are percentage bonuses. The higher tier is tested first.
                    // Example: with {4,10,8,20}, 8 active slots give 1.2, 5 give 1.1, and 3 give
                    // 1.0.
                    int activityNum = GetActivityNum(_userArtifact);
                    float multiple = 1.0f;
                    if (activityNum >= _userArtifact.BaseArtifact.ListAward[2])
                    {
                        multiple += _userArtifact.BaseArtifact.ListAward[3] / 100f;
                    }
                    else if (activityNum >= _userArtifact.BaseArtifact.ListAward[0])
                    {
                        multiple += _userArtifact.BaseArtifact.ListAward[1] / 100f;
                    }

                    proRole *= multiple;
                    proPet *= multiple;
                    property = new[] { proRole, proPet };
                    break;
                }
            case VersionEnum.SuperEquipType.Fish:
                {
                    // One Property per career. A row's career value picks the slot it adds into,
                    // so it must be 0 to 3.
                    property = new[] { new Property(), new Property(), new Property(), new Property() };
                    string[] idArray = _userArtifact.BaseArtifact.spec.ToArray(',');
                    int i;
                    for (i = 0; i < idArray.Length; i++)
                    {
                        if ((int.Parse(_userArtifact.spec[i]) == 2 && _userArtifact.lv < 2) ||
                           _userArtifact.lv >= 2)
                        {
                            Base_artifact_spec baseSpec = SelectFirstBase(int.Parse(idArray[i]));
                            if (!string.IsNullOrEmpty(baseSpec.property))
                            {
                                Property pro = new Property();
                                pro.InitValueFromJson(baseSpec.property);
                                property[baseSpec.career] += pro;
                            }
                        }
                    }
                    // Uses the same tier rule as the Origin branch, applied to all four career
                    // slots.
                    int activityNum = GetActivityNum(_userArtifact);
                    float multiple = 1.0f;
                    if (activityNum >= _userArtifact.BaseArtifact.ListAward[2])
                    {
                        multiple += _userArtifact.BaseArtifact.ListAward[3] / 100f;
                    }
                    else if (activityNum >= _userArtifact.BaseArtifact.ListAward[0])
                    {
                        multiple += _userArtifact.BaseArtifact.ListAward[1] / 100f;
                    }
                    
                    for (i = 0; i < property.Length; i++)
                    {
                        property[i] *=   multiple;
                    }
                    break;
                }
        }
        return property;
    }

    public int[] IsWishCurrenyEnough(string currency)
    {
        // Expects "name:amount". For example, "gold:500" gives cost 500, which is checked against
        // the user's gold. The name is matched with Contains, not equality.
        string[] coinResultArray = currency.ToArray(':');
        int cost = Func.str2NumberInt(coinResultArray[1]);

        if (coinResultArray[0].Contains("gold"))
        {
            bool isEnough = DataPort.user.GetUser().gold >= cost;
            // A first element of -1 means affordable, and any other value means not. Callers test
            // only element [0].
            return isEnough ? new int[] { -1 } : new int[1];
        }
        else if (coinResultArray[0].Contains("spar"))
        {
            bool isEnough = DataPort.user.GetUser().spar >= cost;
            return isEnough ? new int[] { -1 } : new int[] { 1 };
        }
        else
        {
            // An unrecognised currency name is reported as affordable.
            return new int[] { -1 };
        }
    }

    

    /// <summary>
    /// Get Tip Property
    /// </summary>
    public Property[] GetArtifactPropertySoul(int aid, int slv)
    {
        Property[] property = null;
        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            //artifact
            case VersionEnum.SuperEquipType.Origin:
                {
                    Property proRole = new Property();
                    Property proPet = new Property();

                    // Every soul row of the artifact is collected. Rows are then summed by their
                    // position in the list up to and including slv, not by their lv field.
                    List<Base_artifact_soul> souls = SelectBaseSouls(aid);
                    // The row whose lv equals slv supplies the final multiplier. If no such row
                    // exists, selectSoul is null and the multiply below throws.
                    Base_artifact_soul selectSoul = SelectFirstBaseSoul(aid, slv);
                    int max = souls.Count;
                    int i;
                    for (i = 0; i < max; i++)
                    {
                        // Example: slv 2 sums list entries 0, 1 and 2, then scales the total by
                        // the sp of the lv-2 row.
                        if (slv >= i)
                        {
                            if (souls[i].property_role != null && !souls[i].property_role.Equals(string.Empty))
                            {
                                Property pro = new Property();
                                pro.InitValueFromJson(souls[i].property_role);
                                proRole += pro;
                            }
                            if (souls[i].property_pet != null && !souls[i].property_pet.Equals(string.Empty))
                            {
                                Property pro = new Property();
                                pro.InitValueFromJson(souls[i].property_pet);
                                proPet += pro;
                            }
                        }
                    }

                    proRole *= selectSoul.sp;
                    proPet *= selectSoul.sp;
                    property = new[] { proRole, proPet };
                    break;
                }

            case VersionEnum.SuperEquipType.Fish:
                {
                    // Souls add into the career slot named by each row, and then all four slots
                    // are scaled by the selected level's sp.
                    property = new[] { new Property(), new Property(), new Property(), new Property() };
                    List<Base_artifact_soul> souls = SelectBaseSouls(aid);
                    Base_artifact_soul selectSoul = SelectFirstBaseSoul(aid, slv);
                    int max = souls.Count;
                    int i;
                    for (i = 0; i < max; i++)
                    {
                        if (slv >= i)
                        {
                            if (!string.IsNullOrEmpty(souls[i].property))
                            {
                                Property pro = new Property();
                                pro.InitValueFromJson(souls[i].property);
                                property[souls[i].career] += pro;
                            }
                        }
                    }
                    for (i = 0; i < property.Length; i++)
                    {
                        property[i] *= selectSoul.sp;
                    }
                    break;
                }
        }
        return property;
    }

    /// <summary>
    /// get artifact's all property
    /// </summary>
    /// <param name="IsPlayer">if true only player's disk can be cache</param>
    /// <returns></returns>
    public Property[] GetArtifactPropertyAll(List<User_artifact> listUserArtifact, bool IsPlayer)
    {
        // Only player totals are cached in selfPro. AddUserPet clears the cache both when an
        // existing artifact is updated and when a new one is added.
        if (selfPro != null && IsPlayer)
        {
            return selfPro;
        }

        Property[] p = null;
        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            //artifact
            case VersionEnum.SuperEquipType.Origin:
                {
                    Property proRole = new Property();
                    Property proPet = new Property();

                    int l = listUserArtifact.Count;
                    int i;
                    for (i = 0; i < l; i++)
                    {
                        // Each artifact's total is its slot stats from GetArtifactProperty plus
                        // its soul stats from GetArtifactPropertySoul. The calls go through
                        // DataPort.artifact, so they use that instance's tables.
                        Property[] pro = DataPort.artifact.GetArtifactProperty(listUserArtifact[i]);
                        Property[] proSoul = DataPort.artifact.GetArtifactPropertySoul(listUserArtifact[i].aid, listUserArtifact[i].slv);

                        proRole += (pro[0] + proSoul[0]);
                        proPet += (pro[1] + proSoul[1]);
                    }
                    p = new[] { proRole, proPet };
                    break;
                }

            case VersionEnum.SuperEquipType.Fish:
                {
                    int l = listUserArtifact.Count;
                    p = new[] { new Property(), new Property(), new Property(), new Property() };
                    int i;
                    for (i = 0; i < l; i++)
                    {
                        Property[] pro = DataPort.artifact.GetArtifactProperty(listUserArtifact[i]);
                        Property[] proSoul = DataPort.artifact.GetArtifactPropertySoul(listUserArtifact[i].aid, listUserArtifact[i].slv);

                        for (int j = 0; j < p.Length; j++)
                        {
                            // Sums career by career, so both helpers must return arrays of the
                            // same four-entry shape.
                            p[j] += pro[j] + proSoul[j];
                        }
                    }
                    break;
                }
        }

        // Only the player's total is stored. Totals for other lists are recomputed on every call.
        if (IsPlayer)
        {
            selfPro = p;
        }
        return p;
    }

    //check level red point
    public bool IsCheckArtifactActivity()
    {
        int i;
        int l = queueNotSort.Count;
        for (i = 0; i < l; i++)
        {
            // Stops at the first artifact that has an unlit slot.
            if (IsCheckCurArtifactActivity(queueNotSort[i].aid))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsCheckSoulMax(float _rate = 100.0f)
    {
        //souls
        Base_vip baseVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        // The soul amount as a percentage of the VIP level's cap. Example: soul 450 with soulMax
        // 500 gives 90, which fails the default 100 but passes a rate of 80. A cap of 0 makes
        // float division give infinity, or NaN when soul is also 0.
        float rate = ((float)DataPort.user.data.soul / baseVip.soulMax) * 100;
        if (rate >= _rate)
        {
            return true;
        }
        return false;
    }

    public bool IsCheckSoulSave()
    {
        if (DataPort.user.data.saveSoul > 0)
        {
            return true;
        }
        return false;
    }

    public bool IsSoulActived(int aid)
    {
        // Eight active slots are the threshold. From level 2 on, the slot array's length is
        // counted.
        return DataPort.artifact.GetActivityNum(aid) >= 8;
    }

    public bool IsChectSoulLvMax(int aid)
    {
        if (!queue.ContainsKey(aid))
        {
            return false;
        }

        User_artifact _ua = queue[aid];

        List<Base_artifact_soul> tmp = ListBaseSoul.FindAll(d => d.aid == _ua.aid);
        // The highest level is the row count minus one. Example: five soul rows give maxLv 4, so
        // slv 3 returns true and slv 4 returns false. An unknown aid returns false.
        int maxLv = tmp.Count - 1;

        return _ua.slv < maxLv;
    }

    public bool IsCheckCurArtifactActivity(int aid)
    {
        if (queue.ContainsKey(aid) == false)
        {
            return false;
        }
        int i;
        int num = queue[aid].spec.Length;
        // Slots no longer need lighting from level 2 on, so no red dot is reported.
        if (queue[aid].lv >= 2)
        {
            return false;
        }
        for (i = 0; i < num; i++)
        {
            // State 1 marks a slot that can be lit. The first one found is enough.
            if (int.Parse(queue[aid].spec[i]) == 1)
            {
                return true;
            }
        }
        return false;
    }

    //check level red point
    public bool IsCheckArtifactEvo()
    {
        int i;
        int l = queueNotSort.Count;
        for (i = 0; i < l; i++)
        {
            if (IsCheckCurArtifactEvo(queueNotSort[i].aid))
            {
                return true;
            }
        }
        return false;
    }

    //is check can be excute  level up
    public bool IsCheckCurArtifactEvo(int aid)
    {
        // Always reports false, so IsCheckArtifactEvo also always reports false.
        return false;
    }

    /// <summary>
    /// 魔物档案数量
    /// </summary>
    /// <param name="tipType"></param>
    /// <returns></returns>
    public int GetArtifactSpecNum( int tipType)
    {
        int num = 0;
        // Types 1 to 4 select a counter from userMissionAddup. Any other value returns 0.
        switch (tipType)
        {
            case 1:
                num = userMissionAddup.monster;
                break;
            case 2:
                num = userMissionAddup.maid;
                break;
            case 3:
                num = userMissionAddup.ride;

                break;
            case 4:
                num = userMissionAddup.copy;
                break;
        }
        return num;
    }

    public bool IsUserArtifactActivedAll(User_artifact ua)
    {
        if (ua.lv > 1)
        {
            return true;
        }
        for (int i = 0; i < ua.spec.Length; i++)
        {
            // Compares the raw text, so only the exact string "2" counts as active here. Other
            // methods parse the text as an integer instead.
            if (ua.spec[i] != "2")
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Set after the first player calculation. Load clears them, together with the cached arrays
    /// below.
    /// </summary>
    bool isPlayerCountPropDisk;
    bool isPlayerCountPropUpgrade;

    //用户基础的盘面属性可以进行缓存
    Property[] caheUserDiskProperty;

    Property[] caheUserUpgradeProperty;

    /// <summary>
    /// Cached result of GetArtifactPropertyAll for the player. AddUserPet sets it back to null.
    /// </summary>
    Property[] selfPro;

    /// <summary>
    /// get all user disk's upgrade property
    /// </summary>
    /// <param name="listArt"></param>
    /// <returns></returns>
    public Property[] GetUserDiskUpgradeProperty(List<User_artifact> listArt, bool isPlayer)
    {
        Property[] pro = null;
        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            //artifact
            case VersionEnum.SuperEquipType.Origin:
                {
                    if (listArt == null)
                    {
                        return new[] { new Property(), new Property() };
                    }
                    // For the player, the cached array is reused. Other callers get a fresh
                    // two-entry array, so their results never touch the cache.
                    if (isPlayer)
                    {
                        pro = caheUserUpgradeProperty;
                    }
                    else
                    {
                        pro = new[] { new Property(), new Property() };
                    }

                    if (pro == null)
                    {
                        // The first player call, or the first call after Load, creates the cache
                        // array and keeps it.
                        pro = caheUserUpgradeProperty = new[] { new Property(), new Property() };
                    }

                    if (isPlayer)
                    {
                        // The player's array is filled only once. Later calls return the same
                        // array until Load resets the flag and the cache.
                        if (!isPlayerCountPropUpgrade)
                        {
                            GetUpgradeProperty(listArt, ref pro);
                            isPlayerCountPropUpgrade = true;
                        }
                    }
                    else
                    {
                        GetUpgradeProperty(listArt, ref pro);
                    }
                    break;
                }

            case VersionEnum.SuperEquipType.Fish:
                {
                    if (listArt == null)
                    {
                        return new[] { new Property(), new Property(),new Property(),new Property() };
                    }
                    if (isPlayer)
                    {
                        pro = caheUserUpgradeProperty;
                    }
                    else
                    {
                        // This branch has the same flow as Origin, but with four career slots.
                        pro = new Property[] { new Property(), new Property(), new Property(), new Property() };
                    }
                    
                    if(pro == null)
                    {
                        pro = caheUserUpgradeProperty = new[] { new Property(), new Property(), new Property(), new Property() };
                    }
                    if (isPlayer)
                    {
                        if (!isPlayerCountPropUpgrade)
                        {
                            GetUpgradeProperty(listArt, ref pro);
                            isPlayerCountPropUpgrade = true;
                        }
                    }
                    else
                    {
                        GetUpgradeProperty(listArt, ref pro);
                    }
                    break;
                }
        }
        return pro;
    }

    /// <summary>
    /// Adds the stats of every upgrade row at or below each artifact's current level into p, and
    /// returns the same array. An index of -1 takes all artifacts; otherwise only the artifact
    /// whose base id is index + 1 is used. For example, index 0 selects base id 1.
    /// </summary>
    public Property[] GetUpgradeProperty(List<User_artifact> listArt, ref Property[] p, int index = -1)
    {
        List<User_artifact> _userAritfacts = null;
        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            //artifact
            case VersionEnum.SuperEquipType.Origin:
                {
                    if (listArt == null)
                    {
                        // A null list returns a new empty array and leaves p untouched.
                        return new[] { new Property(), new Property() };
                    }
                    //this is user init data
                    _userAritfacts = listArt.FindAll(d => d.BaseArtifact.id == index + 1 || index == -1);
                    for (int i = 0; i < _userAritfacts.Count; i++)
                    {
                        User_artifact ua = _userAritfacts[i];

                        // Artifacts below level 2 have no upgrade stats.
                        if (ua.lv >= 2)
                        {
                            //this is get artifact at one level
                            List<Base_artifact_upgrade> bsCfgs = ListBaseArtifactUpgrade.FindAll(d => d.aid == ua.aid && d.lv <= ua.lv);

                            for (int j = 0; j < bsCfgs.Count; j++)
                            {
                                // Rows with null text on one side add only to the other side.
                                if (bsCfgs[j].property_role != null)
                                {
                                    Property p1 = new Property();
                                    p1.InitValueFromJson(bsCfgs[j].property_role);
                                    p[0] += p1;
                                }
                                if (bsCfgs[j].property_hero != null)
                                {
                                    Property p2 = new Property();
                                    p2.InitValueFromJson(bsCfgs[j].property_hero);
                                    p[1] += p2;
                                }
                            }
                        }
                    }
                    break;
                }
            case VersionEnum.SuperEquipType.Fish:
                {
                    if (listArt == null)
                    {
                        return new[] { new Property(), new Property(), new Property(), new Property() };
                    }
                    //this is user init data
                    _userAritfacts = listArt.FindAll(d => d.BaseArtifact.id == index + 1 || index == -1);
                    for (int i = 0; i < _userAritfacts.Count; i++)
                    {
                        User_artifact ua = _userAritfacts[i];

                        if (ua.lv >= 2)
                        {
                            //this is get artifact at one level
                            List<Base_artifact_upgrade> bsCfgs = ListBaseArtifactUpgrade.FindAll(d => d.aid == ua.aid && d.lv <= ua.lv);

                            for (int j = 0; j < bsCfgs.Count; j++)
                            {

                                if (!string.IsNullOrEmpty(bsCfgs[j].property))
                                {
                                    Property p1 = new Property();
                                    p1.InitValueFromJson(bsCfgs[j].property);
                                    // Each row's career value chooses which of the four slots it
                                    // raises.
                                    p[bsCfgs[j].career] += p1;
                                }
                            }
                        }
                    }
                    break;
                }
        }
        return p;
    }


    /// <summary>
    /// get user disk 's all property
    /// </summary>
    /// <param name="listArt"></param>
    /// <returns></returns>
    public Property[] GetUserDiskProperty(List<User_artifact> listArt, bool isPlayer)
    {
        // Follows the same caching pattern as GetUserDiskUpgradeProperty, but uses the separate
        // disk cache and flag.
        Property[] diskPro = null;
        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            //artifact
            case VersionEnum.SuperEquipType.Origin:
                {
                    if (listArt == null)
                    {
                        return new[] { new Property(), new Property() };
                    }

                    if (isPlayer)
                    {
                        diskPro = caheUserDiskProperty;
                    }
                    else
                    {
                        diskPro = new[] { new Property(), new Property() };
                    }


                    if (diskPro == null)
                    {
                        // Stored as the player's disk cache until Load clears it.
                        diskPro = caheUserDiskProperty = new[] { new Property(), new Property() };
                    }
                    if (isPlayer)
                    {
                        // The calculation adds into diskPro, so it runs only once per Load for the
                        // player.
                        if (!isPlayerCountPropDisk)
                        {
                            GetDiskProperty(listArt, ref diskPro);
                            isPlayerCountPropDisk = true;
                        }
                    }
                    else
                    {
                        GetDiskProperty(listArt, ref diskPro);
                    }
                    break;
                }
            case VersionEnum.SuperEquipType.Fish:
                {
                    if (listArt == null)
                    {
                        return new[] { new Property(), new Property(),new Property(),new Property() };
                    }

                    if (isPlayer)
                    {
                        diskPro = caheUserDiskProperty;
                    }
                    else
                    {
                        diskPro = new[] { new Property(), new Property(), new Property(), new Property() };
                    }


                    if (diskPro == null)
                    {
                        diskPro = caheUserDiskProperty =  new[] { new Property(), new Property(), new Property(), new Property() };
                    }
                    if (isPlayer)
                    {
                        if (!isPlayerCountPropDisk)
                        {
                            GetDiskProperty(listArt, ref diskPro);
                            isPlayerCountPropDisk = true;
                        }
                    }
                    else
                    {
                        GetDiskProperty(listArt, ref diskPro);
                    }
                    break;
                }
        }

        return diskPro;
    }

    /// <summary>
    /// get user disk 's all property
    /// </summary>
    /// <param name="listArt"></param>
    /// <returns></returns>
    public Property[] GetUserDiskProperty(List<User_artifact> listArt, int index = -1)
    {
        // Never uses the cache. A call with only a list resolves to this overload, with index -1,
        // while a bool second argument selects the cached overload.
        Property[] diskPro = null;
        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            //artifact
            case VersionEnum.SuperEquipType.Origin:
                {
                    if (listArt == null)
                    {
                        return new[] { new Property(), new Property() };
                    }
                    diskPro = new[] { new Property(), new Property() };

                    // The index selects one base artifact id (index + 1). An index of -1 sums them
                    // all.
                    GetDiskProperty(listArt, ref diskPro, index);
                    break;
                }
            case VersionEnum.SuperEquipType.Fish:
                {
                    if (listArt == null)
                    {
                        return new[] { new Property(), new Property(),new Property(),new Property() };
                    }
                    diskPro = new[] { new Property(), new Property(), new Property(), new Property() };

                    GetDiskProperty(listArt, ref diskPro, index);
                    break;
                }
        }
        return diskPro;
    }

    /// <summary>
    /// calculate the disk
    /// </summary>
    /// <param name="listArt"></param>
    /// <param name="p"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    private Property[] GetDiskProperty(List<User_artifact> listArt, ref Property[] p, int index = -1)
    {
        // Adds star-upgrade stats into p in place and returns it.
        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            //artifact
            case VersionEnum.SuperEquipType.Origin:
                {
                    if (listArt == null)
                    {
                        return new[] { new Property(), new Property() };
                    }
                    //this is user init data
                    List<User_artifact> userArtifact = listArt.FindAll(d => index == -1 || index + 1 == d.BaseArtifact.id);
                    for (int i = 0; i < userArtifact.Count; i++)
                    {
                        User_artifact ua = userArtifact[i];
                        // Star stats start at level 2.
                        if (ua.lv < 2)
                        {
                            continue;
                        }

                        //this is get artifact at one level
                        List<Base_artifact_star_upgrade> bsCfgs = ListBaseArtifactStarUpgrade.FindAll(d => d.aid == ua.aid && (d.lv < ua.lv || (d.lv == ua.lv && d.sort <= ua.sort)));
                        for (int j = 0; j < bsCfgs.Count; j++)
                        {
                            // k 0 adds role stats into p[0], and k 1 adds hero stats into p[1].
                            for (int k = 0; k < 2; k++)
                            {
                                if (k == 0 && bsCfgs[j].property_role != null)
                                {
                                    Property p1 = new Property();
                                    p1.InitValueFromJson(bsCfgs[j].property_role);
                                    p[0] += p1;
                                }
                                if (k == 1 && bsCfgs[j].property_hero != null)
                                {
                                    Property p2 = new Property();
                                    p2.InitValueFromJson(bsCfgs[j].property_hero);
                                    p[1] += p2;
                                }
                            }
                        }
                    }
                    break;
                }
            case VersionEnum.SuperEquipType.Fish:
                {
                    if (listArt == null)
                    {
                        return new[] { new Property(),new Property(),new Property(),new Property() };
                    }
                    //this is user init data
                    List<User_artifact> userArtifact = listArt.FindAll(d => index == -1 || index + 1 == d.BaseArtifact.id);
                    for (int i = 0; i < userArtifact.Count; i++)
                    {
                        User_artifact ua = userArtifact[i];
                        if (ua.lv < 2)
                        {
                            continue;
                        }

                        //this is get artifact at one level
                        List<Base_artifact_star_upgrade> bsCfgs = ListBaseArtifactStarUpgrade.FindAll(d => d.aid == ua.aid && (d.lv < ua.lv || (d.lv == ua.lv && d.sort <= ua.sort)));

                        for (int j = 0; j < bsCfgs.Count; j++)
                        {
                            
                            if (!string.IsNullOrEmpty(bsCfgs[j].property))
                            {
                                Property p1 = new Property();
                                p1.InitValueFromJson(bsCfgs[j].property);
                                // The row's career value chooses which of the four slots it
                                // raises.
                                p[bsCfgs[j].career] += p1;
                            }
                        }
                    }

                    break;
                }
        }

        return p;
    }


    //#####################################
    //creter hero and disk data about 

    public User_artifact_wish userWish;

    /// <summary>
    /// Holds the same log objects as dicUserArtifactWishLog. The lookups below search this list.
    /// </summary>
    private List<User_artifact_wish_log> listUserArtifactWishLog = new List<User_artifact_wish_log>();
    /// <summary>
    /// Logs keyed by the JSON "aid" field, so each aid keeps at most one log.
    /// </summary>
    public Dictionary<int, User_artifact_wish_log> dicUserArtifactWishLog = new Dictionary<int, User_artifact_wish_log>();

    public void LoadUserArtifactWish(LitJson.JsonData jd)
    {
        if (userWish == null)
        {
            userWish = new User_artifact_wish();
        }
        userWish.SetData(jd);
    }

    public void LoadUserArtifactWishLog(LitJson.JsonData jd)
    {
        if (jd.IsArray)
        {
            for (int i = 0; i < jd.Count; i++)
            {
                AddUserArtifactWishLog(jd[i]);
            }
        }
        else
        {
            AddUserArtifactWishLog(jd);
        }
        // Collected entries are dropped after every load, so only logs with isGet 0 remain in
        // memory.
        HandlerIsGetLog();
    }

    private void HandlerIsGetLog()
    {
        // Keys are gathered first, because removing from a dictionary inside its own foreach
        // throws.
        List<int> _lstTmp = new List<int>();

        foreach (var item in dicUserArtifactWishLog)
        {
            if (item.Value.isGet == 1)
            {
                _lstTmp.Add(item.Key);
            }
        }

        for (int i = 0; i < _lstTmp.Count; i++)
        {
            dicUserArtifactWishLog.Remove(_lstTmp[i]);
        }
        // The list is rebuilt to match the dictionary, keeping only logs where isGet is 0.
        listUserArtifactWishLog = listUserArtifactWishLog.FindAll(d => d.isGet == 0);
    }

    private void AddUserArtifactWishLog(LitJson.JsonData jd)
    {
        // The aid is read by parsing its text, so both numeric and string JSON values are
        // accepted.
        int aid = int.Parse( jd["aid"].ToString());
        User_artifact_wish_log userLog = null;
        if (dicUserArtifactWishLog.ContainsKey(aid))
        {
            userLog = dicUserArtifactWishLog[aid];
        }
        else
        {
            userLog = new User_artifact_wish_log();
            dicUserArtifactWishLog.Add(aid, userLog);
            listUserArtifactWishLog.Add(userLog);
        }
        // A new log is stored before it is filled. An existing log is refreshed in place, so both
        // collections see the change.
        userLog.SetData(jd);
    }

    List<Base_artifact_upgrade> _listBaseArtifactUpgrade;
    public List<Base_artifact_upgrade> ListBaseArtifactUpgrade
    {
        get
        {
            if (_listBaseArtifactUpgrade == null)
            {
                // Each of these table lists is read once on first access and then reused for the
                // life of this object.
                _listBaseArtifactUpgrade = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_artifact_upgrade>("base_artifact_upgrade", string.Empty, string.Empty);
            }
            return _listBaseArtifactUpgrade;
        }
    }
    List<Base_artifact_wish> _listBaseArtifactWish;
    public List<Base_artifact_wish> ListBaseArtifactWish
    {
        get
        {
            if (_listBaseArtifactWish == null)
            {
                _listBaseArtifactWish = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_artifact_wish>("base_artifact_wish", string.Empty, string.Empty);
            }
            return _listBaseArtifactWish;
        }
    }
    List<Base_artifact_wish_upgrade> _listbaseArtifactWishUpgrade;
    public List<Base_artifact_wish_upgrade> ListbaseArtifactWishUpgrade
    {
        get
        {
            if (_listbaseArtifactWishUpgrade == null)
            {
                _listbaseArtifactWishUpgrade = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_artifact_wish_upgrade>("base_artifact_wish_upgrade", string.Empty, string.Empty);
            }
            return _listbaseArtifactWishUpgrade;
        }
    }

    List<Base_artifact_star_upgrade> _listBaseArtifactStarUpgrade;
    public List<Base_artifact_star_upgrade> ListBaseArtifactStarUpgrade
    {
        get
        {
            if (_listBaseArtifactStarUpgrade == null)
            {
                _listBaseArtifactStarUpgrade = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_artifact_star_upgrade>("base_artifact_star_upgrade", string.Empty, string.Empty);
            }
            return _listBaseArtifactStarUpgrade;
        }
    }


    /// <summary>
    /// fetcher user artifact wish's message
    /// </summary>
    /// <param name="aid"></param>
    /// <returns></returns>
    public List<User_artifact_wish_log> GetUserArtifactWishByAid(int aid)
    {
        // Matches on the log's base data aid. The result is empty when nothing matches.
        return listUserArtifactWishLog.FindAll(d => d.BaseData.aid == aid);
    }

    /// <summary>
    /// fetcher user artifact wish's message
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public User_artifact_wish_log GetUserArtifactWishByID(int id)
    {
        return listUserArtifactWishLog.Find(d => d.BaseData.id == id);
    }

    public User_artifact_wish_log GetUserArtifactWishOnWished(int aid = -1)
    {
        // Finds a wish that has finished: not yet collected, with an end time set and already
        // passed. An aid of -1 matches any artifact.
        return listUserArtifactWishLog.Find(d => d.isGet == 0 && d.endTime > 0
          && Singleton.Instance.curServerTime > d.endTime
          && (aid == -1 ? true : d.BaseData.aid == aid)
          );
    }
    public User_artifact_wish_log GetUserArtifactWishOnWishing(int aid = -1)
    {
        // Finds a wish still in progress, before its end time. At exactly the end time, neither
        // this method nor the one above matches.
        return listUserArtifactWishLog.Find(d => d.isGet == 0 && d.endTime > 0
          && Singleton.Instance.curServerTime < d.endTime
          && (aid == -1 ? true : d.BaseData.aid == aid)
          );
    }

    /// <summary>
    /// Checks a comma-separated cost list. In each entry, the text after '_' is split on ':' into
    /// an item type and a count. Example: the entry "a_12:3" needs 3 of item 12 in the bag. The
    /// first missing or short item returns false.
    /// </summary>
    public bool IsUpgradeItemEnough(string value)
    {
        string[] items = value.ToArray(',');
        for (int i = 0; i < items.Length; i++)
        {
            string[] temp = items[i].ToArray('_');
            temp = temp[1].ToArray(':');

            int type = int.Parse(temp[0]);
            int num = int.Parse(temp[1]);

            User_item _userItem = DataPort.item.GetUserBag(type);
            if (_userItem != null)
            {
                if (_userItem.num >= num)
                {
                    continue;
                }
            }
            return false;
        }
        return true;
    }

    public bool IsCanWish(User_artifact ua)
    {
        bool bol = false;
        VersionEnum.SuperEquipType v = VersionInit.Instance.versionVo.superEquipType;
        switch (v)
        {
            //artifact
            case VersionEnum.SuperEquipType.Origin:
                {
                    // Origin has no wish feature, so false is returned.
                    break;
                }
            case VersionEnum.SuperEquipType.Fish:
                {
                    if (userWish != null)
                    {
                        // This artifact's wish rows are checked in sort order. The first
                        // qualifying row returns true.
                        var lstTmpWish = DataPort.artifact.ListBaseArtifactWish.FindAll(d => d.aid == ua.aid);
                        lstTmpWish.Sort((x, y) =>
                        {
                            return x.sort.CompareTo(y.sort);
                        });
                        for (int j = 0; j < lstTmpWish.Count; j++)
                        {
                            Base_artifact_wish baw = lstTmpWish[j];
                            // A row qualifies only when the artifact has reached the row's open
                            // level and wishes remain. Example: wishMax 5 with wish 5 blocks every
                            // row.
                            if (ua.lv >= baw.open && DataPort.BaseInit.wishMax - userWish.wish > 0)
                            {
                                if (baw.free > 0)
                                {
                                    // A free row needs no cost while free uses remain. Otherwise
                                    // it falls back to the paid check.
                                    if (DataPort.BaseInit.wishFree - userWish.free2 > 0)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        if (IsUserWishCanWished(baw))
                                        {
                                            return true;
                                        }
                                    }
                                }
                                else
                                {
                                    if (IsUserWishCanWished(baw))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }

                    break;
                }
        }
        return bol;
    }

    private bool IsUserWishCanWished(Base_artifact_wish baw)
    {
        // The items are checked first. Fish also requires the currency, and Origin needs items
        // only.
        if (!DataPort.artifact.IsUpgradeItemEnough(baw.cost))
        {
            return false;
        }
        VersionEnum.SuperEquipType v = VersionInit.Instance.versionVo.superEquipType;
        switch (v)
        {
            case VersionEnum.SuperEquipType.Origin:
                {

                    break;
                }
            case VersionEnum.SuperEquipType.Fish:
                {
                    // Any first element other than -1 means the currency is short.
                    if (IsWishCurrenyEnough(baw.currency)[0] != -1)
                    {
                        return false;
                    }


                    break;
                }
        }
        return true;
    }

    /// <summary>
    /// red point of artifact disk
    /// </summary>
    /// <returns></returns>
    public bool IsArtifactDiskRed()
    {
        int i;
        int l = queueNotSort.Count;
        for (i = 0; i < l; i++)
        {
            // Stops at the first artifact that can advance.
            if (IsArtifactDiskRed(queueNotSort[i].aid))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// communal artifact upgrade red point
    /// </summary>
    /// <param name="aid"></param>
    /// <returns></returns>
    public bool IsArtifactDiskRed(int aid)
    {
        // Reads the queue through DataPort.artifact rather than this instance's own field.
        Dictionary<int, User_artifact> artifacts = DataPort.artifact.queue;
        if (artifacts != null)
        {
            if (!artifacts.ContainsKey(aid))
            {
                return false;
            }

            User_artifact ua = artifacts[aid];

            // Below level 2, every slot must already be active before any upgrade is offered. A
            // level-0 artifact falls through to false.
            if (ua.lv < 2)
            {
                string[] spec = ua.spec;
                foreach (string s in spec)
                {
                    if (s != "2")
                    {
                        return false;
                    }
                }
            }

            // The next level's upgrade row. It is null when the artifact is at the table's top
            // level.
            Base_artifact_upgrade _baseUpgrade = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == ua.aid && d.lv == ua.lv + 1);
            bool coolDownIsOver = IsArtifactUpgradeCoolDownOver(ua);
            // At level 1, the only step is the level upgrade: the row must exist, the items must
            // be in the bag, and the cooldown must be over.
            if (ua.lv == 1 && _baseUpgrade != null && DataPort.artifact.IsUpgradeItemEnough(_baseUpgrade.cost) && coolDownIsOver)
            {
                return true;
            }
            if (ua.lv >= 2)
            {
                // No next level and a sort that has reached the slot count means nothing is left
                // to advance.
                if (_baseUpgrade == null && ua.sort == ua.spec.Length)
                {
                    return false;
                }

                // The next star step at the current level comes first. Only when no such row
                // exists is the level upgrade considered. A star step that exists but is not
                // affordable returns false without checking the level upgrade.
                Base_artifact_star_upgrade tmp = DataPort.artifact.ListBaseArtifactStarUpgrade.Find(d => d.aid == ua.aid && d.lv == ua.lv && d.sort == ua.sort + 1);
                if (tmp != null)
                {
                    if (DataPort.artifact.IsUpgradeItemEnough(tmp.cost) && coolDownIsOver)
                    {
                        return true;
                    }
                }
                else if (_baseUpgrade != null && DataPort.artifact.IsUpgradeItemEnough(_baseUpgrade.cost) && coolDownIsOver)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool IsArtifactUpgradeCoolDownOver(User_artifact ua)
    {
        VersionEnum.SuperEquipType v = VersionInit.Instance.versionVo.superEquipType;
        switch (v)
        {
            //artifact
            case VersionEnum.SuperEquipType.Origin:
                {
                    return true;
                }
            case VersionEnum.SuperEquipType.Fish:
                {
                    // Fish blocks the upgrade while evo_cd is still ahead of server time. When the
                    // two are equal, the cooldown counts as over.
                    if (ua.evo_cd > Singleton.Instance.curServerTime)
                    {
                        return false;
                    }
                    return true;
                }
        }
        return true;
    }

    /// <summary>
    /// get IsArtifactEvo cd time
    /// </summary>
    /// <param name="ua"></param>
    /// <returns></returns>
    public int GetCoolDownAccCost(User_artifact ua)
    {
        int cost = 0;
        Base_vip bvip = DataPort.vip.SelectFirstBase(ua.evo_viplv);
        //get current limit time by user vip lv 
        Base_artifact_upgrade _baseUpgrade = ListBaseArtifactUpgrade.Find(d => d.lv == ua.lv + 1 && d.aid == ua.BaseArtifact.id);
        int curServerTime = Singleton.Instance.curServerTime;
        if (ua.evo_cd > 0)
        {
            // Remaining cooldown, reduced by the VIP discount, divided by 50 and rounded up.
            // Example: 1010 time units left with art_cooldown 0.2 gives 808 / 50 = 16.16, so the
            // cost is 17. An evo_cd of 0 costs 0.
            cost = Mathf.CeilToInt((ua.evo_cd - curServerTime) * (1.0f - bvip.art_cooldown) / 50);
        }
        return cost;
    }
}
