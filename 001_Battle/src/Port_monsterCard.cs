/*
 * Keeps the player's mount-related state: chapter copy records indexed by id, a separate list of a
 * friend's copies, owned monster counts and a single info record, along with base tables read
 * lazily from the database. Loaders merge JSON into these stores and fire per-record callbacks.
 * Red_HasActiv and GetGroupStatus decide whether a chapter's groups can be activated or advanced
 * by comparing each group's monster cost entries with owned counts. PropertyMonster adds up the
 * property of every active group per chapter, scales each chapter by its best milestone row, and
 * caches the player's result in selfPro until LoadUserCopy resets it.
 */
using System;
using System.Collections.Generic;
using LitJson;
using DB;
using SimpleSQL;

public class Port_monsterCard
{
    /// <summary>
    /// Each loader invokes its callback with the specific record it added or updated, unlike ports
    /// that pass null.
    /// </summary>
    public Action<User_monster_copy> onValueChangedCopy;
    public Action<User_monster> onValueChangedMonster;
    public Action<User_monster_info> onValueChangedInfo;
    //玩家留一份，主界面显示属性用
    private List<Base_monster_group> _baseGroup;        //base_monster_group
    private List<Base_monster_copy> _baseCopy;          //base_monster_copy
    private List<Base_monster> _baseMonster;            //base_monster
    private List<Base_monster_collect> _baseCollectList;//base_monster_collect
    public User_monster_info userInfo;        //坐骑信息
    /// <summary>
    /// Maps a copy id to its index in queue. Entries are only appended and never removed here, so
    /// stored indexes keep pointing at the right element.
    /// </summary>
    Dictionary<int, int> keys = new Dictionary<int, int>();
    List<User_monster_copy> queue = new List<User_monster_copy>();    //queue数据对象
    /// <summary>
    /// Friend copies are held apart from queue so that loading them never touches the player's own
    /// copies.
    /// </summary>
    List<User_monster_copy> copyFriend = new List<User_monster_copy>();//好友的坐骑信息
    List<User_monster> userMonster = new List<User_monster>();//玩家拥有的坐骑信息

    /// <summary>
    /// Cached PropertyMonster result for the player. LoadUserCopy resets it to null, so the next
    /// player request recomputes it.
    /// </summary>
    public Property[] selfPro; //特殊处理
    public Port_monsterCard()
    {
    }
    ~Port_monsterCard()
    {
        onValueChangedCopy = null;
    }
    public void LoadUserInfo(JsonData jsonData)
    {
        // A single object is used directly. For an array only element 0 is read. In both cases the
        // info record is created once and then updated in place, and the callback receives it.
        if(!jsonData.IsArray)
        {
            if (userInfo == null)
            {
                userInfo = new User_monster_info(jsonData);
            }
            else
            {
                userInfo.SetData(jsonData);
            }
            if (onValueChangedInfo != null)
                onValueChangedInfo(userInfo);
        }
        else if (jsonData.IsArray)
        {
            if (userInfo == null)
            {
                userInfo = new User_monster_info(jsonData[0]);
            }
            else
            {
                userInfo.SetData(jsonData[0]);
            }
            if (onValueChangedInfo != null)
                onValueChangedInfo(userInfo);
        }
    }
    public void LoadUserCopy(JsonData jsonData)
    {
        // Copy data is about to change, so cached player properties would be stale.
        selfPro = null;
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddUserCopy(jsonData[i]);
            }
        }
        else
        {
            AddUserCopy(jsonData);
        }
    }
    void AddUserCopy(JsonData jsonData)
    {
        int cid = (int)jsonData["id"];

        if (keys.ContainsKey(cid))
        {
            User_monster_copy copy = queue[keys[cid]];
            copy.setData(jsonData);
            if (onValueChangedCopy != null)
                onValueChangedCopy(copy);
        }
        else
        {
            // The index is recorded before the append, so keys[cid] equals the position the new
            // copy takes in queue.
            keys.Add(cid, queue.Count);

            User_monster_copy copy = new User_monster_copy(jsonData);
            queue.Add(copy);
            if (onValueChangedCopy != null)
                onValueChangedCopy(copy);
        }
    }

    //！！！特殊处理，不能set对象   只能查找进行属性修改
    //加载好友关卡
    public List<User_monster_copy> LoadFriendCopy(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddFriendCopy(jsonData[i]);
            }
        }
        else
        {
            AddFriendCopy(jsonData);
        }
        return copyFriend;
    }
    void AddFriendCopy(JsonData jsonData)
    {
        // Friend copies are matched on their "chapter" field rather than id. A match is updated in
        // place with setData, and the returned list keeps growing until clearFriendCopy is called.
        int cid = (int)jsonData["chapter"];
        //查找	如果有 则刷新
        User_monster_copy copy = null;
        for (int i = 0; i < copyFriend.Count; i++)
        {
            if (copyFriend[i].chapter == cid)
            {
                copy = copyFriend[i];
                break;
            }
        }
        if (copy != null)
        {//存在
            copy.setData(jsonData);
        }
        else
        {
            copy = new User_monster_copy(jsonData);
            copyFriend.Add(copy);
        }
    }
    //清空 好友的关卡数据  ---> 每次查看好友排行榜时  都进行清空关卡数据
    public void clearFriendCopy()
    {
        copyFriend.Clear();
    }

    public void LoadMonster(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddUserMonster(jsonData[i]);
            }
        }
        else
        {
            AddUserMonster(jsonData);
        }
    }
    void AddUserMonster(JsonData jsonData)
    {
        User_monster um = null;
        // Linear search on mid. The callback fires with the updated or newly added record.
        int mid = (int)jsonData["mid"];
        for (int i = 0; i < userMonster.Count; i++)
        {
            if (mid == userMonster[i].mid)
            {//存在
                um = userMonster[i];
                um.SetData(jsonData);
                if (onValueChangedMonster != null)
                    onValueChangedMonster(um);
                return;
            }
        }
        //以下是不存在的情况
        um = new User_monster(jsonData);
        userMonster.Add(um);
        if (onValueChangedMonster != null)
            onValueChangedMonster(um);
    }
    /*-----------------------------------------判断是否有红点区域---------------------------------------------*/
    /// <summary>
    /// 扫荡红点
    /// </summary>
    /// <returns></returns>
    bool Red_GetSweepNum()
    {
        // Returns true immediately when copyNum is at least 5. Otherwise it picks the collect row
        // with the highest lv not above the player's lv.
        if (DataPort.monsterC.userInfo.copyNum >= 5)
            return true;
        Base_monster_collect currColl = null;
        for (int i = 0; i < listBaseCollect.Count; i++)
        {
            if (listBaseCollect[i].lv <= DataPort.user.data.lv)
            {
                if (currColl == null)
                    currColl = listBaseCollect[i];
                else
                {
                    if (currColl.lv < listBaseCollect[i].lv)
                        currColl = listBaseCollect[i];
                }
            }
        }
        // Counts how many whole periods of the row's time fit between ET and the server time, and
        // adds them to copyNum. Example: ET minus now = 250, time 100, copyNum 3 gives plusnum 2,
        // and 2 + 3 = 5, so true. A gap smaller than time gives false.
        int currEt = DataPort.monsterC.userInfo.ET - Singleton.Instance.curServerTime;
        if (currEt >= currColl.time)
        {
            int plusnum = currEt / currColl.time;
            if (plusnum + DataPort.monsterC.userInfo.copyNum >= 5)
            {//免费扫荡次数
                return true;
            }
        }
        return false;
    }

    public User_monster GetMonsterBuyMid(int mid)
    {
        // List.Find returns the first record with this mid, or null when none is owned.
        return userMonster.Find(p => p.mid == mid);
    }
    //返回 是否存在红点区域
    public bool Red_HasActiv()
    {
        if (Red_GetSweepNum())
            return true;
        User_monster_copy currCopy = getLastCopy();
        if (currCopy == null)
            return false;
        // Checks chapters 1 up to the highest chapter in queue and stops at the first chapter with
        // an actionable group.
        for (int i = 1; i < (currCopy.chapter + 1); i++)
        {
            if (HaseActivBuyChapter(i))
                return true;
        }
        return false;
    }
    public bool HaseActivBuyChapter(int chapter)
    {
        User_monster_copy currCopy = GetCopyBuyChapter(chapter);
        if (currCopy == null)
        {//没有 无扫荡次数 	//无合成/激活/进阶
            return false;
        }
        List<Base_monster_group> lGroup = currCopy.getCurrBaseGroup();
        int priori = 0;
        for (int i = 0; i < lGroup.Count; i++)
        {
            // Starts from the current group of the list; it is replaced by the next level only after
            // an activation.
            Base_monster_group currB = lGroup[i];
            // Within a chapter, priori 1 means the group is active. An active top-level group is
            // skipped. An active non-top group is replaced by the base group of the same chapter
            // and type one lv higher, or by itself when no such row exists.
            priori = 0;
            if (currCopy.ActivBuyGID(lGroup[i].id))
            {//激活
                priori = 1;
            }
            // priori is reset for each group, so only an active group is judged as an upgrade.
            if (priori == 1)
            {
                if (lGroup[i].istop)
                {//到最后一个了  顶级了			==> 进阶
                    priori = 4;
                    continue;
                }
                else
                {
                    // Chapter is taken from the first group of the list, which assumes every group
                    // in lGroup belongs to the same chapter.
                    currB = listBaseGroup.Find(p => p.chapter == lGroup[0].chapter && p.type == lGroup[i].type && p.lv == (lGroup[i].lv + 1));
                    if (currB == null)
                    {
                        currB = lGroup[i];
                    }
                }
            }
            int evenNum = 0;
            for (int k = 0; k < currB.monsterArr.Length; k++)
            {
                // Each cost entry is split at ':' and its first part at '_'. The text after the
                // underscore is the monster mid, and the text after the colon is the count needed.
                // Example: "mo_12:3" needs at least 3 of monster 12.
                string[] entryParts = currB.monsterArr[k].ToArray(':');
                int mid = int.Parse(entryParts[0].ToArray('_')[1]);
                int num = int.Parse(entryParts[1]);
                User_monster um = DataPort.monsterC.GetMonsterBuyMid(mid);
                if (um != null && um.num >= num)
                {//符合条件
                    evenNum++;
                }
            }
            // When every cost is met, an inactive group (priori 0) can be activated and an active
            // one can be advanced. Either case returns true at once.
            if (evenNum == currB.monsterArr.Length && priori == 0)
            {//激活
                priori = 2;//激活
                return true;//激活 红点区域
            }
            else if (evenNum == currB.monsterArr.Length)
            {
                priori = 3;//进阶
                return true;//进阶 红点区域
            }
        }
        return false;
    }

    //取得 组信息状态：返回
    public int GetGroupStatus(int gid)
    {
        // Returns 0 for an unknown gid or unmet costs. It returns 1 when the group is active but
        // the next level's costs are unmet, 2 when the group is inactive and its own costs are
        // met, 3 when it is active and the next-level costs are met, and 4 when it is active at
        // top level.
        int priori = 0;
        Base_monster_group bd = listBaseGroup.Find(p => p.id == gid);
        if (bd == null)
        {
            return priori;//0
        }
        User_monster_copy currCopy = GetCopyBuyChapter(bd.chapter);//取到对应的章节
        Base_monster_group currB = bd;//这一组的东西
        // A chapter with no copy record leaves the group inactive, so only its own costs are
        // checked.
        if (currCopy != null && currCopy.ActivBuyGID(gid))
        {//激活
            priori = 1;
        }
        if (priori == 1)
        {
            if (bd.istop)
            {//到最后一个了  顶级了			==> 进阶
                priori = 4; //超出最大等级
                return priori;
            }
            else
            {
                // Without a next-level row the group's own costs are checked again. Meeting them
                // then yields 3.
                currB = listBaseGroup.Find(p => p.chapter == bd.chapter && p.type == bd.type && p.lv == (bd.lv + 1));//下一组id
                if (currB == null)
                {
                    currB = bd;
                }
            }
        }
        int evenNum = 0;
        for (int k = 0; k < currB.monsterArr.Length; k++)
        {
            string[] entryParts = currB.monsterArr[k].ToArray(':');
            int mid = int.Parse(entryParts[0].ToArray('_')[1]);
            int num = int.Parse(entryParts[1]);
            User_monster um = DataPort.monsterC.GetMonsterBuyMid(mid);
            if (um != null && um.num >= num)
            {//符合条件
                evenNum++;
            }
        }
        if (evenNum == currB.monsterArr.Length && priori == 0)
        {
            priori = 2;//激活
        }
        else if (evenNum == currB.monsterArr.Length)
        {
            priori = 3;//进阶
        }

        return priori;
    }


    //取得所有关卡数据
    public List<User_monster_copy> GetCopyAll()
    {
        return queue;
    }

    public User_monster_copy GetCopyBuyID(int _cid)
    {
        // Searching from the end means that when several records share a cid, the last one added
        // is returned.
        for (int i = queue.Count - 1; i >= 0; i--)
        {
            if (queue[i].cid == _cid)
            {
                return queue[i];
            }
        }
        return null;
    }

    public bool isOpenCopyID(int cid)
    {
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].cid == cid)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// copyType defaults to 1; both chapter and type must match.
    /// </summary>
    public bool isOpenChapterID(int cid, int copyType = 1)
    {
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].chapter == cid && queue[i].type == copyType)
            {
                return true;
            }
        }
        return false;
    }

    //////////////////////////////////////////////////////根据章节取得章节数据
    public User_monster_copy GetCopyBuyChapter(int chapter)
    {
        // Returns the first copy in insertion order whose chapter matches, or null.
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].chapter == chapter)
            {
                return queue[i];
            }
        }
        return null;
    }

    //获取玩家属性
    public Property[] PropertyMonster(List<User_monster_copy> _listCopy, bool IsPlayer)
    {
        // For the player, the cached array is returned as is and _listCopy is ignored. Pass
        // IsPlayer false to compute for another copy list, such as a friend's.
        if (selfPro != null && IsPlayer)
        {
            return selfPro;
        }
        List<Base_monster_group> currGroup = new List<Base_monster_group>();
        List<Base_monster_group> maxLvGroup = new List<Base_monster_group>();
        int currNum = 0;
        int currMaxLvNum = 0;
        Dictionary<int, Property> CopyRole = new Dictionary<int, Property>();
        Dictionary<int, Property> Copy = new Dictionary<int, Property>();
        Dictionary<int, Property> CopyPfam = new Dictionary<int, Property>();
        // Holds the number of max-level groups per chapter. It is compared with each milestone
        // row's maxNum below.
        Dictionary<int, int> MaxNUm = new Dictionary<int, int>();//统计管卡所激活的具体物品数量

        for (int i = 0; i < _listCopy.Count; i++)
        {
            currGroup = _listCopy[i].getActivBaseGroup();
            maxLvGroup = _listCopy[i].GetMaxLvBuyGroup();
            if (currGroup != null && currGroup.Count > 0)
            {
                currNum = currGroup.Count;
                for (int j = 0; j < currGroup.Count; j++)
                {
                    Property pro = currGroup[j].GetProperty;
                    // TwoKind sorts each active group into role or mount totals by isRole.
                    // ThreeKind routes groups by prop_type 0, 1 or 2 and ignores other values. Any
                    // other mode collects nothing.
                    switch (VersionInit.Instance.versionVo.monsterPropertyType)
                    {
                        case VersionEnum.MonsterPropertyType.TwoKind:
                            if (currGroup[j].isRole)//角色属性  主角属性 额外加成
                            {
                                if (CopyRole.ContainsKey(currGroup[j].chapter))
                                    CopyRole[currGroup[j].chapter] += pro;
                                else
                                    CopyRole.Add(currGroup[j].chapter, pro);
                            }
                            else//坐骑属性 
                            {
                                if (Copy.ContainsKey(currGroup[j].chapter))
                                    Copy[currGroup[j].chapter] += pro;
                                else
                                    Copy.Add(currGroup[j].chapter, pro);
                            }
                            break;
                        case VersionEnum.MonsterPropertyType.ThreeKind:
                            Dictionary<int, Property> currPro = null;
                            if (currGroup[j].prop_type == 0)
                            {
                                currPro = CopyPfam;
                            }
                            else if (currGroup[j].prop_type == 1)//角色属性  主角属性 额外加成
                            {
                                currPro = CopyRole;
                            }
                            else if (currGroup[j].prop_type == 2)//坐骑属性 
                            {
                                currPro = Copy;
                            }
                            if (currPro != null && currPro.ContainsKey(currGroup[j].chapter))
                                currPro[currGroup[j].chapter] += pro;
                            else if (currPro != null)
                                currPro.Add(currGroup[j].chapter, pro);
                            break;
                        default:
                            break;
                    }
                }
            }

            if (maxLvGroup != null && maxLvGroup.Count > 0)
            {
                currMaxLvNum = maxLvGroup.Count;
                if (MaxNUm.ContainsKey(_listCopy[i].chapter))
                    MaxNUm[_listCopy[i].chapter] = currMaxLvNum;
                else
                    MaxNUm.Add(maxLvGroup[0].chapter, currMaxLvNum);
            }
        }
        List<Base_monster_copy_pro> lmcp = new List<Base_monster_copy_pro>();
        // Only milestone rows with maxNum above 0 are read. For each chapter, the row kept is the
        // one with the largest maxNum that the chapter's max-level group count still reaches.
        // Example: 4 max-level groups with rows of maxNum 3 and 5 keeps the row with 3.
        lmcp = DBManager.I.DBH.SelectDB<Base_monster_copy_pro>("base_monster_copy_pro", "maxNum>0", string.Empty);
        Dictionary<int, Base_monster_copy_pro> mcp = new Dictionary<int, Base_monster_copy_pro>();
        for (int i = 0; i < lmcp.Count; i++)
        {
            if (MaxNUm.ContainsKey(lmcp[i].chapter) && MaxNUm[lmcp[i].chapter] >= lmcp[i].maxNum)
            {
                if (mcp.ContainsKey(lmcp[i].chapter))
                {
                    if (mcp[lmcp[i].chapter].maxNum < lmcp[i].maxNum)
                    {
                        mcp[lmcp[i].chapter] = lmcp[i];
                    }
                }
                else
                {
                    mcp.Add(lmcp[i].chapter, lmcp[i]);
                }
            }
        }
        Property rolePro1 = new Property();
        Property pfamPro2 = new Property();
        Property pfamPro3 = new Property();
        // A chapter with a milestone row has its summed property multiplied by that row's
        // property. Chapters without one are added unchanged.
        foreach (int i in CopyRole.Keys)
        {
            if (mcp.ContainsKey(i))
            {
                Property pm = mcp[i].GetProperty;
                rolePro1 += CopyRole[i] * pm;
            }
            else
            {
                rolePro1 += CopyRole[i];
            }
        }
        foreach (int i in Copy.Keys)
        {
            if (mcp.ContainsKey(i))
            {
                Property pm = mcp[i].GetProperty;
                pfamPro2 += Copy[i] * pm;
            }
            else
            {
                pfamPro2 += Copy[i];
            }
        }
        // proAll stays null for any mode other than TwoKind and ThreeKind. That null is also
        // stored in selfPro for the player.
        Property[] proAll = null;
        switch (VersionInit.Instance.versionVo.monsterPropertyType)
        {
            case VersionEnum.MonsterPropertyType.TwoKind:
                proAll = new Property[2] { rolePro1, pfamPro2 };
                break;
            case VersionEnum.MonsterPropertyType.ThreeKind:
                foreach (int i in CopyPfam.Keys)
                {
                    if (mcp.ContainsKey(i))
                    {
                        Property pm = mcp[i].GetProperty;
                        pfamPro3 += CopyPfam[i] * pm;
                    }
                    else
                    {
                        pfamPro3 += CopyPfam[i];
                    }
                }
                proAll = new Property[3] { rolePro1, pfamPro2, pfamPro3 };
                break;
            default:
                break;
        }
        if (IsPlayer)
            selfPro = proAll;
        return proAll;
    }

    //取得当前章节激活数量和最大组数量
    public int[] GetGroupNumBuyChapter(int chapter)
    {
        User_monster_copy cm = GetCopyBuyChapter(chapter);
        if (cm != null)
            return cm.ActivNumAndMax();
        // A zero pair is returned when the chapter has no copy record.
        return new int[2];
    }

    //取得当前可以攻打的关卡   ||或者当前关卡
    public User_monster_copy getLastCopy()
    {
        // Keeps the record with the highest chapter. On ties the earliest one stays, and an empty
        // queue gives null.
        User_monster_copy curr = null;
        for (int i = 0; i < queue.Count; i++)
        {
            if (curr == null || (curr != null && curr.chapter < queue[i].chapter))
            {
                curr = queue[i];
            }
        }
        return curr;
    }
    //这是最后开启的 管卡
    public User_monster_copy getLastOpenCopy()
    {
        // Walks queue in order, taking each higher-chapter record that DataPort.copy reports as
        // passed with type 1. It stops at the first higher-chapter record that is not passed.
        User_monster_copy curr = null;
        for (int i = 0; i < queue.Count; i++)
        {
            if (curr == null || (curr != null && curr.chapter < queue[i].chapter))
            {
                if (DataPort.copy.isPassChapterID(queue[i].chapter, 1))
                {
                    curr = queue[i];
                }
                else
                {
                    break;
                }
            }
        }
        if (curr == null)
        {
            // Falls back to the first record when none qualified, which requires queue to be
            // non-empty.
            curr = queue[0];
        }
        return curr;
    }

    //判断mid是否足够升级	true 是够了
    public bool IsAdequate(int mid)
    {
        // Adds up how many of monster mid every level above each copy's current one would cost,
        // then compares that total with the owned count. Example: current lv 1 for a type whose
        // levels 2 and 3 cost mo_7:2 and mo_7:4 needs 6, so owning 6 or more returns true.
        User_monster um = userMonster.Find(p => p.mid == mid);
        int uNum = 0;
        if (um != null)
            uNum = um.num;

        List<Base_monster_group> allGroup = new List<Base_monster_group>();
        List<Base_monster_group> EachGroup = new List<Base_monster_group>();
        List<Base_monster_group> hasMonsterGroup = new List<Base_monster_group>();//当前拥有坐骑信息
        int type = 0, lv = 0;

        for (int variable = 0; variable < queue.Count; ++variable)
        {
            allGroup = listBaseGroup.FindAll(p => p.chapter == queue[variable].chapter);
            for (int i = 0; i < queue[variable].gid.Length; i++)
            {
                // Each gid entry is read as type:lv, where lv is the level already reached for
                // that group type in the copy's chapter.
                string[] groupid = queue[variable].gid[i].ToArray(':');
                type = int.Parse(groupid[0]);
                lv = int.Parse(groupid[1]);
                EachGroup = allGroup.FindAll(p => p.type == type && p.lv > lv);
                if (EachGroup.Count > 0)
                {
                    hasMonsterGroup.AddRange(EachGroup);
                }
            }
        }

        //第一步取得章节 type  扫描j所有需要的坐骑消耗
        int needMonsterNum = 0;
        if (hasMonsterGroup.Count > 0)
        {
            for (int j = 0; j < hasMonsterGroup.Count; j++)
            {
                for (int i = 0; i < hasMonsterGroup[j].monsterArr.Length; i++)
                {
                    string[] num = hasMonsterGroup[j].monsterArr[i].ToArray(':');
                    // Only cost entries whose monster part equals "mo_" followed by mid are
                    // counted.
                    if (num[0].Equals(("mo_" + mid)))
                        needMonsterNum += int.Parse(num[1]);
                }
            }
        }
        if (needMonsterNum <= uNum)
            return true;
        return false;
    }

    /*获取单个数据属性*/
    //取得基础属性
    public List<Base_monster_group> listBaseGroup
    {
        get
        {
            // Base tables are read once on first access with the condition "1" and cached until
            // clearBaseList.
            if (_baseGroup == null)
                _baseGroup = DBManager.I.DBH.SelectDB<Base_monster_group>("base_monster_group", "1", string.Empty);
            return _baseGroup;
        }
    }
    public List<Base_monster> listBaseMonster
    {
        get
        {
            if (_baseMonster == null)
                _baseMonster = DBManager.I.DBH.SelectDB<Base_monster>("base_monster", "1", string.Empty);
            return _baseMonster;
        }
    }
    //根据章节取得  当前章节basegroufsh属性
    public List<Base_monster_group> GetBaseGroupBuyChapter(int chapter)
    {
        return listBaseGroup.FindAll(p => p.chapter == chapter);
    }

    public List<Base_monster_copy> listBaseCopy
    {
        get
        {
            if (_baseCopy == null)
                _baseCopy = DBManager.I.DBH.SelectDB<Base_monster_copy>("base_monster_copy", "1", string.Empty);
            return _baseCopy;
        }
    }
    //根据章节取得 基础数据
    public List<Base_monster_copy> GetBaseCopyBuyChapter(int chapter)
    {
        // Base copies are matched on their part field rather than chapter.
        return listBaseCopy.FindAll(p => p.part == chapter);
    }
    public List<Base_monster_collect> listBaseCollect
    {
        get
        {
            if (_baseCollectList == null)
                _baseCollectList = DBManager.I.DBH.SelectDB<Base_monster_collect>("base_monster_collect", "1", string.Empty);
            return _baseCollectList;
        }
    }

    /// <summary>
    /// 清除基础数据缓存
    /// </summary>
    public void clearBaseList()
    {
        if (_baseCopy != null)
        {
            // Clearing the lists also empties any list a caller obtained earlier. Nulling the
            // fields makes each property re-read its table on next access.
            _baseCopy.Clear();
        }
        if (_baseGroup != null)
        {
            _baseGroup.Clear();
        }
        if (_baseMonster != null)
        {
            _baseMonster.Clear();
        }
        if (_baseCollectList != null)
        {
            _baseCollectList.Clear();
        }
        _baseCopy = null;
        _baseGroup = null;
        _baseMonster = null;
        _baseCollectList = null;
    }
}
