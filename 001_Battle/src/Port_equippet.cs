/*
 * Keeps the client-side copy of the player's pet equipment, built from server JSON, and answers
 * rule questions about it: gem slot state, whether materials are in the bag, which pet may wear a
 * piece, and whether a washed stat has hit its cap. Server records go through Load into
 * AddUserEquipPet, which ignores records whose eid is not in the base equipment table, then
 * updates, removes or creates the User_equippet. That object is held in both the id-keyed
 * dictionary and the ordered list, so the two must always change together. Configuration tables
 * are read lazily from the local database and cached. Per-piece lock flags are kept in
 * PlayerPrefs. ExchangeItemData and ShopDataVo hold shop entries and the refresh data of one shop.
 */
using System;
using System.Collections.Generic;
using DB;
using LitJson;
using M;

public class Port_equippet : IPort
{
    /// <summary>
    /// Keyed by the record's "id" field and holding the same User_equippet instances as
    /// queueNotSort.
    /// </summary>
    public Dictionary<int, User_equippet> queue = new Dictionary<int, User_equippet> ();
    /// <summary>
    /// Keeps arrival order. AddUserEquipPet removes entries by reference and DeleteEquipPet removes
    /// them by id.
    /// </summary>
    public List<User_equippet> queueNotSort = new List<User_equippet>();

    /// <summary>
    /// These stay null until their property is first read. Destroy resets only the base, upgrade
    /// and hole tables.
    /// </summary>
    private List<Base_equippet> listBaseEquipPet;
    private List<Base_equippet_upgrade> listBaseEquippetUpgrade;
    private List<Base_equippet_hole> listBaseEquippetHole;
    private List<Base_equippet_refresh> listBaseEquipPetRefresh;
    private List<Base_equippet_skill>   listBaseEquipPetSkill;
    
    /// <summary>
    /// Raised once per Load, after every record has been processed. It is also raised when every
    /// record was skipped.
    /// </summary>
    public Action OnValueChange;
    /// <summary>
    /// Raised only when a record's id was not yet in queue. Updates to existing pieces do not raise
    /// it.
    /// </summary>
    public Action<User_equippet> OnUserEquipPetNew;

    public Port_equippet()
    {
    }

    /// <summary>
    /// Accepts either a JSON array of records or a single record object.
    /// </summary>
    public void Load(JsonData jdata)
    {
        if (jdata.IsArray) {
            for (int i = 0; i < jdata.Count; i++) {
                AddUserEquipPet(jdata[i]);
            }
        } else {
            AddUserEquipPet(jdata);
        }

		if (OnValueChange != null) {
			OnValueChange ();
		}
    }

    /// <summary>
    /// Returns the live list whatever isCopy is, so a caller that changes it changes this port's
    /// state.
    /// </summary>
    public List<User_equippet> GetListUserEquipPet(bool isCopy = false)
    {
        return queueNotSort;
    }

    /// <summary>
    /// Returns the live dictionary itself, not a snapshot.
    /// </summary>
    public Dictionary<int,User_equippet> GetDicUserEquippets()
    {
        return queue;
    }

    /// <summary>
    /// Starts from a fresh Property and adds the piece's TotalProperty, so a null piece yields an
    /// empty Property.
    /// </summary>
    public Property GetProperty(User_equippet listEquipPet)
    {     
        Property property = new Property();

        if (listEquipPet != null) {
            property += listEquipPet.TotalProperty;
        }

        return property;
    }

    public List<Base_equippet_refresh> ListBaseEquipPetRefresh
    {
        get
        {
            // The query repeats only while the cached value is null, so an empty list returned
            // once stays cached.
            if (listBaseEquipPetRefresh == null)
                listBaseEquipPetRefresh = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_equippet_refresh>("base_equippet_refresh", "1", string.Empty);

            return listBaseEquipPetRefresh;
        }
    }

    public List<Base_equippet_skill> ListBaseEquipPetSkill
    {
        get
        {
            if (listBaseEquipPetSkill == null)
                listBaseEquipPetSkill = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_equippet_skill>("base_equippet_skill", "1", string.Empty);

            return listBaseEquipPetSkill;
        }
    }

    public List<Base_equippet> ListBaseEquipPet
    {
        get
        {
            // Every AddUserEquipPet reads this table through IsHaveEquipPetData, so the first Load
            // runs this query.
            if (listBaseEquipPet == null)
                listBaseEquipPet = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_equippet>("base_equippet", string.Empty, string.Empty);             

            return listBaseEquipPet;
        }
    }

    public List<Base_equippet_upgrade> ListBaseEquipPetUpgrade
    {
        get
        {
            if (listBaseEquippetUpgrade == null)
                listBaseEquippetUpgrade = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_equippet_upgrade>("base_equippet_upgrade", string.Empty, string.Empty);

            return listBaseEquippetUpgrade;
        }

    }

    public List<Base_equippet_hole> ListBaseEquipPetHole
    {
        get
        {
            if (listBaseEquippetHole == null)
                listBaseEquippetHole = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_equippet_hole>("base_equippet_hole", string.Empty, string.Empty);

            return listBaseEquippetHole;
        }
    }

    /// <summary>
    /// Checks run in order: a "0" in gem_hole wins over everything, then the base gem_num bound,
    /// then the gem string. Example: gem "5,0", gem_hole "3,3,0", gem_num 3. Index 2 gives
    /// HOLE_RANDOM, index 0 gives 5, index 1 gives 0 and index 3 gives LOCK.
    /// </summary>
    public int GetCurSlotStatus(User_equippet uep, int index)
    {
        //status: -1表示未开。0表示未镶嵌，可镶(紫色+)。>0表示已镶。
        string[] equipGems = uep.gem.ToArray(',');
        string[] equipHoles = uep.gem_hole.ToArray(',');
        //1.表示随机1种宝石的镶嵌位置，status为-2
        //2.表示已镶嵌宝石，但是显示宝物为 ？，此时宝石位置信息存储于gem_hole
        //此处为宝石的status设置
        if (index < equipHoles.Length) {
            if (equipHoles [index] == "0") {
                return EquippetGemStatus.HOLE_RANDOM;//随机，镶
            }
        }

        // A slot at or beyond the configured gem count is locked even if the gem string has more
        // entries.
        int num = uep.BaseEquipPet.gem_num;

        if (index < num) {
            string status = "-1";

            try {
                if (index < equipGems.Length) {
                    status = equipGems [index];
                }else {
                    return EquippetGemStatus.LOCK;//未开通
                }
            } catch (Exception) {
                UnityEngine.Debug.LogError ("Error");
            }
            // Any entry reached here must be an integer string for int.Parse to succeed.
            return int.Parse (status);
        } 

        return EquippetGemStatus.LOCK;//未开通
    }

    /// <summary>
    /// Only comma pieces that contain "_" are checked. The second "_" piece, split on ":", gives an
    /// item id and a required count. Example: "1_1001:3" with a bag count of 2 returns false. A
    /// string with no "_" piece returns true.
    /// </summary>
    public bool IsStrengthenMatEnough(string value)
    {
        string[] strs = value.ToArray (',');
        for (int i = 0; i < strs.Length; i++) {
            if (strs[i].IndexOf("_") != -1) {
                string[] sstr = strs[i].ToArray('_');
                sstr = sstr[1].ToArray(':');
                int needitemid = int.Parse(sstr[0]);
                int needitemcount = int.Parse(sstr[1]);

                User_item ui = DataPort.item.GetUserBag(needitemid);
                // A missing bag entry counts as not enough and ends the check at once.
                if (ui != null) {
                    if( ui.num >= needitemcount) {
                        continue;
                    }else {
                        return false;
                    }
                } else {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Uses the same parsing and bag test as IsStrengthenMatEnough.
    /// </summary>
    public bool IsCheckMatEnough(string value)
    {
        string[] strs = value.ToArray (',');
        for (int i = 0; i < strs.Length; i++) {
            if (strs[i].IndexOf("_") != -1) {
                string[] sstr = strs[i].ToArray('_');
                sstr = sstr[1].ToArray(':');
                int needitemid = int.Parse(sstr[0]);
                int needitemcount = int.Parse(sstr[1]);
				User_item ui = DataPort.item.GetUserBag(needitemid);
                if (ui != null) {
                    if( ui.num >= needitemcount) {
                        continue;
                    }else {
                        return false;
                    }
                } else {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The JSON value is turned into text and read as comma-separated ids. A piece that is not
    /// numeric makes int.Parse throw, leaving earlier ids already removed.
    /// </summary>
    public void DeleteEquipPet(JsonData jsonData)
    {
        string strId = jsonData.ToString ();
        string[] ids = strId.ToArray (',');
        for (int i = 0; i < ids.Length; i++) {
            int eiid = int.Parse(ids[i]);
            // The lock flag is deleted only when the id is in queue, because its key needs the
            // record's uid.
            if (queue.ContainsKey (eiid)) {
                User_equippet uep = queue[eiid];
                DeleteLocalLockStatus (uep.uid,eiid);
                queue.Remove (eiid);
            }
            // The list is searched by id, so an entry missing from queue is still cleared from the
            // list.
            int index = queueNotSort.FindIndex(d=>d.id == eiid);
            if(index != -1) {
                queueNotSort.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// Returns an empty list when the slot has no hole entry, its hole id is 0 or the hole config
    /// is missing.
    /// </summary>
    public List<User_gem> GetUserEquipPetBagGem(User_equippet uep, int index)
    {
        List<User_gem> used = new List<User_gem> ();
        if (uep.DicGemHole.ContainsKey (index)) {
            if (uep.DicGemHole [index] != 0) {
                Base_equippet_hole beh = DataPort.equippet.ListBaseEquipPetHole.Find (d => d.id == uep.DicGemHole [index]);
                if (beh != null) {
                    string[] arrGemType = beh.gemtype.ToArray (',');
                    bool haveall = false;
                    for (int i = 0; i < arrGemType.Length; i++) {
                        // A "0" anywhere in gemtype means every gem type fits this hole.
                        if (arrGemType [i] == "0") {
                            haveall = true;
                            break;
                        }
                    }

                    List<User_gem> gems = DataPort.gem.GetAllUserGem ();

                    if (haveall) {
                        // The list from GetAllUserGem is returned as given, without filtering.
                        used = gems;
                    } else {
                        // Example: gemtype "2,4" keeps only gems whose BaseGem.type is 2 or 4.
                        List<int> listType = new List<string> (arrGemType).ConvertAll<int> (int.Parse);
                        used = gems.FindAll ((d) => listType.FindIndex(dd=>dd == d.BaseGem.type) != -1);
                    }
                }
            }
        }

        return used;
    }

    /// <summary>
    /// Returns false and logs when either table lacks the id.
    /// </summary>
    public bool IsPetCanEquip(int pid, int eid)
    {
        Base_pet bp = DataPort.pet.ListBase.Find (d => d.id == pid);
        Base_equippet be = DataPort.equippet.ListBaseEquipPet.Find (d => d.id == eid);
        if(bp == null || be == null)
        {
            UnityEngine.Debug.LogError("请查看一下本地数据库中，是否base_pet的id为" + pid + "，或者base_equippet中eid为" + eid + "是否有数据？");
            return false;
        }
        return IsPetCanEquip (bp, be);
    }

    /// <summary>
    /// A petid of "-1" means any pet of the same career may wear the piece; otherwise only that
    /// exact pet may. Example: petid "12" matches only bp.id 12. petid must parse as an integer
    /// here.
    /// </summary>
    public bool IsPetCanEquip(Base_pet bp, Base_equippet be)
    {
        int petid = int.Parse (be.petid);
        if (petid == -1) {
            if (be.career == bp.career)
                return true;
        } else{
            if (bp.id == petid){
                return true;
            }
		}
        return false;

    }


    /// <returns>The type of by string.
    /// 一.道具：1表示要求道具是类型1，需要解锁专属的道具（要不然不能选择）;0表示不需要解锁，比如镶嵌，为0
    /// 二.备品：1表示是普通通用备品，-1为基础不可升级的道具;2表示专用道具，2也需要有一个专属类型id
    /// </returns>
    /// <param name="value">Value.</param>
    public int[] GetTypeOfByString(string value)
    {
        // Dispatch uses exact runtime type equality, so only Base_item and Base_equippet get
        // special results. Items with bagtype 1 return the unlock type plus the item id. An empty
        // equipment petid returns {EQUIPPET_NORMAL, 0}, "-1" returns {EQUIPPET_NORMAL, -1} and any
        // other petid returns the special type plus that pet id.
        CommonCellData ccd = new CommonCellData(value, 0);
        if (ccd.originData.GetType() == typeof(Base_item)) {
            Base_item bi = ccd.originData as Base_item;
            if (bi.propertyData.Keys.Contains("bagtype")) {
                // The stored value goes through ToString before int.Parse, so it may be a number
                // or numeric text.
                int bagType = int.Parse(bi.propertyData["bagtype"].ToString());
                if (bagType == 1) {
                    int id = bi.id;
                    return new int[]{EquippetItemType.ITEM_UNLOCK_EQUIPPET, id};
                }
                return new int[]{ EquippetItemType.ITEM_NORMAL,0};
            }
            return new int[]{ EquippetItemType.ITEM_NORMAL,0};
        }else if (ccd.originData.GetType() == typeof(Base_equippet)) {
            Base_equippet be = ccd.originData as Base_equippet;
            if(String.IsNullOrEmpty(be.petid)){
                return new int[]{ EquippetItemType.EQUIPPET_NORMAL,0};
            } else {
                if(be.petid == "-1"){
                    return new int[]{ EquippetItemType.EQUIPPET_NORMAL,int.Parse(be.petid)};
                }else {
                    return new int[]{ EquippetItemType.EQUIPPET_SPECIAL,int.Parse(be.petid)};
                }
            }
        }
        return new int[]{ EquippetItemType.ITEM_NORMAL,0};
    }
    /// <summary>
    /// Gets the type of by object.
    /// obj可能是道具、备品，返回是配置这种类型的专属id
    /// 正常的都是返回-1
    /// 道具，-1,表示不需要解锁，默认状态，专属id=-1
    /// 1表示要求道具是类型的道具，需要解锁专属的道具（要不然不能选择）
    /// 备品
    /// 专属备品符合条件、专属id 普通的-1 专属道具专属id>0,只用来匹配图标。
    /// </summary>
    /// <returns>The type of by object.</returns>
    /// <param name="obj">Object.</param>
    public int[] GetTypeOfByObject(object obj)
	{
		// Strings go through GetTypeOfByString. A User_equippet yields 1 or 2 with the equipment's
		// own base id rather than a pet id. Any other type yields {-1, 0}.
		if (obj.GetType() == typeof(string))
		{
			return GetTypeOfByString(obj as string);
		} else if(obj.GetType () == typeof(User_equippet)){
			User_equippet uep = obj as User_equippet;
			if(uep.BaseEquipPet.petid == "-1"){
				return new int[]{1,uep.BaseEquipPet.id};
			}else {
				return new int[]{2,uep.BaseEquipPet.id};
			}
		}else {
			return new int[]{-1,0};
		}
	}

    /// <summary>
    /// Only the first positive stat, in the fixed order below, is compared with its refresh row's
    /// maxFloat. Example: hp 0 and attack 50 against an attack maxFloat of 50 returns true. A
    /// missing level or refresh row returns false.
    /// </summary>
    public bool IsStarFull(User_equippet uep, int lv)
    {
        if (uep.DicWashProperty.ContainsKey(lv)) {
            Property temp = uep.DicWashProperty[lv];
            
            // If no stat is positive, the check falls back to hp with value 0.
            float valueFloat = 0f;
            string valueStr = "hp";
            
            if (temp.hp > 0) {
                valueStr = "hp";
                valueFloat = temp.hp;
            } else if (temp.attack > 0) {
                valueStr = "attack";
                valueFloat = temp.attack;
            } else if (temp.pDef > 0) {
                valueStr = "pDef";
                valueFloat = temp.pDef;
            } else if (temp.mDef > 0) {
                valueStr = "mDef";
                valueFloat = temp.mDef;
            } else if (temp.critRate > 0) {
                valueStr = "critRate";
                valueFloat = temp.critRate;
            } else if (temp.hitRate > 0) {
                valueStr = "hitRate";
                valueFloat = temp.hitRate;
            } else if (temp.missRate > 0) {
                valueStr = "missRate";
                valueFloat = temp.missRate;
            } else if (temp.critDamageRate > 0) {
                valueStr = "critDamageRate";
                valueFloat = temp.critDamageRate;
            } else if (temp.critReductionRate > 0) {
                valueStr = "critReductionRate";
                valueFloat = temp.critReductionRate;
            }
            
            Base_equippet_refresh refresh = ListBaseEquipPetRefresh.Find(d => d.property == valueStr);
            if (refresh != null && valueFloat >= refresh.maxFloat) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds new objects only. Nothing is added to queue and no event is raised.
    /// </summary>
    public List<User_equippet> GetListEquippetsFromJsonData(JsonData jd)
    {
        List<User_equippet> list = new List<User_equippet>();
        if (jd.IsArray) {
            for (int i = 0; i < jd.Count; i++) {
                list.Add(new User_equippet(jd[i]));
            }
        }else {
            list.Add(new User_equippet(jd));
        }
        return list;
    }


    /// <summary>
    /// Leaves queue, queueNotSort, the refresh and skill tables and OnValueChange in place.
    /// </summary>
    public void Destroy()
    {
        listBaseEquipPet = null;
        listBaseEquippetUpgrade = null;
        listBaseEquippetHole = null;
        OnUserEquipPetNew = null;
    }

    public int ReadRedRecord(string uid, string type, string data)
    {
        // The key is "uid:type:data". The default of -1 marks a key that was never written.
        return UnityEngine.PlayerPrefs.GetInt(uid + ":" + type + ":" + data, -1);
    }

    public void SaveRedRecord(string uid, string type, string data, int value)
    {
        UnityEngine.PlayerPrefs.SetInt(uid + ":" + type + ":" + data, value);
    }

    /// <summary>
    /// The four fields must be present and hold ints for the casts to succeed. A record with an
    /// unknown eid is dropped entirely, including a removal request.
    /// </summary>
    private void AddUserEquipPet(JsonData jdata)
    {
        int id = (int)jdata["id"];
        int eid = (int)jdata["eid"];
        int lv = (int)jdata["lv"];
        int uid = (int)jdata["uid"];

        if (IsHaveEquipPetData (eid, lv) == false) {
            return;
        }

        if (queue.ContainsKey(id) ) 
        {
            User_equippet uep = queue[id];

            // Only the presence of a "remove" key matters, not its value.
            if (jdata.Keys.Contains ("remove")) {
                    queue.Remove (id);
                    queueNotSort.Remove(uep);
            } else {
                    // The existing instance is updated in place, so references held in both
                    // collections stay valid.
                    uep.SetData(jdata);
            }
        }
        else
        {
           User_equippet uep = new User_equippet(jdata);
            queue.Add(id, uep);
            queueNotSort.Add (uep);

            if(OnUserEquipPetNew != null){
                OnUserEquipPetNew(uep);
            }
        }

        // The result is discarded; the call only writes 0 for a piece with no stored lock flag.
        GetLocalLockStatus (uid, eid);
    }

    /// <summary>
    /// Writes 0 on first read, so callers never see the -1 default.
    /// </summary>
    public int GetLocalLockStatus(int uid, int eid)
    {
        string id = uid.ToString ();
        string eidstr = eid.ToString ();
        string ltype = "equippetLock";

        int result = ReadRedRecord(id,ltype,eidstr);
        if (result == -1) {
            SaveRedRecord(id,ltype,eidstr,0);
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Writes to the same key that GetLocalLockStatus reads.
    /// </summary>
    public void SeveLockStatus(int uid, int eid, int data)
    {
        string id = uid.ToString ();
        string eidstr = eid.ToString ();
        string ltype = "equippetLock";

        SaveRedRecord(id,ltype,eidstr,data);
    }

    /// <summary>
    /// Builds the key in the same order as ReadRedRecord, so it removes exactly the flag saved by
    /// SeveLockStatus.
    /// </summary>
    private void DeleteLocalLockStatus(int uid, int eid)
    {
        string id = uid.ToString ();
        string ltype = "equippetLock";
        string eidstr = eid.ToString ();
        
        UnityEngine.PlayerPrefs.DeleteKey (id + ":" + ltype + ":" + eidstr);
    }

	private bool IsHaveEquipPetData(int eid, int lv)
	{
        int index = -1;
		index = ListBaseEquipPet.FindIndex(d => d.id == eid);

		return index != -1;
	}



}

/// 兑换表
public struct ExchangeItemData
{
    /// <summary>
    /// This is a struct, so Set calls on a copy, such as an element read out of a List, leave the
    /// stored element unchanged.
    /// </summary>
    public int id;

    public string award;
    public string priceType;
    public int price;
    public int type;
    public int hot;
    public int needGroup;
    public int isBuy;

    public int gm_maxType;
    public int gm_least;
    public int gm_lv;
    public string gm_itemName;

    /// <summary>
    /// Assigns every field to zero or an empty string, because a struct constructor must set all
    /// fields.
    /// </summary>
    public ExchangeItemData(int _id) { 
        id = 0;
        award = string.Empty;
        priceType = string.Empty;
        price = 0;
        isBuy = 0;
        hot = 0;
        needGroup = 0;
        type = 0;

        gm_maxType = 0;
        gm_least = 0;
        gm_lv = 0;
        gm_itemName = string.Empty;
    }

    /// <summary>
    /// Leaves needGroup and the gm_ fields unchanged.
    /// </summary>
    public void SetCommon(int _id, string _award, string _priceType, int _price, int _isBuy, int _type, int _hot = 0) { 
        id = _id;
        award = _award;
        priceType = _priceType;
        price = _price;
        hot = _hot;
        type = _type;
        isBuy = _isBuy;
    }

    /// <summary>
    /// ":1" is appended so the award carries a count. For type 2 or 3 the id is the second "_"
    /// piece before ":". Example: "a_305" becomes "a_305:1", giving 305.
    /// </summary>
    public void SetCommon(Base_shop _baseVo) {
        id = _baseVo.id;
        award = _baseVo.award + ":1";
        priceType = _baseVo.payType;
        price = _baseVo.price;
        hot = _baseVo.hot;
        type = _baseVo.type;
        // Type 2 checks owned dress ids and type 3 checks ride ids. Other types keep their
        // previous isBuy.
        if(type == 2) {
            isBuy = DataPort.dress.IsContainDressId(Convert.ToInt32(award.ToArray('_')[1].ToArray(':')[0]))?(1):(0);
        } else if (_baseVo.type == 3) {
            isBuy = DataPort.ride.IsContainRideId(Convert.ToInt32(award.ToArray('_')[1].ToArray(':')[0]))?(1):(0);
        }
    }

    /// <summary>
    /// Forces type to 0 and leaves hot and needGroup as they were.
    /// </summary>
    public void SetCommon(int _id, string _award, string _priceType, int _price, int _isBuy) { 
        id = _id;
        award = _award;
        priceType = _priceType;
        price = _price;
        isBuy = _isBuy;
        type = 0;
    }

    public void SetSilver(int _id, string _award, string _priceType, int _price, int _isBuy) { 
        id = _id;
        award = _award;
        priceType = _priceType;
        price = _price;
        isBuy = _isBuy;
        type = 0;
    }

    /// <summary>
    /// This and the other shop-specific setters below also store needGroup and reset type to 0.
    /// </summary>
    public void SetLadder(int _id, string _award, string _priceType, int _price, int _isBuy, int _needGroup) {
        id = _id;
        award = _award;
        priceType = _priceType;
        price = _price;
        isBuy = _isBuy;
        needGroup = _needGroup;
        type = 0;
    }

    public void SetGuild(int _id, string _award, string _priceType, int _price, int _isBuy, int _needGroup) {
        id = _id;
        award = _award;
        priceType = _priceType;
        price = _price;
        isBuy = _isBuy;
        needGroup = _needGroup;
        type = 0;
    }

    public void SetKingOfBattle(int _id, string _award, string _priceType, int _price, int _isBuy, int _needGroup) {
        id = _id;
        award = _award;
        priceType = _priceType;
        price = _price;
        isBuy = _isBuy;
        needGroup = _needGroup;
        type = 0;
    }

    public void SetFighter(int _id, string _award, string _priceType, int _price, int _isBuy, int _needGroup) {
        id = _id;
        award = _award;
        priceType = _priceType;
        price = _price;
        isBuy = _isBuy;
        needGroup = _needGroup;
        type = 0;
    }
    public void SetChallenger(int _id, string _award, string _priceType, int _price, int _isBuy, int _needGroup) {
        id = _id;
        award = _award;
        priceType = _priceType;
        price = _price;
        isBuy = _isBuy;
        needGroup = _needGroup;
        type = 0;
    }
    
    public void SetExplorer(int _id, string _award, string _priceType, int _price, int _isBuy, int _needGroup) {
        id = _id;
        award = _award;
        priceType = _priceType;
        price = _price;
        isBuy = _isBuy;
        needGroup = _needGroup;
        type = 0;
    }

    /// <summary>
    /// Marks only the instance this is called on as bought.
    /// </summary>
    public void AfterBuy()
    {
        isBuy = 1;
    }
}

public class ShopDataVo
{
    /// <summary>
    /// Holds struct copies, so changing an entry means writing the changed value back into the
    /// list.
    /// </summary>
    private List<ExchangeItemData> _listItems;
    /// <summary>
    /// _refreshTime and _time start at -1, while _refreshNum and _refreshMoney start at 0.
    /// </summary>
    private float _refreshTime = -1;
    private int _refreshNum;
    private string _timeString = String.Empty;
    private int _refreshMoney;
    private int _time = -1;

    public ExchangeCellType typeShop = ExchangeCellType.Common;

    public ShopDataVo()
    {
    }

    public List<ExchangeItemData> ListItems
    {
        get
        {
            // Returns the stored list reference, not a copy.
            return _listItems;
        }
        set
        {
            _listItems = value;
        }
    }

    public float RefreshTime
    {
        get
        {
            return _refreshTime;
        }
        set
        {
            _refreshTime = value;
        }
    }

    public int RefreshNum
    {
        get
        {
            return _refreshNum;
        }
        set
        {
            _refreshNum = value;
        }
    }

    public string TimeString
    {
        get
        {
            return _timeString;
        }
        set
        {
            _timeString = value;
        }
    }

    public int RefreshMoney
    {
        get
        {
            return _refreshMoney;
        }
        set
        {
            _refreshMoney = value;
        }
    }

    public int Time
    {
        get
        {
            return _time;
        }
        set
        {
            _time = value;
        }
    }

    public void OnDestroy()
    {
        // Only the item list is dropped; the refresh fields keep their values.
        _listItems = null;
    }
}
