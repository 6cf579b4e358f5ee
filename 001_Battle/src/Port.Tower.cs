/*
 * Holds the player's tower progress and starts tower fights. Load and LoadTower merge server JSON,
 * either one object or an array, into two lists keyed by id, updating existing entries in place;
 * getCurrLayer then picks the highest reached layer. Fight builds the Tower.StartFight request
 * from the team in TowerVoManage and the current layer. FightCB turns the reply into a
 * FightStartTower and loads or restarts the battle scene. LoadUserTowerFight keeps world level and
 * coefficients, which fall back to defaults before any data arrives.
 */
using LitJson;
using System;
using M;
using DB;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using TowerUI;


public class Port_Tower : IPort
{
    /// <summary>
    /// Activity tower entries, at most one per id.
    /// </summary>
    private List<User_copyActTower> queue = new List<User_copyActTower>();
    /// <summary>
    /// Tower entries, at most one per id; the player's own entry is found by uid.
    /// </summary>
    private List<User_tower> queueTower = new List<User_tower>();
    private List<Base_copyActivityTower> _listBaseCopyActivityTower;

    public Action<User_copyActTower> OnValueChange;
    public User_tower_fight utf;
    public Action<User_tower> OnValueChangeTower;
    

    public List<Base_copyActivityTower> ListBaseCopyActivityTower
    {
        get
        {
            if (_listBaseCopyActivityTower == null)
            {
                _listBaseCopyActivityTower = DBManager.I.DBH.SelectDB<Base_copyActivityTower>("base_copyActivity_tower", string.Empty, string.Empty);
            }
            return _listBaseCopyActivityTower;
        }
        set
        {
            _listBaseCopyActivityTower = value;
        }
    }

    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUser(jsonData[i]);
            }
        }
        else
        {
            AddUser(jsonData);
        }
    }
    void AddUser(JsonData jsonData)
    {
        bool isCopy = false;
        int id = (int)jsonData["id"];
        // Setting i to length ends the loop after the first match; an id not yet seen is appended
        // instead.
        for (int i = 0, length = queue.Count; i < length; i++)
        {
            if (queue[i].id == id)
            {
                isCopy = true;
                User_copyActTower item = queue[i];
                item.setData(jsonData);

                i = length;
            }
        }
        if (!isCopy)
        {
            queue.Add(new User_copyActTower(jsonData));
        }
    }

    public User_copyActTower getCurrLayer()
    {
        // Scans from the end with a strict greater-than, so among equal layers the entry nearest
        // the end wins. E.g. layers [3, 5, 5] return index 2. If no layer exceeds 0, index 0 is
        // returned.
        int layer = 0;
        int count = 0;
        if (queue.Count == 0)
        {
            return null;
        }
        for (int i = queue.Count - 1; i >= 0; i--)
        {
            if (queue[i].layer > layer)
            {
                layer = queue[i].layer;
                count = i;                
            }
        }
        return queue[count];
    }

    public List<User_copyActTower> GetAll() { return queue; }

    /// <summary>
    /// 前往层级
    /// </summary>
    /// <param name="layer"></param>
    /// <returns></returns>
    public User_copyActTower GetVoBuyLayer(int layer)
    {
        // Returns the first entry in list order whose layer is above the given one, which need not
        // be the next layer up.
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].layer > layer)
            {
                return queue[i];
            }
        }
        return null;
    }

    public void LoadUserTowerFight(LitJson.JsonData jd)
    {
        // The same object is reused and refreshed on later loads.
        if (utf == null)
        {
            utf = new User_tower_fight();
        }
        utf.SetData(jd);
    }

   

    public void Destroy()
    {
        ListBaseCopyActivityTower = null;
    }
    
    public void LoadTower(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserTower(jsonData[i]);
            }
        }
        else
        {
            AddUserTower(jsonData);
        }
    }
    void AddUserTower(JsonData jsonData)
    {
        bool isCopy = false;
        // A partial update holding only isPass goes to the first tower entry with no id lookup.
        // With no tower stored yet, it falls through to the id path instead.
        if (jsonData.Count == 1 && ((IDictionary)jsonData).Contains("isPass") && queueTower.Count > 0)
        {
            queueTower[0].setData(jsonData);
            return;
        }
        else
        {
            int id = (int)jsonData["id"];
            for (int i = 0, length = queueTower.Count; i < length; i++)
            {
                if (queueTower[i].id == id)
                {
                    isCopy = true;
                    User_tower item = queueTower[i];
                    item.setData(jsonData);

                    i = length;
                }
            }
            if (!isCopy)
            {
                queueTower.Add(new User_tower(jsonData));
            }
        }
    }

    public User_tower GetMainTower()
    {
        if (queueTower.Count == 0)
        {
            return null;
        }
        for (int i = 0; i < queueTower.Count; i++)
        {
            // Matches the logged-in user's uid; returns null when no entry belongs to them.
            if (queueTower[i].uid == DataPort.user.data.uid)
            {
                return queueTower[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 能否战斗
    /// </summary>
    /// <returns>The fight.</returns>
    public bool CanFight(TowerUI.TowerVoManage voManage = null, bool tip = true)
    {
        // With no team given, any existing TowerVoManage instance is removed and a fresh one is
        // built.
        if (voManage == null)
        {
            if (TowerUI.TowerVoManage.instance != null)
            {
                TowerUI.TowerVoManage.instance.remove();
            }
            voManage = new TowerUI.TowerVoManage();
        }
        List<TowerUI.TowerPetVO> arrPet = voManage.GetListPetPositionVO();
        // At least three positioned pets are needed; when tip is set, a system message explains
        // the refusal.
        if (arrPet.Count < 3)
        {
            if (tip)
            {
                DataPort.tip.ViewSys(Language.Get(27044, null, '#'));
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// 挑战
    /// </summary>
    /// <param name="voManage"></param>
    public void Fight(TowerUI.TowerVoManage voManage = null)
    {
        if (voManage == null)
        {
            if (TowerUI.TowerVoManage.instance != null)
            {
                TowerUI.TowerVoManage.instance.remove();
            }
            voManage = new TowerUI.TowerVoManage();
        }
        JsonData nsend = new JsonData();
        // The target tower is the highest reached layer from getCurrLayer.
        User_copyActTower utow = DataPort.tower.getCurrLayer();
        int fight = 0;
        List<TowerPetVO> arrPet = voManage.GetListPetPositionVO();
        // The reported fight value is the sum of FightPower over the whole team.
        for (int i = 0; i < arrPet.Count; i++)
        {
            fight += arrPet[i].pvo.FightPower;
        }
        nsend["towerid"] = utow.towerid;
        nsend["fight"] = fight;
        TowerRideVO trvo = voManage.GetRideFormat();
        if (trvo != null)
        {
            nsend["rideid"] = trvo.pvo.rid;
        }
        for (int i = 0; i < arrPet.Count; i++)
        {
            // Each pet on a nonzero tower position is sent under that position number as key; e.g.
            // position 2 becomes field "2" holding its pid.
            if (arrPet[i].positionTower != 0)
            {
                JsonData jdPet = new JsonData();
                jdPet["pid"] = arrPet[i].pvo.pid;
                nsend[arrPet[i].positionTower.ToString()] = jdPet;
            }
        }
        // The server reply is handled by FightCB.
        SocketController.api("Tower.StartFight", nsend, FightCB);
    }
    private void FightCB(JsonData obj)
    {
        TowerVoManage voManage;
        // Reuses the team from Fight while its instance still exists; otherwise the team is
        // rebuilt.
        if (TowerVoManage.instance == null)
        {
            voManage = new TowerVoManage();
        }
        else
        {
            voManage = TowerVoManage.instance;
        }
        User_copyActTower utow = DataPort.tower.getCurrLayer();
        List<TowerPetVO> arrPet = voManage.GetListPetPositionVO();
        List<User_pet> arrUP = new List<User_pet>();
        for (int i = 0; i < arrPet.Count; i++)
        {
            // blood is divided by 100 to give the starting HP value; e.g. 80 gives 0.8.
            arrPet[i].pvo.hpPStart = arrPet[i].pvo.blood / 100f;
            arrUP.Add(arrPet[i].pvo);
        }
        TowerRideVO trvo = voManage.GetRideFormat();
        Base_fight bfight = DBManager.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + utow.baseData.fightID, string.Empty);
        string fightPro;
        // fightPro comes from the reply's user_copyActivity_tower block and is empty when that
        // block is missing.
        if (((IDictionary)obj).Contains("user_copyActivity_tower"))
        {
            fightPro = obj["user_copyActivity_tower"]["fightPro"].ToString();
        }
        else
        {
            fightPro = string.Empty;
        }
        // Team power is summed again into an XorInt and cast back to int for the fight data.
        XorInt myFight = 0;
        List<TowerPetVO> arrPetF = voManage.GetListPetPositionVO();
        for (int i = 0; i < arrPetF.Count; i++)
        {
            myFight += arrPetF[i].pvo.FightPower;
        }
        FightStartTower fd = new FightStartTower(arrUP, fightPro, trvo == null ? 0 : trvo.pvo.rid);
        fd.enemyFight = utow.baseData.fightAdvice;
        fd.fightData = bfight;
        fd.towerid = utow.towerid;
        fd.myFight = (int)myFight;
        fd.name = Language.Get(27026, new string[] { utow.layer.ToString() }, '#');
        // Loads the battle scene the first time; when a battle scene is already loaded, the fight
        // is restarted instead.
        if (GameInfo.isLoadFight == false)
        {
            GameInfo.LoadBattleScene(fd);
        }
        else
        {
            GameInfo.ReFight(fd);
        }
    }
    /// <summary>
    /// 世界怪物等级
    /// </summary>
    /// <returns>The world lv.</returns>
    public int GetWorldLv()
    {
        // Level getters default to 0 and coefficient getters to 1 until LoadUserTowerFight has
        // run.
        if (utf != null)
        {
            return utf.lv;
        }
        return 0;
    }
    public int GetMonsterLv()
    {
        if (utf != null)
        {
            return utf.mlv;
        }
        return 0;
    }
    /// <summary>
    /// 世界系数
    /// </summary>
    /// <returns>The world diff.</returns>
    public float GetWorldDiff()
    {
        if (utf != null)
        {
            return utf.coe;
        }
        return 1f;
    }
    public float GetMonsterDiff()
    {
        if (utf != null)
        {
            return utf.mcoe;
        }
        return 1f;
    }
}
