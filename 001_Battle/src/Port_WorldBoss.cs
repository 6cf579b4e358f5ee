/*
 * Holds the world-boss ranking, the fight log and the invite log loaded from server JSON, along
 * with base tables for bosses and awards that are loaded on first use. Each Load method replaces
 * its list whenever it is given non-null data. LoadUser builds the player's own rank entry, or a
 * placeholder when there is no data. WorldBossRank turns one JSON row into ids, three name slots,
 * rank, times, invites and a damage split.
 */
using System.Collections.Generic;
using LitJson;

public class Port_WorldBoss
{
    #region 属性

    /// <summary>
    /// 当用户的排名改变的时候
    /// </summary>
    public event System.Action onValueChanged;

    private List<Base_worldboss_award> listBaseWorldbossAward;
    private List<Base_worldboss> listBaseWorldboss;
    public Base_worldboss baseWorldbossToday;
    /// <summary>
    /// 世界Boss数据
    /// </summary>
    public List<Port_WorldBoss.WorldBossRank> queueNotSort = new List<Port_WorldBoss.WorldBossRank>();

    public List<User_worldboss> queueNotSortLog = new List<User_worldboss>();

    public List<User_worldboss_invite> queueNotSortInviteLog = new List<User_worldboss_invite>();    

    /// <summary>
    /// 玩家世界boss数据
    /// </summary>
    public WorldBossRank userWorldBossRank;

    /// <summary>
    /// Loaded on first use with the condition "1", which selects the whole table. Later reads
    /// return the cached list, and it is never reloaded.
    /// </summary>
    public List<Base_worldboss_award> ListBaseWorldbossAward
    {
        get
        {
            if (listBaseWorldbossAward == null)
            {
                listBaseWorldbossAward = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_worldboss_award>("base_worldboss_award", "1", string.Empty);
            }
            return listBaseWorldbossAward;
        }
    }

    public List<Base_worldboss> ListBaseWorldboss
    {
        get
        {
            if (listBaseWorldboss == null)
            {
                listBaseWorldboss = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_worldboss>("base_worldboss", "1", string.Empty);
            }
            return listBaseWorldboss;
        }
    }

    #endregion

    #region 函数

    public Port_WorldBoss() {
        
    }

    ~Port_WorldBoss()
    {
        onValueChanged = null;
    }
    
    /// <summary>
    /// 加载世界Boss数据
    /// </summary>
    public void Load(JsonData jsonData)
    {
        if (jsonData == null) return;
        // The list is replaced before the array check, so non-array data leaves it empty.
        queueNotSort = new List<Port_WorldBoss.WorldBossRank>();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                // Gives each entry a 1-based rank from its position in the array, which is used
                // only when the row has no "rank" key.
                WorldBossRank worldBossRank = new Port_WorldBoss.WorldBossRank(jsonData[i], i+ 1);
                queueNotSort.Add(worldBossRank);
            }
        }
    }

    public void LoadLog(JsonData jsonData)
    {
        if (jsonData == null) return;
        queueNotSortLog = new List<User_worldboss>();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                User_worldboss worldBossLog = new User_worldboss(jsonData[i]);

                // Log entries whose fid equals the player's own uid are skipped.
                if(worldBossLog.fid != DataPort.user.data.uid)
                    queueNotSortLog.Add(worldBossLog);
            }
        }
    }

    public void LoadInviteLog(JsonData jsonData)
    {
        if (jsonData == null) return;
        queueNotSortInviteLog = new List<User_worldboss_invite>();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                User_worldboss_invite worldBossInviteLog = new User_worldboss_invite(jsonData[i]);
                queueNotSortInviteLog.Add(worldBossInviteLog);
            }
        }
    }

    public void RemoveInviteLog(int _id)
    {
        for (int i = 0; i < queueNotSortInviteLog.Count; i++)
        {
            if (queueNotSortInviteLog[i].id == _id)
            {
                // Only the first entry with a matching id is removed; the break ends the loop
                // right after the list changes.
                queueNotSortInviteLog.Remove(queueNotSortInviteLog[i]);
                break;
            }
        }
    }

    public void LoadBossToday(int bossId){
        // Find leaves this null when no boss has that id.
        baseWorldbossToday = ListBaseWorldboss.Find(d => d.id == bossId);
    }

    public void LoadUser(JsonData jsonData)
    {
        if (jsonData == null)
        {
            // Placeholder entry for a player with no ranking data: it uses the player's own uid,
            // level and role, an empty fid and rank 666.
            userWorldBossRank = new WorldBossRank(new JsonData(), 1);
            userWorldBossRank.id = 1;
            userWorldBossRank.uid = DataPort.user.data.uid;
            userWorldBossRank.fid = string.Empty;
            userWorldBossRank.lv = DataPort.user.data.lv;
            userWorldBossRank.rankNum = 666;
            userWorldBossRank.roleId = DataPort.user.data.roleId;
        }
        else
        {
            userWorldBossRank = new WorldBossRank(jsonData,1);
        }

    }

    #endregion

    public class WorldBossRank
    {
        public int id;
        public int uid;
        public string fid;
        public List<string> name = new List<string>();
        public int lv;
        public int rankNum;
        public int roleId;
        public List<string> hurt = new List<string>();
        public string total ="0";
        public int times;
        public int invite;//剩余邀请上限数
        public WorldBossRank(JsonData jsonData,int _rankNum=1)
        {
            if (jsonData.Keys.Contains("id"))
            {
                id = int.Parse(jsonData["id"].ToString());
            }
            if (jsonData.Keys.Contains("uid"))
            {
                uid = int.Parse(jsonData["uid"].ToString());
            }
            if (jsonData.Keys.Contains("fid"))
            {
                fid = jsonData["fid"].ToString();
            }
            // The helper uids listed in fid, split on commas.
            string[] sizebg = fid.ToArray(',', true, true);
            name = new List<string>();
            // name always has three slots: slot 0 holds the player and slots 1 and 2 hold helpers
            // in the order they appear in fid.
            name.Add(string.Empty);
            name.Add(string.Empty);
            name.Add(string.Empty);
            int i;
            if (jsonData.Keys.Contains("friend"))
            {
                int ji = jsonData["friend"].Count;
                for (i = 0; i < ji; i++)
                {
                    // The friend entry whose uid matches this row fills name[0], lv and roleId.
                    // Any other friend entry is placed by its position in fid.
                    if (int.Parse(jsonData["friend"][i]["uid"].ToString()) == uid)
                    {
                        name[0] = jsonData["friend"][i]["name"].ToString();
                        lv = int.Parse(jsonData["friend"][i]["lv"].ToString());
                        roleId = int.Parse(jsonData["friend"][i]["roleId"].ToString());
                    }
                    else
                    {
                        int sl = sizebg.Length;
                        for (int k = 0; k < sl; k++)
                        {
                            if (sizebg[k].Equals(jsonData["friend"][i]["uid"].ToString()))
                            {
                                name[k + 1] = jsonData["friend"][i]["name"].ToString();
                            }
                        }
                    }
                }
            }

            // A "rank" key in the row overrides the positional rank.
            if (jsonData.Keys.Contains("rank"))
            {
                rankNum = int.Parse(jsonData["rank"].ToString());
            }
            else
            {
                rankNum = _rankNum;
            }
            if (jsonData.Keys.Contains("total"))
            {
                total = jsonData["total"].ToString();
            }
            if (jsonData.Keys.Contains("hurt"))
            {
                // hurt[0] becomes total minus each helper's damage, and the entries after it are
                // the helper damages. Example: total "1000" and hurt "300,200" give
                // ["500","300","200"]. total is parsed above this step, so the order matters;
                // without a total key, total stays "0".
                string[] sizeh = jsonData["hurt"].ToString().ToArray(',', true, true);
                int ji = sizeh.Length;
                hurt = new List<string>();
                hurt.Add(total);
                float hurtf = float.Parse(total);
                for (i = 0; i < ji; i++)
                {
                    hurt.Add(sizeh[i].ToString());
                    hurtf -= float.Parse(sizeh[i].ToString());
                }
                // "F0" formats the remaining damage as a whole number.
                hurt[0] = hurtf.ToString("F0");
            }
            if (jsonData.Keys.Contains("times"))
            {
                times = int.Parse(jsonData["times"].ToString());
            }
            if (jsonData.Keys.Contains("invite"))
            {
                invite = int.Parse(jsonData["invite"].ToString());
            }
        }
    }

}
