/*
 * Keeps the player's owned heroes (User_pet, main role included) and answers the questions the
 * hero screens and battle setup ask about them. Load and AddUserPet fill a pid-keyed dictionary
 * and an arrival-ordered list that must stay in step, and fire onPetNewChanged for newcomers;
 * UpdateRolePet and UpdateFightlv recompute pet data and fight power and then fire onValueChanged
 * and onUpdateUserFightPower. Static game tables are read lazily through DBManager and cached in
 * fields until OnDestroy resets them. The many Is…/Can… checks read these pets together with the
 * user's gold, items, runes and gems to decide whether an action is available. GetUserPetsFromJson
 * builds a separate list of pets from JSON and attaches every side-system property, and the fetter
 * region turns two lineups into property bonuses keyed by side and pid.
 */
using DB;
using LitJson;
using M;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class PetPort
{
    /// <summary>
    /// Table caches: each stays null until its property is first read, then holds the rows of one
    /// SelectDB query; OnDestroy sets them back to null so the next read queries the database
    /// again.
    /// </summary>
    private List<Base_pet> listBase = null;
    private List<Base_god> listBaseGod = null;
    private List<Base_skill_lv> listBaseSkillLv = null;
    private List<Base_grow> listBaseGrow = null;
    private List<Base_god_grade> listGodGrade = null;
    private List<Base_skill_lvup> listBaseSkillLvUp = null;
    private List<Base_exp> listBaseExp = null;
    public PetPort()
    {

    }

    /// <summary>
    /// 膨胀率
    /// </summary>
    private Property _oldMainRoleProperty;

    /// <summary>
    /// The finalizer drops every subscriber of the three events.
    /// </summary>
    ~PetPort()
    {
        onValueChanged = null;
        onPetNewChanged = null;
        onUpdateUserFightPower = null;
    }

    public List<Base_exp> ListBaseExp
    {
        get
        {
            if (listBaseExp == null)
            {
                // The second argument is the query condition; "1" is passed for every table here
                // except base_pet, and listBso passes none.
                listBaseExp = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_exp>("base_exp", "1");
            }
            return listBaseExp;
        }
    }

    public List<Base_skill_lvup> ListBaseSkillLvUp
    {
        get
        {
            if (listBaseSkillLvUp == null)
            {
                listBaseSkillLvUp = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_skill_lvup>("base_skill_lvup", "1");
            }
            return listBaseSkillLvUp;
        }
    }


    public List<Base_grow> ListBaseGrow
    {
        get
        {
            if (listBaseGrow == null)
            {
                listBaseGrow = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_grow>("base_grow", "1");
            }
            return listBaseGrow;
        }
    }

    public List<Base_god_grade> ListGodGrade
    {
        get
        {
            if (listGodGrade == null)
            {
                listGodGrade = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_god_grade>("base_god_grade", "1");
            }
            return listGodGrade;
        }
    }

    public List<Base_pet> ListBase
    {
        get
        {
            if (listBase == null)
            {
                // Only rows with isshow = 1 are cached, so SelectFirstBase and AddUserPet treat
                // other pet ids as unknown.
                listBase = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_pet>("base_pet", "isshow = 1");
            }
            return listBase;
        }
    }

    /// <summary>
    /// Linear search of the cached table; returns null when no row has this id, which AddUserPet
    /// uses to skip unknown pets.
    /// </summary>
    public Base_pet SelectFirstBase(int id)
    {
        return ListBase.Find(p => p.id == id);
    }

    /// <summary>
    /// Returns the first row whose urlSwf equals the argument exactly, or null.
    /// </summary>
    public Base_pet SelectFirstBase(string urlSwf)
    {
        return ListBase.Find(p => p.urlSwf == urlSwf);
    }

    public List<Base_skill_lv> ListBaseSkillLv
    {
        get
        {
            if (listBaseSkillLv == null)
            {
                listBaseSkillLv = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_skill_lv>("base_skill_lv", "1");
            }
            return listBaseSkillLv;
        }
    }

    public List<Base_god> ListBaseGod
    {
        get
        {
            if (listBaseGod == null)
            {
                listBaseGod = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_god>("base_god", "1");
            }
            return listBaseGod;
        }
    }

    /// <summary>
    /// Linear search of the base_god table; IsCanEquipGem passes the god slot index plus one as the
    /// id.
    /// </summary>
    public Base_god SelectFirstBaseGod(int id)
    {
        return ListBaseGod.Find(p => p.id == id);
    }

    /// <summary>
    /// Resets every lazily filled table, listBso included, so each is reloaded on its next access.
    /// </summary>
    private void OnDestroy()
    {
        listBaseSkillLv = null;
        listBase = null;
        listBaseGod = null;
        listBso = null;

        listBaseGrow = null;
        listGodGrade = null;
        listBaseExp = null;
        listBaseSkillLvUp = null;
    }

    /// <summary>
    /// The server data may be an array of pet objects or one pet object; both end up in AddUserPet
    /// one object at a time.
    /// </summary>
    public void Load(JsonData jsonData)
    {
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
    }

    /// <summary>
    /// Passes updateType to UpdateData of every owned pet in arrival order and raises
    /// onValueChanged for each. The user-wide and ladder fight power are recomputed only after all
    /// pets are updated, and onUpdateUserFightPower is raised once at the end.
    /// </summary>
    public void UpdateRolePet(Dictionary<string, int> updateType)
    {
        for (int i = 0; i < queueNotSort.Count; i++)
        {
            User_pet up = queueNotSort[i];
            up.UpdateData(updateType);
            if (onValueChanged != null)
            {
                onValueChanged(up);
            }
        }

        User_pet.UpdateUserFightPower();
        User_pet.UpdateLadderFightPower();

        if (onUpdateUserFightPower != null)
        {
            onUpdateUserFightPower();
        }
    }

    public void UpdateAllUserPet(int pid = 0)
    {

    }

    /// <summary>
    /// 升级后重新计算自己和副本Npc的属性
    /// </summary>
    public void UpdateFightlv()
    {
        // Unlike UpdateRolePet, only pets placed in the normal formation are recalculated.
        List<User_pet> pets = DataPort.pet.GetUserPetsInPosition();
        for (int i = 0, max = pets.Count; i < max; i++)
        {
            pets[i].UpdateData();
        }

        User_pet.UpdateUserFightPower();
        User_pet.UpdateLadderFightPower();
        if (onUpdateUserFightPower != null)
        {
            onUpdateUserFightPower();
        }
    }

    /// <summary>
    /// Merges one pet object from the server into the local store; pids whose base row is missing
    /// from ListBase are ignored completely, including the keyword mark.
    /// </summary>
    private void AddUserPet(JsonData jsonData)
    {
        int pid = (int)jsonData["pid"];
        Base_pet bp = DataPort.pet.SelectFirstBase(pid);
        if (bp == null)
        {
            return;
        }

        // A known pid is updated in place, so references held elsewhere to that User_pet see the
        // new values.
        if (queue.ContainsKey(pid))
        {
            User_pet up = queue[pid];
            //膨胀率
            if (up.lv < (int)jsonData["lv"] && up.IsRole())
            {
                _oldMainRoleProperty = up.Property.Copy();
            }

            up.SetData(jsonData);
        }
        else
        {
            // A new pet goes into both the dictionary and the list; every lookup here assumes the
            // two hold the same pets.
            User_pet up = new User_pet(jsonData);
            queue.Add(pid, up);
            queueNotSort.Add(up);

            if (onPetNewChanged != null)
            {
                onPetNewChanged();
            }
        }

        // Marks the pet in UpdateKeyWord, e.g. pid 12 gives key "pet12"; AddKeyWord ignores keys
        // already present, so the value stays 1 until KeyWordClear.
        DataPort.pet.AddKeyWord("pet" + pid, 1);
    }

    public Property OldMainRolerProperty
    {
        // Null until the main role has levelled up through AddUserPet at least once; later
        // level-ups replace it.
        get { return _oldMainRoleProperty; }
    }

    /// <summary>
    /// 获取主m的list
    /// </summary>
    public List<User_pet> GetAllUserPet()
    {
        // Returns the internal list itself, so adding or removing through the result changes this
        // store but not the pid dictionary.
        return queueNotSort;
    }

    public bool IsPetUserHave(User_pet up)
    {
        // Entries with level 0 are kept too; IsPetCanCallUp treats them as heroes not yet
        // summoned.
        return up.lv > 0;
    }


    public List<User_pet> GetUserPetsWithQuality(int quality)
    {
        // Filters by the quality of each pet's base row, in arrival order.
        return queueNotSort.FindAll(p => p.BasePet.quality == quality);
    }

    /// <summary>
    /// 获取所有上阵的英雄-包括主角
    /// </summary>
    /// <returns>英雄列表</returns>
    public List<User_pet> GetUserPetsForFight()
    {
        // Uses the default position0 = true, so only pets with a normal formation position above 0
        // are returned.
        return GetUserPetsForFight(queueNotSort);
    }

    /// <summary>
    /// With position0 false the given list is returned as is, not a filtered copy.
    /// </summary>
    public List<User_pet> GetUserPetsForFight(List<User_pet> pets, bool position0 = true)
    {
        List<User_pet> userPets;
        if (position0)
        {
            userPets = pets.FindAll(p => p.position > 0);
        }
        else
        {
            userPets = pets;
        }
        return userPets;
    }

    /// <summary>
    /// 获取上阵的英雄
    /// </summary>
    /// <returns>英雄列表</returns>
    public List<User_pet> GetUserPetsInPosition(FormationType formationType = FormationType.NORMAL)
    {
        // Each formation type reads its own position field; NORMAL and any type not listed fall
        // through to the normal position.
        List<User_pet> petList = queueNotSort.FindAll(p =>
        {
            switch (formationType)
            {
                case FormationType.PIG: return p.positionPig > 0;
                case FormationType.MAID: return p.positionMaid > 0;
                case FormationType.LADDER: return p.positionLadder > 0;
            }

            return p.position > 0;
        });

        // Comparing p2 to p1 puts true before false, so the main role comes first; List.Sort is
        // not stable, so the order of the other pets is not guaranteed.
        petList.Sort((p1, p2) => p2.IsRole().CompareTo(p1.IsRole()));

        return petList;
    }

    public User_pet GetUserPetInPosition(int position)
    {
        // Returns the first pet at that normal position, or null when the slot is empty.
        return queueNotSort.Find(p => p.position == position);
    }

    /// <summary>
    /// 获取刻印的英雄
    /// </summary>
    public List<User_pet> GetUserPetStone()
    {
        // Collects pets that hold at least one card, in arrival order.
        List<User_pet> user_pets = new List<User_pet>();
        for (int i = 0; i < queueNotSort.Count; i++)
        {
            if (queueNotSort[i].card > 0)
            {
                user_pets.Add(queueNotSort[i]);
            }
        }
        return user_pets;
    }

    /// <summary>
    /// pid to pet; keeps one entry per pid because AddUserPet updates existing pids instead of
    /// adding them again.
    /// </summary>
    private Dictionary<int, User_pet> queue = new Dictionary<int, User_pet>();

    /// <summary>
    /// The same pets as the dictionary in arrival order; most scans in this class read this list.
    /// </summary>
    private List<User_pet> queueNotSort = new List<User_pet>();

    public event Action<User_pet> onValueChanged;

    public event Action onUpdateUserFightPower;

    public event Action onPetNewChanged;

    /// <summary>
    /// Returns null when the pid has never been loaded.
    /// </summary>
    public User_pet GetUserPetPID(int pid)
    {
        if (queue.ContainsKey(pid))
        {
            return queue[pid];
        }
        return null;
    }

    /// <summary>
    /// Looks the pid up in listPets when one is given, otherwise in the owned pets; a pid that is
    /// not found gives false.
    /// </summary>
    public bool IsUserPetCanCallUp(int pid, List<User_pet> listPets = null)
    {
        User_pet up = null;
        if (listPets == null)
        {
            up = GetUserPetPID(pid);
        }
        else
        {
            up = listPets.Find(d => d.pid == pid);
        }
        bool b = false;
        if (up != null)
        {
            b = IsPetCanCallUp(up);
        }
        return b;
    }

    /// <summary>
    ///  获取主角
    /// </summary>
    /// <returns></returns>
    public User_pet GetRoleMain()
    {
        // Returns the first pet for which IsRole is true, or null when none is loaded.
        return GetMainRoleByList(GetAllUserPet());
    }

    public User_pet GetMainRoleByList(List<User_pet> listpet)
    {
        return listpet.Find(d => d.IsRole());
    }

    /// <summary>
    /// Builds new User_pet objects from JSON rather than touching the owned store, and attaches
    /// equipment, dresses, rides, monster, title, artifact, maid, fetter, science and card
    /// properties. Each argument other than pets may be null, in which case that part is skipped or
    /// left empty. The main role and the other heroes receive different parts, chosen with IsRole.
    /// </summary>
    public static List<User_pet> GetUserPetsFromJson(JsonData pets, JsonData equips = null, JsonData dresses = null,
                                                                        JsonData rides = null, JsonData titles = null, JsonData maids = null, int fightLv = 0,
                                                                        float coe = 1, JsonData plv = null, JsonData monster = null, JsonData artifact = null,
                                                                        JsonData userFetter = null, JsonData userEquipPet = null)
    {
        int i = 0;
        // Holds the main role's level for the equip-master check; it stays -1 when no pet in the
        // JSON is the role, and is then never read.
        int roleLv = -1; // 主角等级
        // 1. 宠物
        List<User_pet> petList = new List<User_pet>();
        for (i = 0; i < pets.Count; i++)
        {
            User_pet pet = new User_pet(pets[i]);
            if (pet.IsRole())
            {
                roleLv = pet.lv;
            }
            petList.Add(pet);
        }

        // 2. 装备
        List<User_equip> equipList = new List<User_equip>();
        if (equips != null)
        {
            for (i = 0; i < equips.Count; i++)
            {
                equipList.Add(new User_equip(equips[i]));
            }
        }

        // 3. 时装
        Dictionary<int, User_dress_suit> dressDic;
        // Sum of the properties of every dress whose base row exists, gathered per suitId first;
        // e.g. suit 3 with dresses A and B and suit 5 with dress C gives (A+B)+C. Dresses without
        // a base row add nothing.
        Property dressSuitPptAll = new Property();
        List<User_dress> dressList = new List<User_dress>();
        if (dresses != null)
        {
            dressDic = new Dictionary<int, User_dress_suit>();
            for (i = 0; i < dresses.Count; i++)
            {
                User_dress userDress = new User_dress(dresses[i]);
                dressList.Add(userDress);
                Base_dress baseDress = userDress.BaseDress;
                if (baseDress != null)
                {
                    int suitId = baseDress.suitId;
                    if (dressDic.ContainsKey(suitId))
                    {
                        User_dress_suit userDressSuit = dressDic[suitId];
                        userDressSuit.dresses.Add(userDress);
                    }
                    else
                    {
                        // A suit record takes the uid of the first dress found for that suitId.
                        User_dress_suit userDressSuit = new User_dress_suit(userDress.uid, suitId);
                        userDressSuit.dresses.Add(userDress);
                        dressDic.Add(suitId, userDressSuit);
                    }
                }
            }

            foreach (int suitId in dressDic.Keys)
            {
                List<User_dress> dresseList = dressDic[suitId].dresses;
                Property tptAll = new Property();
                foreach (User_dress userDress in dresseList)
                {
                    tptAll += userDress.Property;
                }

                dressSuitPptAll += tptAll;
            }
        }

        // 4. 坐骑
        List<User_ride> rideList = new List<User_ride>();
        Property up00 = new Property();
        // Running sums over the rides returned by GetLastestUserRides; every pet later receives
        // upUp + upUpRate as RideProperty.
        Property upUpRate = new Property();
        Property upUp = new Property();
        if (rides != null)
        {
            for (i = 0; i < rides.Count; i++)
            {
                rideList.Add(new User_ride(rides[i]));
            }

            List<User_ride> userRides = DataPort.ride.GetLastestUserRides(rideList);
            foreach (User_ride ur in userRides)
            {
                upUpRate += ur.PropertyUp;
                upUp += ur.Property;
            }
        }

        //6.怪物
        Property[] monsterPps = null;
        if (monster != null)
        {
            // Friend monster copies are loaded into DataPort.monsterC only to compute their
            // properties and are cleared straight after. Index 0 is applied to the main role and 1
            // to the other heroes, and index 2 is added to both when the version uses
            // MonsterPropertyType.ALL.
            List<User_monster_copy> monCopys = DataPort.monsterC.LoadFriendCopy(monster);
            monsterPps = DataPort.monsterC.PropertyMonster(monCopys, false);
            DataPort.monsterC.clearFriendCopy();
        }

        //征服
        Property title = null;
        if (titles != null)
        {
            // Without title data every pet still gets an empty Property rather than null.
            title = DataPort.title.GetPropertyTitleFromJsonData(titles);
        }
        else
        {
            title = new Property();
        }

        //神器
        List<User_artifact> ListArtifact = new List<User_artifact>();
        if (artifact != null)
        {
            foreach (JsonData item in artifact)
            {
                ListArtifact.Add(new User_artifact(item));
            }
        }

        //女仆
        List<User_maid> ListMaid = new List<User_maid>();
        if (maids != null)
        {
            foreach (JsonData item in maids)
            {
                ListMaid.Add(new User_maid(item));
            }
        }

        //羁绊
        User_fetters userFetters = null;
        if (userFetter != null)
        {
            userFetters = new User_fetters(userFetter);
        }

        //科技
        Property roleSciencePersonProperty = null;
        Property rolePetSciencePersonProperty = null;
        Dictionary<int, Property> careerSPP = null;
        Dictionary<int, Property> careerPSPP = null;
        // NORMAL uses one pair of science properties for every pet, CAREER keeps per-career
        // dictionaries resolved per pet in the loop below, and any other type leaves all four
        // values null.
        switch (VersionInit.Instance.versionVo.sciencePersonType)
        {
            case VersionEnum.SciencePersonType.NORMAL:
                if (plv != null)
                {
                    User_sciencePerson up = new User_sciencePerson();
                    // plv is read as a string and parsed by User_sciencePerson; the second
                    // GetProperty argument selects 0 for the role's values and 1 for the hero
                    // values.
                    up.SetData((string)plv);
                    roleSciencePersonProperty = DataPort.sciencePerson.GetProperty(up.ListUserPerson, 0, false);
                    rolePetSciencePersonProperty = DataPort.sciencePerson.GetProperty(up.ListUserPerson, 1, false);
                }
                else
                {
                    roleSciencePersonProperty = new Property();
                    rolePetSciencePersonProperty = new Property();
                }
                //科技加成属性
                roleSciencePersonProperty._isUpRate = true;
                rolePetSciencePersonProperty._isUpRate = true;
                break;
            case VersionEnum.SciencePersonType.CAREER:
                if (plv != null)
                {
                    User_sciencePerson up = new User_sciencePerson();
                    up.SetData((string)plv);
                    careerSPP = DataPort.sciencePerson.GetPropertyCareer(up.ListUserPerson, 0, false);
                    careerPSPP = DataPort.sciencePerson.GetPropertyCareer(up.ListUserPerson, 1, false);
                }
                else
                {
                    careerSPP = new Dictionary<int, Property>();
                    careerPSPP = new Dictionary<int, Property>();
                }
                break;
        }

        // 综力加成
        Base_power_award bpa = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_power_award>(
            "base_power_award", "lv = " + fightLv);
        // The power-award row for fightLv becomes FightLvProperty of every non-role pet; without a
        // row for that level the property stays empty.
        Property pAddPptAll = new Property();
        if (bpa != null)
        {
            pAddPptAll.InitValueFromJson(bpa.award, string.Empty, false, false);
        }
        //神器转生
        Property[] disk_all_p = DataPort.artifact.GetUserDiskProperty(ListArtifact, false);
        //神器升级
        Property[] upgrade_all_p = DataPort.artifact.GetUserDiskUpgradeProperty(ListArtifact, false);
        //卡牌
        List<User_equippet> UserEquipPets = new List<User_equippet>();
        if (userEquipPet != null)
        {
            // Card entries are matched to heroes further down, where a card's position equals the
            // hero's base pet id.
            for (i = 0; i < userEquipPet.Count; i++)
            {
                UserEquipPets.Add(new User_equippet(userEquipPet[i]));
            }
        }

        //end
        foreach (User_pet up in petList)
        {
            if (up.IsRole())
            {
                // a. 装备
                up.Equips = equipList;
                // b. 时装
                List<User_dress> userDresses = dressList.FindAll(d => d.equip > 0);
                up.UserDresses = userDresses;
                User_ride rd = rideList.Find(d => d.equip > 0);
                up.UserRide = rd;
                up.DressProperty = dressSuitPptAll;
                // The equip-master property is attached only when that feature is open at the role
                // level read from the JSON.
                if (DataPort.equipMaster.IsLvOpen(roleLv))
                {
                    up.EquipMasterProperty = DataPort.equipMaster.GetProperty(up.Equips, roleLv);
                }
            }
            else
            {
                up.FightLvProperty = pAddPptAll;
            }

            up.Artifacts = ListArtifact;
            if (disk_all_p != null)
            {
                // Artifact arrays may be null and are then skipped for every pet.
                up.ArtifactDiskProperty = disk_all_p[up.IsRole() ? 0 : 1];
            }
            if (upgrade_all_p != null)
            {
                up.ArtifactUpgradeProperty = upgrade_all_p[up.IsRole() ? 0 : 1];
            }
            if (userFetters != null)
            {
                up.UserFetters = userFetters;
            }
            if (monsterPps != null)
            {
                if (VersionInit.Instance.versionVo.monsterPropertyType == VersionEnum.MonsterPropertyType.BASE)
                {
                    up.MosterProperty = up.IsRole() ? monsterPps[0] : monsterPps[1];
                }
                else if (VersionInit.Instance.versionVo.monsterPropertyType == VersionEnum.MonsterPropertyType.ALL)
                {
                    Property pp = up.IsRole() ? monsterPps[0] : monsterPps[1];
                    pp += monsterPps[2];
                    up.MosterProperty = pp;
                }
            }
            up.ListMaid = ListMaid;
            up.RideProperty = upUp + upUpRate;
            up.TitleProperty = title;
            switch (VersionInit.Instance.versionVo.sciencePersonType)
            {
                case VersionEnum.SciencePersonType.NORMAL:
                    up.SciencePersonProperty = roleSciencePersonProperty;
                    up.SciencePersonPropertyMul = rolePetSciencePersonProperty;
                    break;
                case VersionEnum.SciencePersonType.CAREER:
                    // The science value is picked per pet from the career dictionaries, using
                    // whether the pet is the role and its base career.
                    up.SciencePersonProperty = DataPort.sciencePerson.GetPropertyByCareer(careerSPP, up.IsRole(), up.BasePet.career);
                    up.SciencePersonPropertyMul = DataPort.sciencePerson.GetPropertyByCareer(careerPSPP, up.IsRole(), up.BasePet.career);
                    break;
            }

            // Null when no card entry has position equal to this hero's base pet id.
            up.UserEquipPet = UserEquipPets.Find(d => d.position == up.BasePet.id);
            up.coe = coe;
        }

        return petList;
    }

    public bool IsPetInit(User_pet pet)
    {
        // A pet counts as untouched only at exp 0, level 1 and grow 0, with a comma-separated
        // skill list whose first level is at most 1 and every other level 0. E.g. "1,0,0" passes
        // while "1,1,0" or "2,0,0" fail; a non-numeric entry makes Convert.ToInt32 throw.
        if (pet.exp == 0 && pet.lv == 1 && pet.grow == 0)
        {
            string[] skillLvs = pet.skill.Split(',');
            for (int i = 0; i < skillLvs.Length; i++)
            {
                string skillLv = skillLvs[i];
                int skillL = Convert.ToInt32(skillLv);
                int l;
                if (i == 0)
                {
                    l = 1;
                }
                else
                {
                    l = 0;
                }
                if (skillL > l)
                {
                    return false;
                }
            }

            return true;
        }
        return false;
    }

    /// <summary>
    ///  获取经验显示信息
    /// </summary>
    /// <param name="cur">经验</param>
    /// <param name="role">是否是主角@true:主角;@false:英雄</param>
    public ExpInfo GetExpInfo(int cur, bool role = true)
    {
        ExpInfo ei = new ExpInfo();
        // Finds the lowest level whose cumulative threshold is still above cur; the second query
        // with >= is used only when no row is strictly above.
        Base_exp be = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_exp>(
            "base_exp", role ? "exp2>" + cur : "pexp2>" + cur, " lv ASC");

        if (be == null)
        {
            be = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_exp>(
                    "base_exp", role ? "exp2>=" + cur : "pexp2>=" + cur, " lv ASC");
        }
        // At the level cap with cur at or past its threshold the bar is shown full.
        if (be.lv == GameConfig.PET_LV_MAX && cur >= be.exp2)
        {
            ei.lv = GameConfig.PET_LV_MAX;
            ei.exp = ei.max = be.exp;
            return ei;
        }
        // Example: thresholds 100 at level 2 and 250 at level 3, with 150 needed for level 3, and
        // cur 180. The query finds level 3, so lv becomes 2, max 150 and exp 180 - 100 = 80.
        if (be.lv <= GameConfig.PET_LV_MAX + 1)
        {
            ei.lv = be.lv - 1;
            ei.max = role ? be.exp : be.pexp;

            be = ListBaseExp.Find(d => d.lv == ei.lv);

            ei.exp = cur - (role ? be.exp2 : be.pexp2);
        }
        else
        {
            // Rows beyond the cap are clamped to the cap, with a full bar sized by the row one
            // level above it.
            ei.lv = GameConfig.PET_LV_MAX;

            be = ListBaseExp.Find(d => d.lv == ei.lv + 1);

            ei.exp = ei.max = role ? be.exp : be.pexp;
        }

        return ei;
    }

    /// <summary>
    /// 获得格式化的宠物经验
    /// </summary>
    /// <param name="pet">宠物</param>
    /// <param name="limitLv">上限等级</param>
    /// <returns></returns>
    public int[] GetFormatPetExp(User_pet pet, int limitLv = -1)
    {
        bool isRole = pet.IsRole();
        int curExp = pet.exp;
        int curLv = pet.lv;
        int maxLevel = GameConfig.PET_LV_MAX;
        // The cap is taken from the row whose level equals PET_LV_MAX, so the same value results
        // when that row exists.
        maxLevel = ListBaseExp.Find(d => d.lv == maxLevel).lv;

        if (limitLv == -1)
        {
            int nextLv = curLv + 1;
            nextLv = nextLv > maxLevel ? maxLevel : nextLv;

            Base_exp nextBe = ListBaseExp.Find(d => d.lv == nextLv);
            return new int[]{
                        curExp,
                        isRole ? nextBe.exp : nextBe.pexp
                    };
        }
        else
        {
            // With a limit below the current level the bar is sized for limitLv + 1; e.g. limit 50
            // at level 60 reads row 51.
            if (curLv > limitLv)
            {

                int nextLv = limitLv + 1;
                nextLv = nextLv > maxLevel ? maxLevel : nextLv;
                Base_exp nextBe = ListBaseExp.Find(d => d.lv == nextLv);
                return new int[]{
                        curExp,
                        isRole ? nextBe.exp : nextBe.pexp
                    };
            }
            else if (curLv == limitLv)
            {
                int nextLv = limitLv + 1;
                nextLv = nextLv > maxLevel ? maxLevel : nextLv;
                Base_exp nextBe = ListBaseExp.Find(d => d.lv == nextLv);
                return new int[]{
                        curExp,
                        isRole ? nextBe.exp : nextBe.pexp
                    };
            }
            else if (curLv < limitLv)
            {
                // Below the limit the bar is sized for the pet's real next level, as when no limit
                // is given.
                int nextLv = curLv + 1;
                nextLv = nextLv > maxLevel ? maxLevel : nextLv;
                Base_exp nextBe = ListBaseExp.Find(d => d.lv == nextLv);
                return new int[]{
                        curExp,
                        isRole ? nextBe.exp : nextBe.pexp
                    };
            }
        }

        return null;
    }

    /// <summary>
    /// 成就经验
    /// </summary>
    public int GetAchieveLvExp(int lv, bool isRole)
    {
        // Returns the cumulative threshold of exactly this level for the role or for heroes, or 0
        // when the table has no such level.
        Base_exp be = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_exp>(
            "base_exp", "lv = " + lv);

        if (be != null)
        {
            return isRole ? be.exp2 : be.pexp2;
        }

        return (0);
    }

    // ** 角色技能
    private List<Base_skill_open> listBso = null;


    /// <summary>
    /// Loaded without a condition argument, unlike the other cached tables.
    /// </summary>
    public List<Base_skill_open> ListBaseSkillOpen
    {
        get
        {
            if (listBso == null)
            {
                listBso = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_skill_open>("base_skill_open");
            }
            return listBso;
        }
    }

    // 技能排序优先级枚举
    public int SortSkills(User_skill x, User_skill y)
    {
        return x.BSkill.sort.CompareTo(y.BSkill.sort);
    }

    /// <summary>
    /// Tells whether any skill of this pet can be levelled now; the main role and heroes use
    /// separate rules chosen by version settings.
    /// </summary>
    public bool IsPetCanUpgradeSkills(User_pet up, long gold = -1, bool inCludeStudy = true)
    {
        List<User_skill> uss = up.Skills;
        bool isRole = up.IsRole();
        bool isCan = false;
        int curLv = up.lv;
        if (isRole)
        {
            switch (VersionInit.Instance.versionVo.skillType)
            {
                case VersionEnum.SkillType.NORMAL:
                    // NORMAL role rule: the user needs skill points left, and a learned skill
                    // qualifies when its next level is within the configured cap and has a
                    // skill-level row whose role level is reached.
                    if (DataPort.user.GetUser().skillNum > 0)
                    {
                        for (int i = 0; i < uss.Count; i++)
                        {
                            User_skill us = uss[i];
                            if (us.lv > 0 && us.lv + 1 <= DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 0))
                            {
                                Base_skill_lv bs = ListBaseSkillLv.Find(
                                    d => us.BSkill.sort == d.sort && d.lv == us.lv + 1);
                                if (bs != null && bs.roleLv <= DataPort.user.GetUser().lv)
                                {
                                    isCan = true;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case VersionEnum.SkillType.PATEMPEST:
                    // PATEMPEST role rule: isCan is set only for a learned skill when inCludeStudy
                    // is false and IsRoleUpgradeSkillMatEnough returns -1 for it.
                    for (int i = 0; i < uss.Count; i++)
                    {
                        User_skill us = uss[i];
                        if (inCludeStudy && us.lv > 0)
                        {
                            continue;
                        }

                        if (IsRoleUpgradeSkillMatEnough(up, us)[0] == -1)
                        {
                            if (!inCludeStudy && us.lv > 0)
                            {
                                isCan = true;
                                break;
                            }
                        }
                    }
                    break;
            }
        }
        else
        {
            for (int i = 0; i < uss.Count; i++)
            {
                User_skill us = uss[i];
                Base_skill bs = us.BSkill;
                // The hero's opening row for this skill is the one with the same sort and type 1;
                // its lv is compared with the hero's grow.
                Base_skill_open bso = ListBaseSkillOpen.Find(d => d.sort == bs.sort && d.type == 1);

                switch (VersionInit.Instance.versionVo.heroSkillType)
                {
                    case VersionEnum.HeroSkillType.NORMAL:
                        if (us.lv > 0 && up.grow >= bso.lv && us.lv < DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 1))
                        {
                            // A gold value of -1 skips the cost check, so the first learned skill
                            // below the cap already gives true.
                            if (gold == -1)
                            {
                                return true;
                            }

                            Base_skill_lvup bslp = ListBaseSkillLvUp.Find(d => d.lv == us.lv + 1);

                            // skillCost lists one gold price per skill position; e.g.
                            // "100,200,300" with sort 2 gives 200.
                            string skillCost = StringExtensions.ToArray(bslp.skillCost, ',')[bs.sort - 1];
                            int skillGold = int.Parse(skillCost);
                            if (gold >= skillGold)
                            {
                                isCan = true;
                                break;
                            }
                        }
                        break;
                    case VersionEnum.HeroSkillType.CAREER:
                        if (us.lv > 0 && up.grow >= bso.lv && us.lv < DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 1))
                        {
                            // The CAREER rule needs the hero's level above the skill's level; the
                            // first skill that fails this ends the whole check with false.
                            if (up.lv <= us.lv)
                            {
                                return false;
                            }
                            // In CAREER mode the cost row must also match the hero's career, and
                            // the user's own gold is used instead of the gold argument.
                            Base_skill_lvup bslp = ListBaseSkillLvUp.Find(d => d.lv == us.lv + 1 && d.career == up.BasePet.career);
                            string skillCost = StringExtensions.ToArray(bslp.skillCost, ',')[bs.sort - 1];
                            int skillGold = int.Parse(skillCost);
                            bool isGoldEnough = DataPort.user.GetUser().gold >= skillGold;
                            bool isMatEnough = IsPetSkillMatEnough(bslp, us.BSkill.sort - 1);
                            if (isGoldEnough && isMatEnough)
                            {
                                isCan = true;
                                break;
                            }
                        }
                        break;
                }

            }
        }
        return isCan;
    }

    private bool IsPetSkillMatEnough(Base_skill_lvup bslp, int index)
    {
        // DicCost holds one "key:count" entry per skill position; the count after the colon is
        // compared with what the player owns of that key.
        string cost = bslp.DicCost[index];
        int needNum = Func.str2NumberInt(cost.ToArray(':')[1], NumberStyles.Any);
        int hasNum = DataPort.item.GetUserHasNum(cost);
        // Owning none of the item fails even when the required count is 0.
        if (hasNum == 0 || hasNum < needNum)
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// 获取所有英雄的综合战力
    /// </summary>
    /// <returns></returns>
    public int GetAllHeroPetFight()
    {

        // Sums FightPowerAtFightLv over owned heroes with level above 0, leaving out the main
        // role.
        int fgt = 0;

        for (int i = 0; i < queueNotSort.Count; i++)
        {
            if (queueNotSort[i].lv > 0 && queueNotSort[i].IsRole() == false)
            {
                fgt += queueNotSort[i].FightPowerAtFightLv;
            }
        }

        return fgt;
    }

    /// <summary>
    /// 是否可以学习技能
    /// </summary>
    /// <param name="pet"></param>
    /// <returns></returns>
    public bool IsPetCanStudySkill(User_pet pet, long money = -1)
    {
        // Only the main role learns skills here; every other pet gets false.
        if (!pet.IsRole())
        {
            return false;
        }

        bool isCan = false;
        switch (VersionInit.Instance.versionVo.skillType)
        {
            case VersionEnum.SkillType.NORMAL:
                // NORMAL: with skill points left, any unlearned skill whose level-1 row needs a
                // role level the user has reached is enough.
                if (DataPort.user.GetUser().skillNum > 0)
                {
                    for (int j = 0; j < pet.Skills.Count; j++)
                    {
                        User_skill us = pet.Skills[j];
                        Base_skill bs = us.BSkill;

                        if (us.lv == 0)
                        {
                            Base_skill_lv bsl = ListBaseSkillLv.Find(
                                d => d.sort == bs.sort && d.lv == us.lv + 1);
                            if (DataPort.user.GetUser().lv >= bsl.roleLv)
                            {
                                isCan = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    isCan = false;
                }
                break;
            case VersionEnum.SkillType.PATEMPEST:
                List<User_skill> uskList = pet.Skills;
                for (int j = 0; j < uskList.Count; j++)
                {
                    // PATEMPEST: any skill for which IsPetCanStudyCurSkill returns -1 is enough.
                    if (IsPetCanStudyCurSkill(pet, uskList[j])[0] == -1)
                    {
                        isCan = true;
                        break;
                    }
                }
                break;

        }

        return isCan;
    }

    /// <summary>
    /// 英雄能否学习技能
    /// </summary>
    /// <param name="up">玩家武将</param>
    /// <param name="us">当前&学习技能 lv=0</param>
    /// <returns></returns>
    public int[] IsPetCanStudyCurSkill(User_pet up, User_skill us)
    {
        // A skill already learned returns {0}, the default element of new int[1].
        if (us.lv > 0)
        {
            return new int[1];
        }
        else if (us.lv == 0)
        {
            // The opening rule for learning is the row with the same sort and type 0; without such
            // a row the method falls through to -1.
            Base_skill_open bso = ListBaseSkillOpen.Find(d => d.sort == us.BSkill.sort && d.type == 0);
            if (bso != null)
            {
                //存在前置依赖
                bool isdepend = bso.IsHavePrevCondition();
                //存在
                bool hasPrevCondition = IsPetCanStudyCurSkill(up, bso);
                //获取升级要消耗材料的列表
                int[] overMats = IsRoleUpgradeSkillMatEnough(up, us);

                // A failed prerequisite returns 1 when the skill depends on other skills and 2
                // when it depends only on the level. Material codes are mapped as 0 and 1 (gold)
                // to 4, 2 (items) to 3 and 3 (role level) to 2.
                if (isdepend)
                {
                    //存在前置依赖的并且前置没有学习过技能 
                    if (!hasPrevCondition)
                    {
                        // The prerequisite test runs before the material codes, so a missing
                        // prerequisite hides any shortage of materials.
                        return new int[] { 1 };
                    }
                }
                else
                {
                    //没有前置技能依赖并且未达到英雄阶级 
                    if (!hasPrevCondition)
                    {
                        return new int[] { 2 };
                    }

                }

                if (overMats[0] == 0 || overMats[0] == 1)
                {
                    return new int[] { 4 };
                }

                if (overMats[0] == 2)
                {
                    return new int[] { 3 };
                }

                if (overMats[0] == 3)
                {
                    return new int[] { 2 };
                }

            }
        }



        // -1 means the skill can be learned now.
        return new int[] { -1 };
    }

    /// <summary>
    /// 玩家武将能否满足学习条件
    /// </summary>
    /// <param name="up"></param>
    /// <param name="bso"></param>
    /// <returns></returns>
    public bool IsPetCanStudyCurSkill(User_pet up, Base_skill_open bso)
    {
        // Returns true only when the pet's level reaches the opening level and every listed
        // prerequisite skill the pet has is at or above its required level.
        if (bso == null)
        {
            return false;
        }

        int uplv = up.lv;//玩家等级 Th.Lv
        int sort = bso.sort;

        //是否达到技能的放进技能的武将阶 
        if (uplv < bso.lv)
        {
            return false;
        }

        if (bso.IsHavePrevCondition())
        {
            List<User_skill> uss = up.Skills;
            //是否掌握了前置技能
            foreach (KeyValuePair<int, int> kvp in bso.DicNeed)
            {
                // DicNeed maps skill sort to required level; e.g. {3:2} with sort 3 at level 1
                // fails and at level 2 passes, while a prerequisite the pet has no entry for does
                // not block.
                User_skill us = uss.Find(d => d.BSkill.sort == kvp.Key);
                if (us != null && us.lv < kvp.Value)
                {
                    return false;
                }
            }
        }


        return true;
    }

    /// <summary>
    ///玩家武将能否满足技能的升级   
    /// </summary>
    /// <param name="up">玩家武将</param>
    /// <param name="us">学习过技能的</param>
    /// <returns></returns>
    public int[] IsRoleUpgradeSkillMatEnough(User_pet up, User_skill us)
    {
        int sort = us.BSkill.sort;
        int lv = up.lv;

        int nextSkillLv = us.lv + 1;
        Base_skill_lv bsl = ListBaseSkillLv.Find(d => d.lv == nextSkillLv && d.sort == us.BSkill.sort);
        if (bsl == null)
        {
            return new int[1] { 0 };
        }
        else
        {
            if (bsl.roleLv > up.lv)
            {
                return new int[] { 3 };
            }


            // cost is a comma-separated list of "key:amount" pairs; keys containing "gold" are
            // checked against the user's gold and keys containing "i_" against bag items, while
            // other keys are not checked.
            string[] costs = StringExtensions.ToArray(bsl.cost, ',');

            for (int j = 0; j < costs.Length; j++)
            {
                string[] costitems = StringExtensions.ToArray(costs[j], ':');

                string key = costitems[0];
                int value = Func.str2NumberInt(costitems[1], NumberStyles.Any);

                if (key.Contains("gold"))
                {
                    if (value > DataPort.user.GetUser().gold)
                    {
                        return new int[] { 1 };
                    }
                }
                else if (key.Contains("i_"))
                {
                    // The item id is the part after the underscore in the key.
                    int itemId = Func.str2NumberInt(key.ToArray('_')[1], NumberStyles.Any);
                    User_item useritem = DataPort.item.GetUserBag(itemId);

                    if (useritem == null)
                    {
                        return new int[] { 2 };
                    }
                    else
                    {
                        if (useritem.num < value)
                        {
                            return new int[] { 2 };
                        }
                    }
                }
            }

        }

        return new int[] { -1 };
    }

    /// <summary>
    /// HeroPet 能否升级
    /// </summary>
    /// <param name="pet">当前选择Pet对象</param>
    /// <returns>true=》能升级</returns>
    public bool IsPetCanUpgrade(User_pet pet)
    {
        // Heroes only: a summoned hero can level while below the user's level, e.g. user 30 and
        // hero 29 gives true, hero 30 false.
        bool b = false;
        if (pet.IsRole())
        {
            return false;
        }
        if (pet.lv > 0 &&
            pet.lv < DataPort.user.GetUser().lv)
        {
            b = true;
        }
        return b;
    }

    public bool IsHasCanCallHero()
    {
        // True as soon as any loaded pet passes IsPetCanCallUp.
        int index = queueNotSort.FindIndex(d => IsPetCanCallUp(d));
        return !(index == -1);
    }
    /// <summary>
    /// 判断英雄能否召唤
    /// </summary>
    /// <param name="up"></param>
    /// <returns></returns>
    public bool IsPetCanCallUp(User_pet up)
    {
        // A pet can be summoned while its level is still 0 and its cards reach the base pet's
        // need; e.g. need 30 with 30 cards gives true.
        return up.lv == 0 && !(up.card < up.BasePet.need);
    }

    /// <summary>
    /// 英雄突破
    /// </summary>
    /// <param name="up"></param>
    /// <returns></returns>
    public bool IsPetCanRiseUp(User_pet up, int lv = -1)
    {
        // With lv left at -1 the star-up function must be open for the pet's kind; any other lv
        // skips that check and is not used otherwise.
        bool canOpenFuncRise = true;

        if (lv == -1)
        {
            bool isFuncRiseOpen = true;
            if (up.IsRole())
            {
                isFuncRiseOpen = OpenFunc.IsOpen(BtnFuncCellType.z主角升星);
            }
            else
            {
                isFuncRiseOpen = OpenFunc.IsOpen(BtnFuncCellType.y英雄升星);
            }
            if (isFuncRiseOpen)
            {
                canOpenFuncRise = true;
            }
            else
            {
                canOpenFuncRise = false;
            }
        }

        if (!canOpenFuncRise)
        {
            return false;
        }

        bool b = false;

        // The next grow grade is read from a copy with grow raised by one, so the check needs no
        // change to up's own grow value.
        User_pet uitemp = up.Copy();
        uitemp.grow++;
        Base_grow bd = uitemp.BGrow;
        if (bd != null)
        {
            // The pet's level must reach the next grade's lvLimit before its materials are looked
            // at.
            if (up.lv >= bd.lvLimit)
            {
                int g_need = 0;
                int f_need = 0;
                int m_need = 0;
                int m_need_id = 0;
                int has = 0;
                string mate = bd.material;
                // material is a comma-separated list of "key:amount"; gold is checked against the
                // user's gold, pf against the pet's cards, and i_1010 against that bag item.
                string[] mates = mate.ToArray(',');

                dicM.Clear();
                for (int j = 0; j < mates.Length; j++)
                {
                    string s = mates[j];
                    string[] split = s.ToArray(':');
                    string k = split[0];
                    int v = Convert.ToInt32(split[1]);
                    if (k == "gold")
                    {
                        g_need += v;
                    }
                    else if (k == "pf")
                    {
                        f_need += v;
                    }
                    else if (k == "i_1010")
                    {
                        m_need += v;
                        // Substring(2) drops the "i_" prefix, so "i_1010" yields item id 1010.
                        m_need_id = Convert.ToInt32(k.Substring(2));
                    }
                }

                if (m_need_id != 0)
                {
                    User_item itemm = DataPort.item.GetUserBag(m_need_id);
                    if (itemm != null)
                    {
                        has += itemm.num;
                    }
                }

                // All three amounts must be covered; an amount that was never listed stays 0 and
                // always passes.
                if (DataPort.user.GetUser().gold >= g_need &&
                    up.card >= f_need &&
                    has >= m_need)
                {
                    b = true;
                }
                else
                {
                    b = false;
                }
            }
        }
        else
        {
            b = false;
        }
        return b;
    }

    public bool IsRoleMainSkillFull()
    {
        // Compares the user's skillCount with the skillMaxTime of the user's VIP row.
        Base_vip vip = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
        if (DataPort.user.data.skillCount >= vip.skillMaxTime)
        {
            return true;
        }
        return false;
    }

    //检查是否可以装备符文
    public bool IsCanEquipRune(User_pet up)
    {
        Base_runeUpgrade runeUpgrade = null;
        // The rune-upgrade row for the next upgrade step is looked up by base pet type in PER_POS
        // mode and by pid in PER_HERO mode; with no row, or any other rune type, the answer is
        // false.
        if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.PER_POS)
        {
            runeUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(up.upgrade + 1, up.BasePet.type);
        }
        else if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.PER_HERO)
        {
            runeUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(up.upgrade + 1, up.pid);
        }
        if (runeUpgrade == null)
        {
            return false;
        }
        // Six slots are checked, so up.rune and runeIdList need at least six entries.
        int slotNum = 6;
        User_rune ur = null;
        Base_rune runeB = null;
        int needNum = 0;

        for (int i = 0; i < slotNum; i++)
        {
            // A slot qualifies when it is empty ("0"), the pet is summoned, the player holds
            // enough of that slot's rune and the pet's level reaches the rune's level; the first
            // such slot gives true.
            if (up.rune[i].Equals("0") && up.lv > 0)//如果符文槽为0，且武将不是待召唤状态
            {
                ur = DataPort.rune.getUserRune(runeUpgrade.runeIdList[i]);
                needNum = DataPort.rune.GetNeedRuneNum(i, up);

                runeB = DataPort.rune.SelectFirstBase(runeUpgrade.runeIdList[i]);
                if (runeB != null && ur != null && needNum <= ur.num && up.lv >= runeB.lv)
                {
                    return true;
                }

            }
        }
        return false;
    }

    /// <summary>
    /// Applies the same rules as IsCanEquipRune to the single slot at index.
    /// </summary>
    public bool IsSlotCanEquipRun(User_pet up, int index)
    {
        Base_runeUpgrade runeUpgrade = null;
        if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.PER_POS)
        {
            runeUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(up.upgrade + 1, up.BasePet.type);
        }
        else if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.PER_HERO)
        {
            runeUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(up.upgrade + 1, up.pid);
        }
        if (runeUpgrade == null)
        {
            return false;
        }


        User_rune ur = null;
        Base_rune runeB = null;
        int needNum = 0;

        if (up.rune[index].Equals("0") && up.lv > 0)//如果符文槽为0，且武将不是待召唤状态
        {
            ur = DataPort.rune.getUserRune(runeUpgrade.runeIdList[index]);
            needNum = DataPort.rune.GetNeedRuneNum(index, up);

            runeB = DataPort.rune.SelectFirstBase(runeUpgrade.runeIdList[index]);
            if (runeB != null && ur != null && needNum <= ur.num && up.lv >= runeB.lv)
            {
                return true;
            }

        }
        return false;
    }

    //检查是否可以装备宝珠
    public bool IsPetCanEquipGem(User_pet up)
    {
        // Only pets whose IsFormation is true are checked.
        if (!up.IsFormation())
        {
            return false;
        }

        // Each godGem entry is a comma-separated list of gem ids for one god slot; 0 marks an
        // empty hole.
        string[] curGodArr = up.godGem;
        bool isCan = false;
        for (int i = 0; i < curGodArr.Length; i++)
        {
            string[] curGod = StringExtensions.ToArray(curGodArr[i], ',');
            bool hasCan = IsCanEquipGem(up, curGod, i);
            if (hasCan)
            {
                isCan = true;
                break;
            }
        }

        return isCan;
    }

    public bool IsCanEquipGem(User_pet up, string[] curGod, int index)
    {
        int gnum = curGod.Length;
        List<User_gem> userGemList;
        // A hole can take a gem when it is empty, its OpenNeed entry is reached by the pet's
        // upgrade value and the player owns any gem of the god's gem type.
        Base_god bg = DataPort.pet.SelectFirstBaseGod(index + 1);
        for (int j = 0; j < gnum; j++)
        {

            if (int.Parse(curGod[j]) == 0 && int.Parse(bg.OpenNeed[j]) <= up.upgrade)
            {
                userGemList = DataPort.gem.GetTypeUserGem(bg.gem);
                if (userGemList.Count > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same test as the other overload but reads the holes from up.godGem and returns false when no
    /// base_god row exists.
    /// </summary>
    public bool IsCanEquipGem(User_pet up, int indexGod)
    {
        if (!up.IsFormation())
        {
            return false;
        }

        string[] curGod = StringExtensions.ToArray(up.godGem[indexGod], ',');
        Base_god bg = DataPort.pet.SelectFirstBaseGod(indexGod + 1);
        List<User_gem> ugrd;

        int gnum = curGod.Length;
        for (int j = 0; j < gnum; j++)
        {

            if (bg != null && int.Parse(curGod[j]) == 0 && int.Parse(bg.OpenNeed[j]) <= up.upgrade)
            {
                ugrd = DataPort.gem.GetTypeUserGem(bg.gem);
                if (ugrd.Count > 0)
                {

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks the first three holes of one god slot and returns true at the first that can be
    /// improved.
    /// </summary>
    public bool IsCanGemUpLv(User_pet up, int indexGod)
    {
        for (int j = 0; j < 3; j++)
        {
            if (IsCanGemUpLv(up, indexGod, j))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsCanGemUpLv(User_pet up, int indexGod, int indexGem)
    {
        if (!up.IsFormation())
        {
            return false;
        }

        string[] curGod = StringExtensions.ToArray(up.godGem[indexGod], ',');
        User_gem ugrd;

        // Only a filled hole (id > 0) can be improved; an empty hole gives false.
        int id = int.Parse(curGod[indexGem]);
        if (id > 0)
        {

            // With no next stone the gem cannot be improved; otherwise any owned gem of the same
            // type and higher quality gives true.
            User_gem equipGem = DataPort.gem.GetNewUserGem(id, 1);
            if (equipGem.BaseGem.nextStoneID == 0)
            {
                return false;
            }

            List<User_gem> bgList = DataPort.gem.GetAllUserGem().FindAll(
                d => d.num > 0 && d.BaseGem.quality > equipGem.BaseGem.quality && d.BaseGem.type == equipGem.BaseGem.type
                );

            if (bgList.Count > 0)
            {
                return true;
            }

            ugrd = DataPort.gem.GetUserGemByGid(id);
            if (ugrd != null)
            {
                // Without such a gem, two or more copies of the equipped id, or owning the next
                // stone, also give true.
                if (ugrd.num >= 2)
                {
                    if (ugrd.BaseGem.nextStoneID != 0)
                    {
                        return true;
                    }
                }
                else
                {
                    if (ugrd.BaseGem.nextStoneID != 0)
                    {
                        ugrd = DataPort.gem.GetUserGemByGid(ugrd.BaseGem.nextStoneID);
                        if (ugrd != null)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 能否宝珠升级
    /// </summary>
    /// <param name="up"></param>
    /// <returns></returns>
    public bool IsPetGemUpLv(User_pet up)
    {
        if (!up.IsFormation())
        {
            return false;
        }

        // Runs the hole test of IsCanGemUpLv across every god slot and hole; an equipped gem with
        // no next stone ends the whole scan with false, so holes after it are not looked at.
        string[] godgem = up.godGem;
        for (int k = 0; k < godgem.Length; k++)
        {
            string[] curGod = StringExtensions.ToArray(godgem[k], ',');
            User_gem ugrd;

            for (int j = 0; j < curGod.Length; j++)
            {
                int id = int.Parse(curGod[j]);
                if (id > 0)
                {
                    User_gem equipGem = DataPort.gem.GetNewUserGem(id, 1);
                    if (equipGem.BaseGem.nextStoneID == 0)
                    {
                        return false;
                    }

                    List<User_gem> bgList = DataPort.gem.GetAllUserGem().FindAll(
                        d => d.num > 0 && d.BaseGem.quality > equipGem.BaseGem.quality && d.BaseGem.type == equipGem.BaseGem.type
                        );

                    if (bgList.Count > 0)
                    {
                        return true;
                    }

                    ugrd = DataPort.gem.GetUserGemByGid(id);
                    if (ugrd != null)
                    {
                        if (ugrd.num >= 2)
                        {
                            if (ugrd.BaseGem.nextStoneID != 0)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (ugrd.BaseGem.nextStoneID != 0)
                            {
                                ugrd = DataPort.gem.GetUserGemByGid(ugrd.BaseGem.nextStoneID);
                                if (ugrd != null)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    public bool IsGodCanUpgrade(User_pet _up)
    {
        if (!_up.IsFormation())
        {
            return false;
        }

        // True when any god slot of the pet passes the per-slot check.
        for (int j = 0; j < _up.god.Length; j++)
        {
            if (IsGodCanUpgrade(_up, j))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsGodCanUpgrade(User_pet _up, int _index)
    {
        if (!_up.IsFormation())
        {
            return false;
        }

        // god entries hold a grade level; level 0 is not handled here but by IsPetGodCanUpgrade.
        int lv = int.Parse(_up.god[_index]);
        int remains = lv % 10;

        if (lv > 0)
        {
            int level = int.Parse(_up.god[_index]);
            int nextLevel = int.Parse(_up.god[_index]) + 1;
            Base_god_grade bg_now = ListGodGrade.Find(d => d.lv == level);

            Base_god_grade bg_next = ListGodGrade.Find(d => d.lv == nextLevel);
            // Needs a row for the next level and a current row with isUpdate non-zero.
            if (bg_next == null)
            {
                return false;
            }

            if (bg_now.isUpdate == 0)
            {
                return false;
            }

            //升级    
            CommonCellData ccd = new CommonCellData(bg_now.upGradeItem);
            User_item useritem = DataPort.item.GetUserBag(ccd.baseId);
            if (useritem != null &&
                useritem.num >= ccd.num &&
                bg_now.petLv <= _up.lv)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsPetGodCanUpgrade(User_pet up)
    {
        if (!up.IsFormation())
        {
            return false;
        }

        // Checks the first four god slots and returns true at the first that can be opened.
        for (int i = 0; i < 4; i++)
        {
            if (IsPetGodCanUpgrade(up, i))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsPetGodCanUpgrade(User_pet up, int index)
    {
        if (!up.IsFormation())
        {
            return false;
        }

        // Only a slot still at level 0 qualifies, and only when the level-0 row has isUpdate 0; it
        // is then paid with gold instead of items.
        int lv = int.Parse(up.god[index]);
        if (lv != 0)
        {
            return false;
        }

        int hlv = DataPort.user.Role.lv;

        int level = int.Parse(up.god[index]);
        int nextLevel = int.Parse(up.god[index]) + 1;
        Base_god_grade bg_now = ListGodGrade.Find(d => d.lv == level);
        Base_god_grade bg_next = ListGodGrade.Find(d => d.lv == nextLevel);

        if (bg_next == null)
        {
            return false;
        }

        if (bg_now.isUpdate != 0)
        {
            return false;
        }


        //升级    
        if (DataPort.user.GetUser().gold >= bg_now.needGold &&
            bg_now.petLv <= up.lv)
        {
            return true;
        }
        return false;
    }



    /// <summary>
    /// 检查是否可以升级符文
    /// 红点用
    /// </summary>
    /// <returns></returns>
    public bool ChectEquipRuneed()
    {
        // True once any pet has an upgrade above 0 or any rune slot holding something other than
        // "0".
        int num = queueNotSort.Count;
        for (int i = 0; i < num; i++)
        {
            if (queueNotSort[i].upgrade > 0)
            {
                return true;
            }
            int numi = queueNotSort[i].rune.Length;
            for (int j = 0; j < numi; j++)
            {
                if (!queueNotSort[i].rune[j].Equals("0"))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 检查是否有宝珠开孔
    /// </summary>
    /// <returns></returns>
    public bool ChectHeroPetGodUped()
    {
        // True once any pet has any god slot other than "0".
        int num = queueNotSort.Count;
        for (int i = 0; i < num; i++)
        {
            int numi = queueNotSort[i].god.Length;
            for (int j = 0; j < numi; j++)
            {
                if (!queueNotSort[i].god[j].Equals("0"))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool HasGetWayRune()
    {
        // True when some formation pet has an empty rune slot the player cannot fill from stock
        // while a way to obtain that rune, checked with the key "f_" plus the rune id, is open.
        int num = queueNotSort.Count;

        User_pet up = null;
        int numi = 0;
        Base_runeUpgrade runeUpgrade = null;

        for (int i = 0; i < num; i++)
        {
            up = queueNotSort[i];
            numi = up.rune.Length;

            if (up.position > 0)
            {
                if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.PER_POS)
                {
                    runeUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(up.upgrade + 1, up.BasePet.type);
                }
                else if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.PER_HERO)
                {
                    runeUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(up.upgrade + 1, up.pid);
                }
                if (runeUpgrade == null)
                {
                    continue;
                }

                int need = 0;
                bool isHaveEnough = false;


                for (int j = 0; j < numi; j++)
                {
                    Base_rune br = DataPort.rune.SelectFirstBase(runeUpgrade.runeIdList[j]);
                    // The player's stock is looked up only when the base rune row exists.
                    User_rune userRune = br == null ? null : DataPort.rune.getUserRune(br.id);
                    if (up.rune[j].Equals("0"))
                    {
                        need = DataPort.rune.GetNeedRuneNum(j, up);
                        isHaveEnough = false;

                        if (userRune != null && userRune.num > 0 && need <= userRune.num)
                        {

                            isHaveEnough = true;
                        }

                        if (!isHaveEnough)
                        {
                            if (DataPort.getWay.GetDataOpenCopy("f_" + br.id))
                            {

                                return true;
                            }

                        }
                    }
                }
            }
        }

        return false;
    }

    public bool StartFightCheckFormation(FormationType formationType, Action enter, Action cancel)
    {
        // When fewer than three pets are in the chosen formation and more summoned pets exist, a
        // dialog is shown and true is returned, leaving the next step to the enter or cancel
        // callbacks. Otherwise false is returned and no dialog appears.
        List<User_pet> formationPets = DataPort.pet.GetUserPetsInPosition(formationType);
        //判断阵容中的的武将是否充满,如果没有充满阵容中的英雄，就去查看没有在阵容中的武将可以充满阵容英雄，
        //如果可以充满阵容英雄就提示充满，否则直接进行战斗
        List<User_pet> listPet = DataPort.pet.GetAllUserPet().FindAll(p => p.lv > 0);
        int fornum = formationPets.Count;
        if (fornum < 3)
        {
            if (listPet.Count > fornum)
            {
                TipDialogVo tdvo = new TipDialogVo();
                tdvo.content = Language.Get(46019);
                tdvo.isAnswer = true;
                tdvo.enterBtnName = Language.Get(6);
                tdvo.cancelBtnName = Language.Get(46020);
                tdvo.onEnter = enter;
                tdvo.onCancel = cancel;
                DataPort.tip.ViewDialog(tdvo);
                return true;
            }
        }
        return false;
    }

    public List<HeroPetCardSort> GetPetSort()
    {
        List<HeroPetCardSort> list = new List<HeroPetCardSort>();
        // This local list holds only base pets with lead 0; it hides the listBase field inside
        // this method.
        List<Base_pet> listBase = DataPort.pet.ListBase.FindAll(d => d.lead == 0);
        int i = 0;
        int heroNum = listBase.Count;
        User_pet up = null;
        HeroPetCardSort item;
        for (i = 0; i < heroNum; i++)
        {
            //add  
            up = DataPort.pet.GetUserPetPID(listBase[i].id);
            item = new HeroPetCardSort();
            if (up != null)
            {
                // Sort groups: 1 can be summoned, 2 in the formation, 3 owned, 4 plus the base
                // sortId for the rest, which also covers heroes the player has no entry for.
                if (up.position > 0)
                {
                    item.sortId = 2;//上阵
                }
                else if (up.lv > 0)
                {
                    item.sortId = 3;//在背包
                }
                else if (up.card >= listBase[i].need)
                {
                    item.sortId = 1;//可召唤
                }
                else
                {
                    item.sortId = 4 + listBase[i].sortId;//碎片数少
                }
                item.userPet = up;
                item.basePet = listBase[i];
                item.sortQuality = listBase[i].quality;
                item.sortBaseId = listBase[i].id;
                list.Add(item);
            }
            else
            {
                item.sortId = 4 + listBase[i].sortId;//碎片数少
                item.userPet = null;
                item.basePet = listBase[i];
                item.sortQuality = listBase[i].quality;
                item.sortBaseId = listBase[i].id;
                list.Add(item);
            }
        }

        //*上阵 *可召唤 *背包  以上3个排序方式为品质-->ID  另外两个为碎片数量-->ID *碎片不足
        //综力排序
        list.Sort((x, y) =>
        {
            if (x.sortId == y.sortId)
            {
                if (x.sortQuality == y.sortQuality)
                {
                    return x.sortBaseId.CompareTo(y.sortBaseId);
                }
                // Negating the comparison orders quality from high to low; equal quality falls
                // back to ascending base id. E.g. in one group quality 5 comes before 4, and two
                // quality-5 heroes are ordered by lower id first.
                return -x.sortQuality.CompareTo(y.sortQuality);
            }
            return x.sortId.CompareTo(y.sortId);
        });

        return list;
    }

    /// <summary>
    /// 更新阵容中英雄的战力 - 综力
    /// </summary>
    public void UpdateFormationFight()
    {
        List<User_pet> pets = DataPort.pet.GetUserPetsInPosition();
        for (int i = 0, max = pets.Count; i < max; i++)
        {
            DataPort.pet.UpdateAllUserPet(pets[i].pid);
        }
    }

    /// <summary>
    /// 获取神器职业
    /// </summary>
    public int GetArtifactCareer(Base_pet bp)
    {
        // A base pet with lead above 0 is given career 0; others keep their own career.
        if (bp.lead > 0)
        {
            return 0;
        }
        return bp.career;
    }

    /// <summary>
    /// 获取星级文字
    /// </summary>
    public string GetStarInfo(string grow)
    {
        // phase must be 1 to 4 to pick one of the four localized labels, followed by the star
        // count and a closing label; e.g. phase 2 and star 3 give label two, then "3", then the
        // closing text.
        int tGrow = int.Parse(grow);
        Base_grow bd = ListBaseGrow.Find(d => d.grow == tGrow);
        string[] phase = new string[] { Language.Get(47007), Language.Get(47008), Language.Get(47022), Language.Get(47010) };
        return phase[bd.phase - 1] + bd.star + Language.Get(47023);
    }

    #region 羁绊加成

    public Dictionary<string, Property> GetLadderPosAddProperty(List<User_pet> listMe, List<User_pet> listEnemy)
    {
        // Keys are "L" or "R" followed by a pid; an empty dictionary is returned while the fetter
        // function is closed.
        Dictionary<string, Property> pro = new Dictionary<string, Property>();

        if (!OpenFunc.IsOpen(BtnFuncCellType.y英雄羁绊))
        {
            return pro;
        }

        //英雄pidStr
        string leftPidStr = GetPidStr(listMe);
        string rightPidStr = GetPidStr(listEnemy);

        // NORMAL matches each side's restraint lists against the other side's pids, while GROUP
        // matches each side against its own pids.
        if (VersionInit.Instance.versionVo.fetterType == VersionEnum.FetterType.NORMAL)
        {
            //左边克制
            pro = CurPosAddProperty(rightPidStr, "L", "R", listMe, listEnemy, pro);
            //右边克制
            pro = CurPosAddProperty(leftPidStr, "R", "L", listEnemy, listMe, pro);
        }
        else if (VersionInit.Instance.versionVo.fetterType == VersionEnum.FetterType.GROUP)
        {
            //左边克制
            pro = CurPosAddPropertyGroup(leftPidStr, "L", "R", listMe, listEnemy, pro);
            //右边克制
            pro = CurPosAddPropertyGroup(rightPidStr, "R", "L", listEnemy, listMe, pro);
        }

        return pro;
    }

    private Dictionary<string, Property> CurPosAddProperty(string restraintPidStr, string restraintL, string restraintR,
        List<User_pet> listUserPetL, List<User_pet> listUserPetR, Dictionary<string, Property> _pro)
    {

        // For each pet on the L list with a restraint id, the first listed pid found in
        // restraintPidStr decides who receives the bonus, and the break stops at that match.
        int leftNum = listUserPetL.Count;
        for (int i = 0; i < leftNum; i++)
        {
            if (string.IsNullOrEmpty(listUserPetL[i].BasePet.restraintid))
            {
                continue;
            }

            Base_fetters_restraint bfr = DataPort.fetter.ListFettersRestraint.Find(d => d.id == int.Parse(listUserPetL[i].BasePet.restraintid));

            string[] restraintPid = StringExtensions.ToArray(bfr.pid, ',');

            int restraintLen = restraintPid.Length;
            Property pp = new Property();
            // The bonus is parsed from the restraint row's prop with the "%" flag.
            pp.InitValueFromJson(bfr.prop, "%", true, false);


            for (int j = 0; j < restraintLen; j++)
            {
                if (restraintPidStr.Contains(restraintPid[j]))
                {
                    // type 0/type2 0 rewards this pet, type 0/type2 1 the matched pid on the other
                    // side, type 1/type2 0 every pet on the L side, and any other pair every pet
                    // on the R side.
                    if (bfr.type == 0 && bfr.type2 == 0)
                    {
                        // First insertion stores pp itself; later hits add to the stored value and
                        // mark it as a rate bonus.
                        if (_pro.ContainsKey(restraintL + listUserPetL[i].pid))
                        {
                            _pro[restraintL + listUserPetL[i].pid] += pp;
                            _pro[restraintL + listUserPetL[i].pid]._isUpRate = true;
                        }
                        else
                        {
                            _pro[restraintL + listUserPetL[i].pid] = pp;
                        }

                    }
                    else if (bfr.type == 0 && bfr.type2 == 1)
                    {
                        if (_pro.ContainsKey(restraintR + restraintPid[j]))
                        {
                            _pro[restraintR + restraintPid[j]] += pp;
                            _pro[restraintR + restraintPid[j]]._isUpRate = true;
                        }
                        else
                        {
                            _pro[restraintR + restraintPid[j]] = pp;
                        }
                    }
                    else if (bfr.type == 1 && bfr.type2 == 0)
                    {
                        int jn = listUserPetL.Count;
                        for (int l = 0; l < jn; l++)
                        {
                            if (_pro.ContainsKey(restraintL + listUserPetL[l].pid))
                            {
                                _pro[restraintL + listUserPetL[l].pid] += pp;
                                _pro[restraintL + listUserPetL[l].pid]._isUpRate = true;
                            }
                            else
                            {
                                _pro[restraintL + listUserPetL[l].pid] = pp;
                            }
                        }
                    }
                    else
                    {
                        int jn = listUserPetR.Count;
                        for (int l = 0; l < jn; l++)
                        {
                            if (_pro.ContainsKey(restraintR + listUserPetR[l].pid))
                            {
                                _pro[restraintR + listUserPetR[l].pid] += pp;
                                _pro[restraintR + listUserPetR[l].pid]._isUpRate = true;
                            }
                            else
                            {
                                _pro[restraintR + listUserPetR[l].pid] = pp;
                            }
                        }
                    }
                    break;
                }
            }
        }
        return _pro;
    }

    // 英雄--显示规则
    private Dictionary<string, Property> CurPosAddPropertyGroup(string restraintPidStr, string restraintL, string restraintR,
                                    List<User_pet> listUserPetL, List<User_pet> listUserPetR, Dictionary<string, Property> _pro)
    {
        // GROUP rule: a restraint applies only when every pid it lists appears in restraintPidStr,
        // counted in index.
        int leftNum = listUserPetL.Count;
        for (int i = 0; i < leftNum; i++)
        {
            if (string.IsNullOrEmpty(listUserPetL[i].BasePet.restraintid))
            {
                continue;
            }

            Base_fetters_restraint bfr = DataPort.fetter.ListFettersRestraint.Find(d => d.id == int.Parse(listUserPetL[i].BasePet.restraintid));

            string[] restraintPid = StringExtensions.ToArray(bfr.pid, ',');

            int restraintLen = restraintPid.Length;
            Property pp = new Property();
            pp.InitValueFromJson(bfr.prop, "%", true, false);
            int index = 0;
            for (int j = 0; j < restraintLen; j++)
            {
                if (restraintPidStr.Contains(restraintPid[j]))
                {
                    index++;
                }
            }

            if (index >= restraintLen)
            {
                // type2 0 rewards the L side: type 0 adds to each listed pid and to this pet, type
                // 1 to every L pet, and types 2, 3 and 4 only to L pets of career 1, 2 and 3.
                if (bfr.type2 == 0)
                {
                    if (bfr.type == 0)
                    {

                        int jn = restraintPid.Length;
                        for (int l = 0; l < jn; l++)
                        {
                            if (_pro.ContainsKey(restraintL + restraintPid[l]))
                            {
                                _pro[restraintL + restraintPid[l]] += pp;
                                _pro[restraintL + restraintPid[l]]._isUpRate = true;
                            }
                            else
                            {
                                _pro[restraintL + restraintPid[l]] = pp;
                            }
                        }

                        if (_pro.ContainsKey(restraintL + listUserPetL[i].pid))
                        {
                            _pro[restraintL + listUserPetL[i].pid] += pp;
                            _pro[restraintL + listUserPetL[i].pid]._isUpRate = true;
                        }
                        else
                        {
                            _pro[restraintL + listUserPetL[i].pid] = pp;
                        }



                    }
                    else
                    {
                        int jn = listUserPetL.Count;
                        for (int l = 0; l < jn; l++)
                        {

                            if (bfr.type == 2 && listUserPetL[l].BasePet.career == 1)
                            {
                                if (_pro.ContainsKey(restraintL + listUserPetL[l].pid))
                                {
                                    _pro[restraintL + listUserPetL[l].pid] += pp;
                                    _pro[restraintL + listUserPetL[l].pid]._isUpRate = true;
                                }
                                else
                                {
                                    _pro[restraintL + listUserPetL[l].pid] = pp;
                                }
                            }
                            else if (bfr.type == 3 && listUserPetL[l].BasePet.career == 2)
                            {
                                if (_pro.ContainsKey(restraintL + listUserPetL[l].pid))
                                {
                                    _pro[restraintL + listUserPetL[l].pid] += pp;
                                    _pro[restraintL + listUserPetL[l].pid]._isUpRate = true;
                                }
                                else
                                {
                                    _pro[restraintL + listUserPetL[l].pid] = pp;
                                }
                            }
                            else if (bfr.type == 4 && listUserPetL[l].BasePet.career == 3)
                            {
                                if (_pro.ContainsKey(restraintL + listUserPetL[l].pid))
                                {
                                    _pro[restraintL + listUserPetL[l].pid] += pp;
                                    _pro[restraintL + listUserPetL[l].pid]._isUpRate = true;
                                }
                                else
                                {
                                    _pro[restraintL + listUserPetL[l].pid] = pp;
                                }
                            }
                            else if (bfr.type == 1)
                            {
                                if (_pro.ContainsKey(restraintL + listUserPetL[l].pid))
                                {
                                    _pro[restraintL + listUserPetL[l].pid] += pp;
                                    _pro[restraintL + listUserPetL[l].pid]._isUpRate = true;
                                }
                                else
                                {
                                    _pro[restraintL + listUserPetL[l].pid] = pp;
                                }
                            }
                        }
                    }
                }
                else if (bfr.type2 == 1)
                {
                    // For type2 1 only type 2 is handled, adding to each R pet of career 1.
                    int jn = listUserPetR.Count;
                    if (bfr.type == 2)
                    {
                        for (int l = 0; l < jn; l++)
                        {

                            if (bfr.type == 2 && listUserPetR[l].BasePet.career == 1)
                            {
                                if (_pro.ContainsKey(restraintR + listUserPetR[l].pid))
                                {
                                    _pro[restraintR + listUserPetR[l].pid] += pp;
                                    _pro[restraintR + listUserPetR[l].pid]._isUpRate = true;
                                }
                                else
                                {
                                    _pro[restraintR + listUserPetR[l].pid] = pp;
                                }
                            }
                            else if (bfr.type == 3 && listUserPetR[l].BasePet.career == 2)
                            {
                                if (_pro.ContainsKey(restraintR + listUserPetR[l].pid))
                                {
                                    _pro[restraintR + listUserPetR[l].pid] += pp;
                                    _pro[restraintR + listUserPetR[l].pid]._isUpRate = true;
                                }
                                else
                                {
                                    _pro[restraintR + listUserPetR[l].pid] = pp;
                                }
                            }
                            else if (bfr.type == 4 && listUserPetR[l].BasePet.career == 3)
                            {
                                if (_pro.ContainsKey(restraintR + listUserPetR[l].pid))
                                {
                                    _pro[restraintR + listUserPetR[l].pid] += pp;
                                    _pro[restraintR + listUserPetR[l].pid]._isUpRate = true;
                                }
                                else
                                {
                                    _pro[restraintR + listUserPetR[l].pid] = pp;
                                }
                            }
                            else if (bfr.type == 1)
                            {
                                if (_pro.ContainsKey(restraintR + listUserPetR[l].pid))
                                {
                                    _pro[restraintR + listUserPetR[l].pid] += pp;
                                    _pro[restraintR + listUserPetR[l].pid]._isUpRate = true;
                                }
                                else
                                {
                                    _pro[restraintR + listUserPetR[l].pid] = pp;
                                }
                            }
                        }
                    }
                }
            }
        }
        return _pro;
    }

    private String GetPidStr(List<User_pet> listUserPet)
    {
        String pidStr = string.Empty;
        for (int i = 0; i < listUserPet.Count; i++)
        {
            // Joins pids with commas, e.g. pids 5, 12 and 7 give "5,12,7"; an empty list gives an
            // empty string.
            pidStr = pidStr == string.Empty ? listUserPet[i].pid.ToString() : pidStr + "," + listUserPet[i].pid;
        }

        return pidStr;
    }

    #endregion

    #region 克制显示

    /// <summary>
    /// 羁绊克制关系显示
    /// key-L左边 key-R右边
    /// </summary>
    /// <param name="listMe"></param>
    /// <param name="listEnemy"></param>
    /// <returns></returns>
    public Dictionary<string, List<string>> GetRestraint(List<User_pet> listMe, List<User_pet> listEnemy)
    {
        // "L" holds display strings for the first lineup; "R" is added only when listEnemy is not
        // null.
        Dictionary<string, List<string>> dicList = new Dictionary<string, List<string>>();

        //英雄pidStr
        string leftPidStr = GetPidStr(listMe);
        string rightPidStr = GetPidStr(listEnemy);

        if (VersionInit.Instance.versionVo.fetterType == VersionEnum.FetterType.NORMAL)
        {
            dicList["L"] = GetRestraint(listMe, rightPidStr);
            if (listEnemy != null)
            {
                dicList["R"] = GetRestraint(listEnemy, leftPidStr);
            }
        }
        else if (VersionInit.Instance.versionVo.fetterType == VersionEnum.FetterType.GROUP)
        {
            dicList["L"] = GetRestraint(listMe, leftPidStr);
            if (listEnemy != null)
            {
                dicList["R"] = GetRestraint(listEnemy, rightPidStr);
            }
        }

        return dicList;
    }

    /// <summary>
    /// 羁绊克制关系显示
    /// </summary>
    /// <param name="listUserPet"></param>
    /// <param name="restraintPidStr"></param>
    /// <returns></returns>
    public List<string> GetRestraint(List<User_pet> listUserPet, string restraintPidStr)
    {
        List<string> lists = new List<string>();

        int leftNum = listUserPet.Count;
        string resUrl = string.Empty;
        bool isRes = false;
        // Each entry starts with the pet's own picture url, then the url of each listed pet whose
        // picture differs from it, and in GROUP mode the restraint name; e.g. pet A listing B and
        // C gives "A,B,C".
        for (int i = 0; i < leftNum; i++)
        {
            if (string.IsNullOrEmpty(listUserPet[i].BasePet.restraintid))
            {
                continue;
            }

            resUrl = listUserPet[i].BasePet.urlPic;

            Base_fetters_restraint bfr = DataPort.fetter.ListFettersRestraint.Find(d => d.id == int.Parse(listUserPet[i].BasePet.restraintid));

            string[] restraintPid = StringExtensions.ToArray(bfr.pid, ',');

            int restraintLen = restraintPid.Length;
            isRes = false;
            int index = 0;


            for (int j = 0; j < restraintLen; j++)
            {
                if (restraintPidStr.Contains(restraintPid[j]))
                {
                    index++;
                }
            }

            // An entry is added only when every listed pid is present in restraintPidStr.
            if (index >= restraintLen)
            {
                for (int j = 0; j < restraintLen; j++)
                {
                    if (restraintPidStr.Contains(restraintPid[j]))
                    {
                        Base_pet itb = DataPort.pet.listBase.Find(p => p.id == int.Parse(restraintPid[j]));
                        if (itb.urlPic != listUserPet[i].BasePet.urlPic)
                        {
                            resUrl = resUrl + "," + itb.urlPic;
                        }

                        isRes = true;
                    }
                }
            }

            if (isRes)
            {
                if (VersionInit.Instance.versionVo.fetterType == VersionEnum.FetterType.NORMAL)
                {
                }
                else if (VersionInit.Instance.versionVo.fetterType == VersionEnum.FetterType.GROUP)
                {
                    resUrl = resUrl + "," + bfr.name;
                }
                lists.Add(resUrl);
            }
        }
        return lists;
    }
    #endregion
    #region LateUpdateHero

    public void AddKeyWord(string key, int data = 1)
    {
        // The first value stored for a key is kept; later calls with the same key are ignored
        // until KeyWordClear.
        if (!UpdateKeyWord.ContainsKey(key))
        {
            UpdateKeyWord.Add(key, data);
        }
    }

    public void KeyWordClear()
    {
        UpdateKeyWord.Clear();
    }
    #endregion

    private Dictionary<string, int> dicM = new Dictionary<string, int>();
    /// <summary>
    /// Keys such as "pet12" are added by AddUserPet for each pet loaded and removed only by
    /// KeyWordClear.
    /// </summary>
    public Dictionary<string, int> UpdateKeyWord = new Dictionary<string, int>();

    //阵容开口根据等级
    //Formation position open level
    public int FormationPosOpenLv(int _index)
    {
        // Positions from index 4 upward read TeamPosAddArr in order, so index 4 uses the first
        // entry; indexes past the array's end give 0. E.g. with {"20","35"} index 5 gives 35 and
        // index 6 gives 0.
        int lv = 0;
        int startIndex = 4;
        string[] t = DataPort.BaseInit.TeamPosAddArr;
        if ((_index - startIndex) < t.Length)
        {
            lv = int.Parse(t[_index - startIndex]);
        }
        return lv;
    }

    /// <summary>
    /// Counts the formation slots usable at the user's level: FORMATION_NUM minus the slots still
    /// locked, minus one more when the main role is excluded.
    /// </summary>
    public int FormationPosCanIn(bool includeMainRole = true)
    {
        string[] t = DataPort.BaseInit.TeamPosAddArr;
        int lv = DataPort.user.GetUser().lv;
        int num = t.Length;
        int totalNum = DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM, 1);
        int teamArrLength = t.Length;
        for (int i = 0; i < teamArrLength; i++)
        {
            // Counting stops at the first entry above the user's level, and every entry after it
            // counts as locked. E.g. {"20","35","50"} at level 40 with 6 slots gives 6 - 1 = 5, or
            // 4 without the main role.
            if (lv < int.Parse(t[i]))
            {
                num = i;
                break;
            }
        }

        return totalNum - (teamArrLength - num) - (includeMainRole ? 0 : 1);
    }


    public List<Base_skill> GetListAtk(string attacks)
    {
        List<Base_skill> alsb = new List<Base_skill>();
        // Null or empty input gives an empty list; ids without a base skill row are left out.
        if (attacks != null && !attacks.Equals(string.Empty))
        {
            string[] skillsStrs = StringExtensions.ToArray(attacks, ',');
            for (int i = 0; i < skillsStrs.Length; i++)
            {
                Base_skill bs2 = BaseISingleton<DBManager>.I.DBH.GetBaseData<Base_skill>(int.Parse(skillsStrs[i]));
                if (bs2 != null)
                {
                    alsb.Add(bs2);
                }
            }

        }
        return alsb;
    }

    public int[] IsHeroExpCostEnough(int career, Base_exp be)
    {

        // Cost holds one cost string per career, each a comma-separated list of "key:amount".
        string cost = be.Cost[career];
        string[] costs = StringExtensions.ToArray(cost, ',');

        for (int j = 0; j < costs.Length; j++)
        {
            string[] joincost = StringExtensions.ToArray(costs[j], ':');
            int onlyOnceCost0 = int.Parse(joincost[1]);

            if (joincost[0].Contains("gold"))
            {
                if (DataPort.user.GetUser().gold < onlyOnceCost0)
                {
                    // {0} means gold is short, {1} that an item is short, and {-1, 0} that every
                    // cost is covered; the first short cost decides.
                    return new int[1];
                }
            }
            else
            {
                // Item stock is looked up with the whole "key:amount" entry.
                int itemNum = DataPort.item.GetUserHasNum(costs[j]);
                if (itemNum < onlyOnceCost0)
                {
                    return new int[] { 1 };
                }
            }
        }

        return new int[2] { -1, 0 };
    }

    public bool IsHeroCanAddExp(User_pet up, List<User_item> expBottles = null)
    {
        int maxLevel = GameConfig.PET_LV_MAX;
        List<User_item> bottles = expBottles;

        // Only formation heroes below the cap whose level trails the main role's by at least 5 are
        // checked; e.g. role 40 passes heroes up to level 35.
        if (up.position > 0 && DataPort.user.Role.lv - up.lv >= 5 && up.lv < maxLevel)
        {
            if (bottles == null)
            {
                // When no bottles are passed, owned experience bottles with a count above 0 are
                // used.
                bottles = DataPort.item.GetAllExpBottle().FindAll(d => d.num > 0);
            }

            switch (VersionInit.Instance.versionVo.heroAddExpType)
            {
                case VersionEnum.HeroAddExpType.NORMAL:
                    if (bottles != null && bottles.Count == 0)
                    {
                        return false;
                    }
                    break;
                case VersionEnum.HeroAddExpType.BIG_NUMBER:
                    // BIG_NUMBER: the next level's cost for the hero's career decides. A non-"0"
                    // cost must be fully covered, while a "0" cost needs at least one bottle.
                    Base_exp nextBe = DataPort.pet.ListBaseExp.Find(d => (d.lv == up.lv + 1));
                    if (nextBe != null)
                    {
                        string careerExpCost = nextBe.Cost[up.BasePet.career];
                        if (careerExpCost != "0")
                        {
                            int[] cost = IsHeroExpCostEnough(up.BasePet.career, nextBe);
                            if (cost[0] == -1)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (bottles != null && bottles.Count > 0)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }

                    }
                    break;
            }

        }

        return false;

    }

    /// <summary>
    /// 获取英雄主角一键升级等级
    /// </summary>
    /// <returns></returns>
    public int GetHeroUserItemLv()
    {
        int lv = 60;
        // Sorts the cached ListBaseExp in place by level, so every later reader of that list sees
        // this order.
        DataPort.pet.ListBaseExp.Sort((x, y) => x.lv.CompareTo(y.lv));

        // The first level whose cost differs from "0|0|0|0" is returned; without one the default
        // of 60 stays.
        Base_exp be = DataPort.pet.ListBaseExp.Find(d => d.cost != "0|0|0|0");
        if (be != null)
        {
            lv = be.lv;
        }

        return lv;
    }
}
