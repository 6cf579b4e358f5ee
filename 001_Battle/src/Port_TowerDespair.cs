/*
 * Keeps the player's records for the tower mode, one per cid, and answers lookups over them. It
 * also builds the formation and fight requests for that mode. Load passes one record or each array
 * element to AddUserCopy, which updates a known cid in place or appends a new record, and fires
 * onValueChanged in both cases. Several queries join these records with rows from the
 * base_towerdespair table read through DBManager. SetFormation saves the formation, and GoFight
 * starts a fight; its reply goes to fightCB, which builds a FightStartDespair from that reply, the
 * current formation and the base_fight row, then loads or restarts the battle scene.
 */
using System.Collections.Generic;
using System.Collections;
using LitJson;
using System;

/// <summary>
/// 绝望之塔
/// </summary>
public class Port_TowerDespair
{
    /// <summary>
    /// 当数据改变时触发
    /// </summary>
    public System.Action<User_copyactivity_despair> onValueChanged;
    /// <summary>
    /// Maps each cid to its index in queue. The indexes stay valid because records are only
    /// appended, never removed or reordered.
    /// </summary>
    private Dictionary<int, int> keys = new Dictionary<int, int>();
    private List<User_copyactivity_despair> queue = new List<User_copyactivity_despair>();
    public Port_TowerDespair()
    { }

    /// <summary>
    /// The finalizer drops the change handler.
    /// </summary>
    ~Port_TowerDespair()
    {
        onValueChanged = null;
    }

    /// <summary>
    /// 加载绝望之塔玩家数据
    /// </summary>
    public void Load(JsonData jsonData)
    {
        // The server may send a single record or an array of them, and both feed AddUserCopy.
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserCopy(jsonData[i]);
            }
        }
        else
        {
            AddUserCopy(jsonData);
        }
    }

    private void AddUserCopy(JsonData jsonData)
    {
        int cid = (int)jsonData["cid"];
        if (keys.ContainsKey(cid))
        {
            // A known cid updates the existing object in place, so callers that hold a reference
            // to it see the new data.
            User_copyactivity_despair userCopy = queue[keys[cid]];
            userCopy.setData(jsonData);
            if (onValueChanged != null)
            {
                onValueChanged(userCopy);
            }
        }
        else
        {
            // The index is recorded before the Add, so it equals the new element's position. With
            // 3 records already loaded, the new cid maps to 3.
            keys.Add(cid, queue.Count);
            User_copyactivity_despair userCopy = new User_copyactivity_despair(jsonData);
            queue.Add(userCopy);
            if (onValueChanged != null)
            {
                onValueChanged(userCopy);
            }
        }
    }

    /// <summary>
    /// 通过ChapterID找关卡列表
    /// </summary>
    public List<User_copyactivity_despair> GetCopyByChapterID(int _cid) {
        List<User_copyactivity_despair> list = new List<User_copyactivity_despair>();
        // The scan runs back to front, so matches come out in reverse load order.
        for (int i = queue.Count - 1; i >= 0; i--) {
            if (queue[i].chapter == _cid)
            {
                list.Add(queue[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// 获得玩家关卡列表
    /// </summary>
    public List<User_copyactivity_despair> GetCopyAll()
    {
        // Returns the internal list itself, not a copy, so changes made by a caller affect this
        // store.
        return queue;
    }

    /// <summary>
    /// 通过cid找相应章节
    /// </summary>
    public User_copyactivity_despair GetCopyByID(int _cid)
    {
        // Linear scan by cid that returns the most recently appended match, or null if there is
        // none.
        for (int i = queue.Count-1; i >=0 ; i--) {
            if (queue[i].cid == _cid)
            {
                return queue[i];
            }
        }
        return null;
    }

    public User_copyactivity_despair GetSection(int section)
    {
        // Looks up the parameter as a cid key in the dictionary, and returns null when no record
        // with that key has been loaded.
        if (keys.ContainsKey(section))
        {
            return queue[keys[section]];
        }
        return null;
    }

    public void OpenQuickCopy(string cid)
    {

    }

    /// <summary>
    /// 通过id检查是否该关卡 是否已解锁
    /// </summary>
    public bool isOpenCopyID(int cid)
    {
        // A stage counts as unlocked just by having a player record.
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
    /// 判定该章节是否已解锁
    /// </summary>
    public bool isOpenChapterID(int cid)
    {
        // A chapter counts as unlocked as soon as any record belongs to it.
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].chapter == cid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获得该章节是否通过
    /// </summary>
    /// <param name="chapter">章节id</param>
    public bool isPassChapterID(int chapter)
    {
        // Compares the chapter's base row count with the player's record count. Fewer records
        // gives false. Equal counts need every record in the chapter to be passed. More records
        // than rows gives true without checking. Example: 10 rows and 8 records gives false; 10
        // and 10 with one record not passed gives false.
        List<Base_copyactivity_despair> listCopy = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_copyactivity_despair>("base_towerdespair", "part=" + chapter, string.Empty);
        List<User_copyactivity_despair> list = queue.FindAll(delegate(User_copyactivity_despair p) { return p.chapter == chapter; });
        if (list != null)
        {
            if (listCopy.Count > list.Count)
            {
                return false;
            }
            else if (listCopy.Count == list.Count)
            {
                for (int i = 0; i < queue.Count; i++)
                {
                    if (queue[i].chapter == chapter && !queue[i].isPass)
                    {
                        return false;
                    }
                }
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获得已打过的关卡
    /// </summary>
    /// <param name="isComplete">是否已经结束的</param>
    public User_copyactivity_despair getLastCopy(bool isComplete = false)
    {
        // Keeps the record with the highest chapter and, within that chapter, the highest base
        // layer; on a tie the first one wins. With isComplete set, only passed records count.
        // Example: records at (chapter, layer) (1,5), (2,1) and (2,3) give (2,3). Returns null
        // when nothing qualifies.
        User_copyactivity_despair lastCopy = null;
        for (int i = 0; i < queue.Count; i++)
        {
            if (!isComplete || (isComplete && queue[i].isPass))
            {
                if (lastCopy == null || (lastCopy != null && (lastCopy.chapter < queue[i].chapter || (lastCopy.chapter == queue[i].chapter && lastCopy.baseData.layer < queue[i].baseData.layer))))
                {
                    lastCopy = queue[i];
                }
            }
        }
        return lastCopy;
    }

    /// <summary>
    /// 检查章节是否全通过-扫荡调用
    /// </summary>
    public bool isPassAll(int chapter,int type)
    {
        // Takes the first base row for this chapter and type, ordered by pass descending. The
        // chapter counts as cleared when any passed record in it has a layer at or above that
        // row's layer.
        Base_copyactivity_despair listCopy = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_copyactivity_despair>("base_towerdespair", "part=" + chapter + " and type=" + type + " order by pass desc", string.Empty);
        int count = queue.Count;
        for (int i = count - 1; i >= 0; i--)
        {
            if (queue[i].chapter == chapter && queue[i].isPass && queue[i].baseData.layer >= listCopy.layer)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获得关卡内战斗敌人
    /// </summary>
    public List<FightEnemy> GetEnemysInCopy(Base_copyactivity_despair data)
    {
        // Reads only the first fight's waves and drops repeated eids, with bosses and normal
        // enemies deduplicated separately. Bosses are appended after all normal enemies, so they
        // always come last.
        List<FightEnemy> listEnemy = new List<FightEnemy>();
        List<FightEnemy> listBoss = new List<FightEnemy>();
        foreach (var item in data.fData.jData.listFights[0].listWave)
        {
            foreach (var item1 in item.listEnemy)
            {
                if (item1.boss == true)
                {
                    bool isRepeat = false;
                    for (int i = 0; i < listBoss.Count; i++)
                    {
                        if (listBoss[i].eid == item1.eid)
                        {
                            isRepeat = true;
                            // Setting i past any realistic count ends the scan once a duplicate is
                            // found.
                            i = 10000;
                        }
                    }
                    if (!isRepeat)
                    {
                        listBoss.Add(item1);
                    }
                }
                else
                {
                    bool isRepeat = false;
                    for (int i = 0; i < listEnemy.Count; i++)
                    {
                        if (listEnemy[i].eid == item1.eid)
                        {
                            isRepeat = true;
                            i = 10000;
                        }
                    }
                    if (!isRepeat)
                    {
                        listEnemy.Add(item1);
                    }
                }
            }
        }
        if (listBoss.Count > 0)
        {
            listEnemy.AddRange(listBoss);
        }
        return listEnemy;
    }

    /// <summary>
    /// 能否进入战斗
    /// </summary>
    public bool CanFight(TowerD.TowerDVoManage voManage = null, bool tip = true)
    {
        // Uses the manager passed in, else the shared instance, else a new one. Fighting is
        // refused when no pet is positioned, and message 25002 is shown only if tip is true.
        if (voManage == null && TowerD.TowerDVoManage.instance == null)
        {
            voManage = new TowerD.TowerDVoManage();
        }
        else if (voManage == null)
        {
            voManage = TowerD.TowerDVoManage.instance;
        }
        List<TowerD.TowerDPetVO> listPet = voManage.GetListPetPositionVO();
        if (listPet.Count == 0)
        {
            if (tip)
            {
                DataPort.tip.ViewSys(Language.Get(25002, null, '#'), false);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 设置阵形
    /// </summary>
    public void SetFormation(TowerD.TowerDVoManage voManage, User_copyactivity_despair vo, Action<LitJson.JsonData> CB)
    {
        if (voManage == null)
        {
            if (TowerD.TowerDVoManage.instance != null)
            {
                // The old shared manager is removed before a fresh one replaces it.
                TowerD.TowerDVoManage.instance.remove();
            }
            voManage = new TowerD.TowerDVoManage();//当没有阵形时也要保存一次阵形
        }
        LitJson.JsonData jd = new LitJson.JsonData();
        int fightPower = 0;
        string str = string.Empty;
        string soldiersStr = string.Empty;
        // Defaults to 1 and is overwritten by the position of the lead pet; if several pets are
        // lead, the last one wins.
        int isLead = 1;
        List<TowerD.TowerDPetVO> listPet = voManage.GetListPetPositionVO();
        for (int i = 0; i < listPet.Count; i++)
        {
            if (listPet[i].isLead)
            {
                isLead = listPet[i].positionDespair;
            }
            // Pets at position 0 are left out of both strings, but their FightPower is still added
            // below.
            if (listPet[i].positionDespair != 0)
            {
                if (listPet[i].isSoldiers)
                {
                    if (string.IsNullOrEmpty(soldiersStr))
                    {
                        // Builds "{pos:id,...}". Example: pets at positions 2 (pid 11) and 5 (pid
                        // 14) give "{2:11,5:14}". Soldier entries use the soldier uid and go into
                        // otherpet instead.
                        soldiersStr = "{" + listPet[i].positionDespair + ":" + listPet[i].soldiers.uid;
                    }
                    else
                    {
                        soldiersStr += "," + listPet[i].positionDespair + ":" + listPet[i].soldiers.uid;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(str))
                    {
                        str = "{" + listPet[i].positionDespair + ":" + listPet[i].pvo.pid;
                    }
                    else
                    {
                        str += "," + listPet[i].positionDespair + ":" + listPet[i].pvo.pid;
                    }
                }
            }
            fightPower += listPet[i].pvo.FightPower;
        }
        if (!string.IsNullOrEmpty(soldiersStr))
        {
            soldiersStr += "}";
        }
        if (!string.IsNullOrEmpty(str))
        {
            str += "}";
        }
        // Either field is an empty string when it has no entries.
        jd["mypet"] = str;
        jd["otherpet"] = soldiersStr;
        jd["islead"] = isLead;
        TowerD.TowerDRideVO rideVO = voManage.GetRideFormat();
        if (rideVO != null)
        {
            // rid is sent only when a ride is set in the formation.
            jd["rid"] = rideVO.pvo.rid;
        }
        SocketController.api("Despair.setFormation", jd, CB);
    }

    /// <summary>
    /// 扫荡调用-实际进入战斗
    /// </summary>
    public void GoFight(Base_copyactivity_despair _vo)
    {
        LitJson.JsonData jd = new LitJson.JsonData();
        // The base row's id is sent as cid, and the same row is captured for the reply handler.
        jd["cid"] = _vo.id;
        SocketController.api("Despair.startFight", jd, (jb) => {
            fightCB(jb, _vo);
        });
    }

    private void fightCB(LitJson.JsonData obj,Base_copyactivity_despair _vo) {

        // The reply is viewed as an IDictionary so its optional keys can be tested with Contains.
        IDictionary s = obj;
        FightPlayerVO fighter = null;
        // A "player" entry means a helper is present. If the player's own guild mercenary is lead
        // and placed, the helper pet whose uid matches chooseuid, compared as strings, is marked
        // lead.
        if (s.Contains("player"))
        {
            fighter = new FightPlayerVO();
            fighter.SetData(obj["player"], FightStartTypeEnum.Despair);
            User_guild_mercenary user_guild_mercenary = DataPort.guild.GetMercenaryMy();
            if (user_guild_mercenary.islead && user_guild_mercenary.pos != 0)
            {
                for (int i = 0; i < fighter.listUserPets.Count; i++)
                {
                    if (user_guild_mercenary.chooseuid.Equals(fighter.listUserPets[i].uid.ToString()))
                    {
                        fighter.listUserPets[i].islead = true;
                    }
                }
            }
        }
        TowerD.TowerDVoManage voManage = null;
        if (TowerD.TowerDVoManage.instance == null)
        {
            voManage = new TowerD.TowerDVoManage();
        }
        else
        {
            voManage = TowerD.TowerDVoManage.instance;
        }
        int ftRes = 0;
        if (s.Contains("FT"))
        {
            // FT stays 0 when the reply has no FT key.
            ftRes = int.Parse(obj["FT"].ToString());
        }
        List<TowerD.TowerDPetVO> listPet = voManage.GetListPetPositionVO();
        List<User_pet> listUP = new List<User_pet>();
        // The fighting pets are the formation's non-soldier pets, followed by the helper's pets
        // when there is a helper.
        for (int i = 0; i < listPet.Count; i++)
        {
            if (!listPet[i].isSoldiers)
            {
                listUP.Add(listPet[i].pvo);
            }
        }
        if (fighter != null)
        {
            listUP.AddRange(fighter.listUserPets);
        }
        TowerD.TowerDRideVO rideVO = voManage.GetRideFormat();

        Base_fight fightBase = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + _vo.fightID, string.Empty);
        // fp is the summed FightPower of that combined list. Example: pets of 1200 and 800 give
        // 2000.
        XorInt fp = 0;
        for (int i = 0; i < listUP.Count; i++)
        {
            fp += listUP[i].FightPower;
        }
        // This may be null when the player has no record for this stage.
        User_copyactivity_despair _userBase = GetCopyByID(_vo.id);
        FightStartDespair fightStart = new FightStartDespair(listUP, rideVO == null ? 0 : rideVO.pvo.rid);
        fightStart.pets = listUP;
        fightStart.enemyFight = _vo.fightAdvice;
        fightStart.fightData = fightBase;
        fightStart.towerid = _vo.id;
        fightStart.myFight = fp;
        fightStart.ft = ftRes;
        // The display name is the base name followed directly by the layer number.
        fightStart.name = _vo.name + _vo.layer;
        FightStartCommon fsPe = GameInfo.Copy2FightStart(fightStart, _userBase, 0, fp);
        // The battle scene is loaded on the first fight; when a fight is already loaded, ReFight
        // is used instead.
        if (!GameInfo.isLoadFight)
        {
            GameInfo.LoadBattleScene(fightStart, _userBase, fp);
        }
        else
        {
            GameInfo.ReFight(fightStart);
        }
    }
    public void tipBuy(int num)
    {
        // After the player confirms, builds a purchase view for the water item from the item list
        // and the shop row whose award is "i_" plus the item id. The shop id is assigned to baseId
        // after the item id, so the shop id is the value that ends up in baseId.
        DataPort.tip.ViewAnswerGo(Language.Get(52033, null, '#'), Language.Get(4, null, '#'), () =>
        {
            TipBuyVo _tempVo = new TipBuyVo();
            Base_item foodBase = null;
            for (int i = 0; i < DataPort.item.ListBaseItem.Count; i++)
            {
                if (DataPort.item.ListBaseItem[i].id == BaseIDSet.ITEM_WATER)
                {
                    foodBase = DataPort.item.ListBaseItem[i];
                    break;
                }
            }
            Base_shop shop = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_shop>("base_shop", "award='i_" + BaseIDSet.ITEM_WATER.ToString() + "'", string.Empty);
            _tempVo.baseId = foodBase.id;
            _tempVo.num = num;
            _tempVo.name = foodBase.name;
            _tempVo.content = foodBase.info;
            _tempVo.currency = Currency.Spar;
            _tempVo.originData = foodBase;
            _tempVo.baseId = shop.id;
            _tempVo.price = shop.price;
            DataPort.tip.ViewBuy(_tempVo);
        }, null);
    }
}
