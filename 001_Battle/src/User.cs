/*
 * Holds the logged-in player's profile as public fields and auto-properties, filled from server
 * JSON. SetData only touches keys that are present in the JsonData, so a partial payload updates
 * those values and leaves the rest as they were. The constructor runs SetData once on the full
 * record. Several keys also invoke callback delegates after their value is stored, so subscribers
 * read the new state. Red-dot flags arrive as a comma string: HandlerRed diffs that string against
 * the previous one and invalidates the lazily parsed ListReds cache. CreateDay turns createtime
 * and the server clock into a day count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class User
{
    public int uid;
    public string name;
    public int lv;
    public int exp;
    /// <summary>
    /// Set only when an "exp" key arrives, from the base exp table row for the next level; it is
    /// not recalculated when only "lv" changes.
    /// </summary>
    public int expMax;
    public int roleId;
    public string avatar;
    public int action;//体力 
    public long actionTime;
    public long coinLeaveTime;
    public long timeLogin;
    public long createtime;
    public long spar;//星元
    public long gold;//金币
    public long badge;//徽章
    public int consCoin;
    public int consDis;
    public int cristal;//水晶
    public int gift;
    public int lively;//活跃
    public bool isRelicsMsg;//原青铜神殿
    public int teachID;//教程
    public int fight;//当前战斗力
    public int fightlv;//战力历史最高
    public long actionDay;//体力上限
    public string[] mid;
    public int despairid;

    /// <summary>
    /// Invoked by SetData whenever a "spar" key is present, after the switch below, even if the
    /// JSON type left spar unchanged.
    /// </summary>
    public System.Action OnSparChange;
    /// <summary>
    /// Receives the rebuilt ListReds after every "reds" update, whether or not any flag changed.
    /// </summary>
    public System.Action<List<int>> OnRedNew;
    public System.Action<String> onPlvNew;//升级科技
    public System.Action OnMissionDailyNew;
    public System.Action OnRMBNew;
    /// <summary>
    /// Cache behind ListReds; null means it is rebuilt from reds on the next read, and HandlerRed
    /// nulls it whenever reds is replaced.
    /// </summary>
    List<int> _listReds;
    /// <summary>
    /// Called at most once per SetData, when actGet, actGetTime or both arrive; the one that is
    /// absent is passed with its previously stored value.
    /// </summary>
    public System.Action<string, int> OnActionGetNew;
    /// <summary>
    /// Gets index to new flag value, only for positions that changed, and is not called when
    /// nothing changed.
    /// </summary>
    public System.Action<Dictionary<int, int>> OnRedDataNew;
    public System.Action<int> OnVipLvNew;
    public string pet=string.Empty;  //已上阵的神兽ID
    public string ride = string.Empty;
    public string dress =string.Empty;

    /// <summary>
    /// The delegates are still unassigned at this point, so this first SetData fires no callbacks;
    /// keys missing from data leave C# defaults, or the empty strings for pet, ride and dress.
    /// </summary>
    public User(JsonData data)
    {
        Debug.Log("user data init : " + data.ToJson());
        SetData(data);
    }

    //扩展：
    public int goldenNum//金币收获加成
    {
        get;
        set;
    }

    public int vip//vip等级
    {
        get;
        set;
    }
    public float RMBTotal{get;set;} //充值人命币

    public float spartotal { get; set; }  //充值星元数

    public int totalCharge { get; set; }  //精品礼包购买次数

    public int numAddAction { get; set; }	//当日购买体力次数

    public string[] shareNum{get; set;}

    public int honor{ get; set; }  //龙晶数量

    public int killDragonNum { get; set; } //领取屠龙大礼次数

    public int waveNum { get; set; }  //领取领取全民福利次数

    public int shareCity { get; set; }		//邀请函开启位置

    public string[] formation{get;set;}	//	系统开启第一次转换出战神兽

    public int town { get; set; }  //开矿所点

    public int tid { get; set; }	//	客户端记录

    public bool getFirst { get; set; }	//	个人补偿

    public int oldLv { get; set; }	//	fightLv升级之前等级

    public int weakID{ get; set; }	//	转战城池，玩家冲上最高难度（boss战为记录值），当重生下降等级时会记录下

    public bool firstCall { get; set; }	//	首次召唤标记
    public int skillCount { get; set; }  //当前技能池的技能数量
    public int buySkillTime { get; set; }  //重置次数
    public int skillCountET { get; set; }  //刷新时间

    public int maidNum { get; set; }  // 城镇女送水次数 
    public int touchNum { get; set; }  //	触控次数
    public int headoffNum { get; set; }  //斩首令次数
    public int highNum { get; set; }  //高级召唤次数
    public int conNum { get; set; }  //秘境靓次数
    public int buyHeadoff { get; set; }  //购买对手昨天次数

    public int food { get; set; }  //当前功臣

    public int skillNum { get; set; }  //	技能90分

    public int flower { get; set; }  //花灯

    public int social { get; set; }  //仙缘

    public int flowerRank { get; set; }  //花灯排名
    public string reds { get; set; }  //界面红点
    /// <summary>
    /// Parsed on first read from reds and reused until HandlerRed clears the cache; for example,
    /// reds "0,1,1" gives [0,1,1]. int.Parse throws FormatException on any entry that is not an
    /// integer.
    /// </summary>
    public List<int> ListReds
    {
        get
        {
            if (_listReds == null)
            {
                _listReds = new List<int>();
                string[] arr = StringExtensions.ToArray(reds, ',', true, true);
                for (int i = 0; i < arr.Length; i++)
                {
                    _listReds.Add(int.Parse(arr[i]));
                }
            }
            return _listReds;
        }
    }

    public int strength { get; set; }  //一键加成等级

    public int love { get; set; }  //亲密

    public string plv { get; set; }  //	科技等级

    public int gid { get; set; }  //公会id

    public int exitTime { get; set; }  //退出时间

    public int hitBoss { get; set; }  //伤害世界boss记录

    public int soul { get; set; }  //魂

    public int soulTime { get; set; }  //冷却时间

    public int overSoul { get; set; }  //溢出魂

    public int saveSoul { get; set; }  //保存魂

    public string actGet { get; set; }  //活动领取情况

    public int actGetTime { get; set; }  //活动领取情况的领取时间

    public int lostTips { get; set; }  //随机祝福

    public int flock { get; set; }  //雇佣仙女次数

    public string[] sevenGet { get; set; }  //七日领取情况

    public int point { get; set; }  //积分

    public int setmid { get; set; }  //竞技场

    public int wishLv { get; set; }  //神兽之招募等级

    public int wishTimes { get; set; }  //神兽之招募抽取次数 -1为第一次抽取

    public int wishFreeTime { get; set; }  //神兽之招募免费次数时间

    public int pumpScore { get; set; }  //抽奖炸弹积分

    public int fsCoin { get; set; }  //仙山币

    public string[] chargenum { get; set; }  //普通充值的次数 id,数量;id2,数量2;

    public int glabadge { get; set; }  //已购图腾次数
    public int cbadge { get; set; }  //小图腾免费时间
    public int ebadge { get; set; }  //大图腾免费时间

    /// <summary>
    /// Each block is guarded by a key check, so the order of the blocks matters only where one
    /// value depends on another, as expMax depends on lv. Most values use direct casts on JsonData;
    /// a few go through ToString and then Parse, so they accept whatever JSON type carries the
    /// digits.
    /// </summary>
    public void SetData(JsonData data)
    {
        if (((IDictionary)data).Contains("uid"))
        {
            uid = int.Parse(data["uid"].ToString());
        }
        if (((IDictionary)data).Contains("name"))
        {
            name = (string)data["name"];
        }
        if (((IDictionary)data).Contains("lv"))
        {
            lv = (int)data["lv"];
       }
        // This block runs after the lv block, so a level that arrives in the same payload is used
        // for expMax; if exp comes without lv, the stored lv is used.
        if (((IDictionary)data).Contains("exp"))
        {
            exp = (int)data["exp"];
            // Looks up the row for level lv + 1, capped at GameConfig.PET_LV_MAX. With lv 9 and a
            // cap of 50 it reads row 10; at lv 50 it reads row 50 again.
            Base_exp curLVExp = DataPort.pet.ListBaseExp.Find((Base_exp d) =>
            {
                return d.lv == Mathf.Min(lv + 1, GameConfig.PET_LV_MAX);
            });
            expMax = curLVExp.exp2;
        }
        if (((IDictionary)data).Contains("avatar"))
        {
            avatar = (string)data["avatar"];
        }
        if (((IDictionary)data).Contains("roleId"))
        {
            roleId = (int)data["roleId"];
        }
        if (((IDictionary)data).Contains("action"))
        {
            action = (int)data["action"];
        }
        if (((IDictionary)data).Contains("actionTime"))
        {
            actionTime = (int)data["actionTime"];
        }
        if (((IDictionary)data).Contains("timeLogin"))
        {
            timeLogin = (int)data["timeLogin"];
        }
        if (((IDictionary)data).Contains("createtime"))
        {
            createtime = (int)data["createtime"];
        }
        if (((IDictionary)data).Contains("teachID"))
        {
            teachID = (int)data["teachID"];
        }
        if (((IDictionary)data).Contains("fight"))
        {
            fight = (int)data["fight"];
        }
        if (((IDictionary)data).Contains("fightlv"))
        {
            fightlv = (int)data["fightlv"];
        }
        if (((IDictionary)data).Contains("spar"))
        {
            // Reads the value according to the JSON type LitJson reports, Int or Long; any other
            // type leaves spar at its old value.
            switch (data["spar"].GetJsonType())
            {
                case JsonType.Int:
                    spar = (int)data["spar"];
                    break;
                case JsonType.Long:
                    spar = (long)data["spar"];
                    break;
                default: break;
            }

            if (OnSparChange != null)
                OnSparChange();
        }
        if (((IDictionary)data).Contains("gold"))
        {
            // Same Int/Long handling as spar, but no callback fires for gold.
            switch (data["gold"].GetJsonType())
            {
                case JsonType.Int:
                    gold = (int)data["gold"];
                    break;
                case JsonType.Long:
                    gold = (long)data["gold"];
                    break;

                default: break;
            }
        }
        if (((IDictionary)data).Contains("isRelicsMsg"))
        {
            // Arrives as an int flag, and any nonzero value counts as true.
            isRelicsMsg = ((int)data["isRelicsMsg"]) == 0 ? false : true;
        }

        if (((IDictionary)data).Contains("goldenNum"))
        {
            goldenNum = (int)data["goldenNum"];
        }

        if (((IDictionary)data).Contains("vip"))
        {
            vip = (int)data["vip"];
            // Fires after vip is assigned, so a handler can read either the argument or the
            // property.
            if (OnVipLvNew != null)
                OnVipLvNew(vip);
        }
        if (((IDictionary)data).Contains("RMBTotal"))
        {
            // Parsed from text, so the value may arrive as an integer, a decimal or a string.
            RMBTotal = float.Parse(data["RMBTotal"].ToString());
            if(OnRMBNew != null)
                OnRMBNew();
        }
        if (((IDictionary)data).Contains("spartotal"))
        {
            spartotal = float.Parse(data["spartotal"].ToString());
        }
        if (((IDictionary)data).Contains("totalCharge"))
        {
            totalCharge = (int)data["totalCharge"];
        }
        if (((IDictionary)data).Contains("numAddAction"))
        {
            numAddAction = (int)data["numAddAction"];
        }
        
        if(((IDictionary)data).Contains("shareNum"))
        {
            // Plain String.Split on ','; for example, "1,,2" yields three entries, one of them
            // empty.
            shareNum = ((string)data["shareNum"]).Split(new char[] { ',' });
        }
        if (((IDictionary)data).Contains("actionDay"))
        {
            actionDay = (int)data["actionDay"];
        }
        
        if(((IDictionary)data).Contains("killDragonNum"))
        {
            killDragonNum = (int)data["killDragonNum"];
        }
        
        if(((IDictionary)data).Contains("waveNum"))
        {
            waveNum = (int)data["waveNum"];
        }
        
        if(((IDictionary)data).Contains("shareCity"))
        {
            shareCity = (int)data["shareCity"];
        }
        
        if(((IDictionary)data).Contains("formation"))
        {
            // Same splitting as shareNum.
            formation = ((string)data["formation"]).Split(new char[] { ',' });
        }
        if(((IDictionary)data).Contains("honor"))
        {
            honor = (int)data["honor"];
        }
       
        if (((IDictionary)data).Contains("gift"))
        {
            gift = (int)data["gift"];
        }
        if (((IDictionary)data).Contains("lively"))
        {
            lively = (int)data["lively"];
            if (OnMissionDailyNew != null)
                OnMissionDailyNew();
        }
        if (((IDictionary)data).Contains("badge"))
        {
            badge = (int)data["badge"];
        }
        if (((IDictionary)data).Contains("consCoin"))
        {
            consCoin = ((int)data["consCoin"]);
        }
        if (((IDictionary)data).Contains("consDis"))
        {
            consDis = ((int)data["consDis"]);
        }
        if (((IDictionary)data).Contains("cristal"))
        {
            cristal = ((int)data["cristal"]);
        }
        if (((IDictionary)data).Contains("town"))
        {
            town = ((int)data["town"]);
        }
        if (((IDictionary)data).Contains("getFirst"))
        {
            // Uses the same 0/nonzero convention as isRelicsMsg.
            getFirst = ((int)data["getFirst"]) == 0 ? false : true;
        }
        if (((IDictionary)data).Contains("oldLv"))
        {
            oldLv = ((int)data["oldLv"]);
        }
        if (((IDictionary)data).Contains("tid"))
        {
            tid = ((int)data["tid"]);
        }
        if (((IDictionary)data).Contains("weakID"))
        {
            weakID = ((int)data["weakID"]);
        }
        if (((IDictionary)data).Contains("firstCall"))
        {
            // Read as a JSON boolean, unlike getFirst and isRelicsMsg, which arrive as ints.
            firstCall = (bool)data["firstCall"];
        }
        if (((IDictionary)data).Contains("skillCount"))
        {
            skillCount = (int)data["skillCount"];
        }
        if (((IDictionary)data).Contains("skillCountET"))
        {
            skillCountET = (int)data["skillCountET"];
        }
        if (((IDictionary)data).Contains("buySkillTime"))
        {
            buySkillTime = (int)data["buySkillTime"];
        }

        if (((IDictionary)data).Contains("maidNum"))
        {
            maidNum = (int)data["maidNum"];
        }
        if (((IDictionary)data).Contains("touchNum"))
        {
            touchNum = (int)data["touchNum"];
        }
        if (((IDictionary)data).Contains("headoffNum"))
        {
            headoffNum = (int)data["headoffNum"];
        }
        if (((IDictionary)data).Contains("highNum"))
        {
            highNum = (int)data["highNum"];
        }
        if (((IDictionary)data).Contains("conNum"))
        {
            conNum = (int)data["conNum"];
        }
        if (((IDictionary)data).Contains("buyHeadoff"))
        {
            buyHeadoff = (int)data["buyHeadoff"];
        }

        if (((IDictionary)data).Contains("food"))
        {
            food = (int)data["food"];
        }

        if (((IDictionary)data).Contains("skillNum"))
        {
            skillNum = (int)data["skillNum"];
        }
        if (((IDictionary)data).Contains("flower"))
        {
            flower = (int)data["flower"];
        }
        if (((IDictionary)data).Contains("social"))
        {
            social = (int)data["social"];
        }
        if (((IDictionary)data).Contains("flowerRank"))
        {
            flowerRank = (int)data["flowerRank"];
        }

        if (((IDictionary)data).Contains("mid"))
        {
            // ToString is taken first, so a numeric JSON value is split from its text form.
            mid = data["mid"].ToString().ToArray(',', true, true);
        }
        if (((IDictionary)data).Contains("reds"))
        {
            // Routed through HandlerRed instead of assigned here, because the diff needs the old
            // reds value before it is replaced.
            HandlerRed((string)data["reds"]);
        }
        if (((IDictionary)data).Contains("strength"))
        {
            strength = (int)data["strength"];
        }
        if (((IDictionary)data).Contains("plv"))
        {
            plv = (string)data["plv"];
            // Registers the "sciencePerson" keyword with DataPort.pet on every plv update, before
            // onPlvNew fires.
            DataPort.pet.AddKeyWord("sciencePerson", 1);
            if (this.onPlvNew != null)
                onPlvNew(plv);
        }
        if (((IDictionary)data).Contains("gid"))
        {
            gid = (int)data["gid"];
        }

        if (((IDictionary)data).Contains("exitTime"))
        {
            exitTime = (int)data["exitTime"];
        }
        if (((IDictionary)data).Contains("hitBoss"))
        {
            hitBoss = (int)data["hitBoss"];
        }
        if (((IDictionary)data).Contains("soul"))
        {
            soul = int.Parse(data["soul"].ToString());
        }
        if (((IDictionary)data).Contains("soulTime"))
        {
            soulTime = (int)data["soulTime"];
        }
        if (((IDictionary)data).Contains("overSoul"))
        {
            overSoul = (int)data["overSoul"];
        }
        if (((IDictionary)data).Contains("saveSoul"))
        {
            saveSoul = (int)data["saveSoul"];
        }
        if (((IDictionary)data).Contains("love"))
        {
            love = (int)data["love"];
        }
        if (((IDictionary)data).Contains("lostTips"))
        {
            lostTips = (int)data["lostTips"];
        }

        // Collects both actGet keys, so OnActionGetNew fires once with both values rather than
        // once for each key.
        bool isActGet = false;
        if (((IDictionary)data).Contains("actGet"))
        {
            actGet = (string)data["actGet"];
            isActGet = true;
        }
        if (((IDictionary)data).Contains("actGetTime"))
        {
            actGetTime = (int)data["actGetTime"];
            isActGet = true;
        }
        if (isActGet)
        {
            if (OnActionGetNew != null)
                OnActionGetNew(actGet, actGetTime);
        }

        if (((IDictionary)data).Contains("flock"))
        {
            flock = (int)data["flock"];
        }
        if (((IDictionary)data).Contains("sevenGet"))
        {
            sevenGet = data["sevenGet"].ToString().ToArray(',', true, true);
        }
        if (((IDictionary)data).Contains("point"))
        {
            point = (int)data["point"];
        }
        if (((IDictionary)data).Contains("setmid"))
        {
            setmid = (int)data["setmid"];
        }
        if (((IDictionary)data).Contains("wishLv"))
        {
            wishLv = (int)data["wishLv"];
        }
        if (((IDictionary)data).Contains("wishTimes"))
        {
            wishTimes = (int)data["wishTimes"];
        }
        if (((IDictionary)data).Contains("wishFreeTime"))
        {
            wishFreeTime = (int)data["wishFreeTime"];
        }
        if (((IDictionary)data).Contains("pumpScore"))
        {
            pumpScore = (int)data["pumpScore"];
        }
        if (((IDictionary)data).Contains("fsCoin"))
        {
            fsCoin = (int)data["fsCoin"];
        }
        if (((IDictionary)data).Contains("despairid"))
        {
            despairid = int.Parse(data["despairid"].ToString());
        }
        if (((IDictionary)data).Contains("glabadge"))
        {
            glabadge = int.Parse(data["glabadge"].ToString());
        }
        if (((IDictionary)data).Contains("cbadge"))
        {
            cbadge = int.Parse(data["cbadge"].ToString());
        }
        if (((IDictionary)data).Contains("ebadge"))
        {
            ebadge = int.Parse(data["ebadge"].ToString());
        }
        if (((IDictionary)data).Contains("chargenum"))
        {
            chargenum = data["chargenum"].ToString().ToArray(',', true, true);
        }
    }

    /// <summary>
    /// Counts calendar days since creation, starting at 1. The creation time is truncated to
    /// midnight of its day; for example, created at 23:00 with server time 01:00 the next day gives
    /// 25 hours, 90000 seconds, 90000 / 86400 = 1, so it returns 2.
    /// </summary>
    public int CreateDay
    {
        get
        {
            var crTime = createtime.ToString();
            // Both timestamps are converted by Func.GetTime from their string form.
            var cuTime = Singleton.Instance.curServerTime.ToString();
            DateTime crCurrentTime = Func.GetTime(crTime);
            DateTime crRefreshTime = new DateTime(crCurrentTime.Year, crCurrentTime.Month, crCurrentTime.Day, 0, 0, 0);
            DateTime cuCurrentTime = Func.GetTime(cuTime);
            int distance = System.Convert.ToInt32((cuCurrentTime - crRefreshTime).TotalSeconds);
            int day = distance / 86400;
            return day + 1;
        }
    }
    // 模块红点设置
    private void HandlerRed(string newData)
    {
        string oldData = reds;
        var arrold = oldData.ToArray(',', true, true);
        var arrnew = newData.ToArray(',', true, true);
        Dictionary<int, int> changeData = new Dictionary<int, int>();
        for (int i = 0; i < arrnew.Length; i++)
        {
            if (i < arrold.Length)
            {
                // At positions present in both strings, only 0↔1 flips count; any other value pair
                // is not reported.
                if ((arrold[i] == "0" && arrnew[i] == "1") || ((arrold[i] == "1")&&(arrnew[i] == "0")))
                {
                    changeData.Add(i, int.Parse(arrnew[i]));
                }
            }
            else
            {
                // Positions beyond the old list always count as changed, whatever their value.
                changeData.Add(i, int.Parse(arrnew[i]));
            }
        }
        if (changeData.Count > 0)
        {
            if (OnRedDataNew != null)
                OnRedDataNew(changeData);
        }
        // The cache is cleared before reds is replaced, so the ListReds read below parses newData.
        _listReds = null;
        reds = newData;
        if (OnRedNew != null)
            OnRedNew(ListReds);
    }

    /// <summary>
    /// Runs only when the garbage collector finalizes the object, and then drops the delegate and
    /// list references.
    /// </summary>
    ~User()
    {
        OnSparChange = null;
        OnRedNew = null;
        onPlvNew = null;
        OnMissionDailyNew = null;
        OnRMBNew = null;
        _listReds = null;
        OnActionGetNew = null;
        OnRedDataNew = null;
        OnVipLvNew = null;
    }
}
