/*
 * Holds the client-side guild state built from server JSON: the player's own guild, a guild list,
 * members, applications, mercenaries, logs and boss data. The loaders for guilds, members,
 * applications and mercenaries take either one object or an array. They upsert each record by id
 * (or by gid and uid), refreshing a matching entry in place through SetData and appending new
 * ones, so a load never drops a record. Logs and the boss list are rebuilt on each load instead.
 * Queries filter the lists against the logged-in user's uid from DataPort. Leaving a guild closes
 * the guild panels before clearing the local guild data.
 */
using LitJson;
using M;
using System.Collections.Generic;
using UnityEngine;
using System;
using DB;

public class Port_Guild
{
    private List<User_guild_mercenary> listGuildMercenary = new List<User_guild_mercenary>();
    /// <summary>
    /// Cached record of the user's own mercenary. GetMercenaryMy fills it lazily, and
    /// AddMercenaryList clears it whenever a record with the same id arrives, so the next lookup
    /// rescans the list.
    /// </summary>
    private User_guild_mercenary MyMercenary;
    public Action onChangedMercenary;

    private List<User_guild_member> UserMember = new List<User_guild_member>();

    public Action<User_guild_member> onValueChangedMember;
    public Action<int> onChangedIcon;

    private List<User_guild_log> UserGuildLog = new List<User_guild_log>();

    private List<User_guild_apply> UserApply = new List<User_guild_apply>();

    private List<User_guild_boss> userGuildBossList = new List<User_guild_boss>();

    public System.Action onChangedUserGuild;
    public User_guild userGuild;
    public User_guild_boss userGuildBoss;
    public GuildBossPrizeData guildBossPrizeData;
    public List<User_guild> userGuildList = new List<User_guild>();

    private List<Base_guild_active> _listActive;

    /// <summary>
    /// Loaded once on first access from the base_guild_active table with condition "1", then kept
    /// for the object's lifetime. Later table changes are not picked up.
    /// </summary>
    public List<Base_guild_active> listActive
    {
        get
        {
            if (_listActive == null)
            {
                _listActive = DBManager.I.DBH.SelectDB<Base_guild_active>("base_guild_active", "1", string.Empty);
            }
            return _listActive;
        }
    }

    public Base_guild_active GetActiveByType(string _type)
    {
        // Returns the first entry whose type equals _type, or null when none matches.
        return listActive.Find(p => _type == p.type);
    }

    /// <summary>
    /// Drops the member and icon subscribers when the object is collected.
    /// </summary>
    ~Port_Guild()
    {
        onValueChangedMember = null;
        onChangedIcon = null;
    }

    /// <summary>
    /// Only forwards the id to the onChangedIcon subscriber, if there is one; nothing is stored
    /// here.
    /// </summary>
    public void changeIcon(int _id)
    {
        if(onChangedIcon != null)
        {
            onChangedIcon(_id);
        }
    }

    /// <summary>
    /// Null input is ignored. Otherwise one User_guild instance is created on first use and then
    /// refreshed in place, so anyone holding the reference sees the new values. onChangedUserGuild
    /// fires after each non-null load.
    /// </summary>
    public void LoadUserGuild(JsonData jsonData)
    {
        if (jsonData == null)
        {
            return;
        }
        if (userGuild == null)
        {
            userGuild = new User_guild();
        }
        userGuild.SetData(jsonData);
        if (onChangedUserGuild != null)
        {
            onChangedUserGuild();
        }
    }

    public void LoadMercenary(JsonData jsonData)
    {
        if (jsonData == null)
        {
            return;
        }
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddMercenaryList(jsonData[i]);
            }
        }
        else
        {
            AddMercenaryList(jsonData);
        }
    }

    /// <summary>
    /// 加载公会列表
    /// </summary>
    /// <param name="jsonData"></param>
    public void LoadGuildList(JsonData jsonData)
    {
        // There is no null check here, unlike LoadMercenary, so jsonData must be non-null.
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddGuildList(jsonData[i]);
            }
        }
        else
        {
            AddGuildList(jsonData);
        }
    }

    /// <summary>
    /// 加载用户的申请公会信息
    /// </summary>
    /// <param name="jsonData"></param>
    public void LoadUserApply(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserApply(jsonData[i]);
            }
        }
        else
        {
            AddUserApply(jsonData);
        }
    }

    /// <summary>
    /// 添加用户申请信息
    /// </summary>
    /// <param name="jsonData"></param>
    private void AddUserApply(JsonData jsonData)
    {
        // Applications are keyed by guild id and user id, so each applicant to a guild keeps its
        // own entry.
        int gid = (int)jsonData["gid"];
        int uid = (int)jsonData["uid"];
        bool isExit = false;
        // The scan does not stop at the first match, so every stored entry with this gid and uid
        // is refreshed.
        for (int i = 0; i < UserApply.Count; i++)
        {
            if (UserApply[i].gid == gid && UserApply[i].uid == uid)
            {
                isExit = true;
                UserApply[i].SetData(jsonData);
            }
        }
        if (!isExit)
        {
            UserApply.Add(new User_guild_apply(jsonData));
        }
    }

    /// <summary>
    /// 添加公会列表数据
    /// </summary>
    /// <param name="jsonData"></param>
    private void AddGuildList(JsonData jsonData)
    {
        // Guilds are matched on the payload's "id" field against User_guild.id.
        int gid = (int)jsonData["id"];
        bool isExit = false;
        for (int i = 0; i < userGuildList.Count; i++)
        {
            if (userGuildList[i].id == gid)
            {
                isExit = true;
                userGuildList[i].SetData(jsonData);
            }
        }
        if (!isExit)
        {
            userGuildList.Add(new User_guild(jsonData));
        }
    }

    private void AddMercenaryList(JsonData jsonData)
    {
        int id = (int)jsonData["id"];
        UnityEngine.Debug.Log(jsonData["uid"] + "   " + jsonData["name"]);
        bool isExit = false;
        // Clears the cached own mercenary when this record has its id, so GetMercenaryMy finds it
        // again by uid.
        if (MyMercenary != null && MyMercenary.id == id)
        {
            MyMercenary = null;
        }
        for (int i = 0; i < listGuildMercenary.Count; i++)
        {
            if (listGuildMercenary[i].id == id)
            {
                isExit = true;
                listGuildMercenary[i].SetData(jsonData);
            }
        }
        if (!isExit)
        {
            listGuildMercenary.Add(new User_guild_mercenary(jsonData));
        }
        // The callback fires once per record, so an array of five mercenaries raises it five
        // times.
        if(onChangedMercenary != null)
        {
            onChangedMercenary();
        }
    }

    public void LoadUserMember(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserMemberData(jsonData[i]);
            }
        }
        else
        {
            AddUserMemberData(jsonData);
        }
    }

    private void AddUserMemberData(JsonData jsonData)
    {
        // Members are keyed by uid alone, whatever their gid.
        int uid = (int)jsonData["uid"];
        bool isExit = false;
        for (int i = 0; i < UserMember.Count; i++)
        {
            if (UserMember[i].uid == uid)
            {
                isExit = true;
                UserMember[i].SetData(jsonData);
            }
        }
        if (!isExit)
        {
            UserMember.Add(new User_guild_member(jsonData));
        }
        // Subscribers receive null rather than the changed member, and the event fires once per
        // record.
        if (onValueChangedMember != null)
        {
            onValueChangedMember(null);
        }
    }

    /// <summary>
    /// If the user's own member record is present, this returns the members sharing its gid. If
    /// not, it returns every member whose gid is not 0. Each call builds a new list.
    /// </summary>
    public List<User_guild_member> GetDataAllUserMember()
    {
        User_guild_member myData = GetMyMember();
        if (myData != null)
        {
            return UserMember.FindAll(p => p.gid == myData.gid);
        }
        else
        {
            return UserMember.FindAll(p => !(p.gid == 0));
        }
    }

    /// <summary>
    /// Returns null until the user's own record has been loaded.
    /// </summary>
    public User_guild_member GetMyMember()
    {
        return UserMember.Find(p => p.uid == DataPort.user.data.uid);
    }

    public void LoadUserGuildBoss(JsonData jsonData)
    {
        // A single boss instance is kept and refreshed in place.
        if (userGuildBoss == null)
        {
            userGuildBoss = new User_guild_boss();
        }

        userGuildBoss.SetData(jsonData);
    }

    public void LoadGuildBossPrize(JsonData jsonData)
    {
        if (guildBossPrizeData == null)
        {
            guildBossPrizeData = new GuildBossPrizeData();
        }

        guildBossPrizeData.SetData(jsonData);
    }

    public void LoadUserGuildBossList(JsonData jsonData)
    {
        // The list is replaced rather than merged, so bosses missing from the new payload
        // disappear. The payload is read by index and must be an array.
        userGuildBossList = new List<User_guild_boss>();
        for (int i = 0; i < jsonData.Count; i++)
        {
            userGuildBossList.Add(new User_guild_boss(jsonData[i]));
        }
    }

    /// <summary>
    /// Returns the cached record when it is set. Otherwise it searches by the current uid and
    /// caches the hit, returning null when no entry has that uid.
    /// </summary>
    public User_guild_mercenary GetMercenaryMy()
    {
        if (listGuildMercenary == null)
        {
            return null;
        }
        if (MyMercenary != null)
        {
            return MyMercenary;
        }
        for (int i = 0; i < listGuildMercenary.Count; i++)
        {
            if (listGuildMercenary[i].uid == DataPort.user.data.uid)
            {
                MyMercenary = listGuildMercenary[i];
                return MyMercenary;
            }
        }
        return MyMercenary;
    }

    public List<User_guild_mercenary> GetMercenaryAll(bool isMy)
    {
        if (listGuildMercenary == null)
        {
            return null;
        }
        // true returns the stored list itself, including the user's own entry, so caller changes
        // reach the stored data. false builds a new list that leaves the user's entry out.
        if (isMy)
        {
            return listGuildMercenary;
        }
        else
        {
            List<User_guild_mercenary> str = new List<User_guild_mercenary>();
            for (int i = 0; i < listGuildMercenary.Count; i++)
            {
                if (listGuildMercenary[i].uid != DataPort.user.data.uid)
                {
                    str.Add(listGuildMercenary[i]);
                }
            }
            return str;
        }

    }

    /// <summary>
    /// 获取我的雇佣信息选择的购买的雇员
    /// </summary>
    /// <returns></returns>
    public User_guild_mercenary GetMercenaryBuyPos()
    {
        // For example, with chooseuid "105" and pos 2, this returns the other player's mercenary
        // whose uid is 105. With pos 0 or an empty chooseuid the result is null.
        User_guild_mercenary m = DataPort.guild.GetMercenaryMy();
        if (m != null && !String.IsNullOrEmpty(m.chooseuid))
        {
            List<User_guild_mercenary> list = DataPort.guild.GetMercenaryAll(false);
            if(list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].uid == int.Parse(m.chooseuid) && m.pos != 0)
                    {
                        return list[i];
                    }
                }
            }
        }

        return null;
    }

    public List<User_guild_boss> GetUserGuildBossList()
    {
        return userGuildBossList;
    }

    /// <summary>
    /// 能否领取签到礼物
    /// </summary>
    /// <returns></returns>
    public bool IsCanGetGuildSignBox()
    {
        // Requires the user's member record and the first base_guild_sign row.
        User_guild_member mem = GetMyMember();
        Base_guild_sign guildSign = DBManager.I.DBH.SelectFirstDB<Base_guild_sign>("base_guild_sign", "1", string.Empty);

        string[] numStr = guildSign.signNum.ToArray(',');
        string[] hasAwards = mem.signAward.ToArray(',');
        // The threshold list and the award flags are read in parallel by index. For signNum
        // "5,10,20", signAward "1,0,0" and a guild signNum of 12: i=0 is already claimed, and i=1
        // has 12 >= 10 with flag 0, so the result is true.
        for (int i = 0; i < numStr.Length; i++)
        {
            if (userGuild.signNum >= int.Parse(numStr[i]) && int.Parse(hasAwards[i]) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 今天是否已经签到
    /// </summary>
    /// <returns></returns>
    public bool IsChectSignComplete()
    {
        // Only year, month and day are compared, so a sign-in at any time on the server's current
        // date counts. GetMyMember must not return null.
        System.DateTime todayTime = Func.GetTime(Singleton.Instance.curServerTime.ToString());
        System.DateTime checkTime = Func.GetTime(GetMyMember().signTime.ToString());
        if (todayTime.Year == checkTime.Year && todayTime.Month == checkTime.Month && todayTime.Day == checkTime.Day)
        {
            return true;
        }
        return false;
    }

    public void LoadUserGuildLog(JsonData jsonData)
    {
        // Rebuilt on every call. A payload that is not an array leaves the log empty.
        UserGuildLog = new List<User_guild_log>();
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                UserGuildLog.Add(new User_guild_log( jsonData[i] ) );
            }
        }
    }

    public List<User_guild_log> GetUserGuildLog()
    {
        return UserGuildLog;
    }

    /// <summary>
    /// 计算加成
    /// </summary>
    /// <returns></returns>
    public float GetInSpireAddd()
    {
        
        // Returns the constant 0.1 without reading any state.
        return 0.1f;
    }

    /// <summary>
    /// 是否金条退出公会 0金条退出，1免费退出，2无法退出
    /// </summary>
    /// <returns></returns>
    public int IsOutGuild()
    {
        int mGid = DataPort.user.GetUser().gid;
        // Seconds since the user's last exit, if server time and exitTime share that unit.
        int tempTime = Singleton.Instance.curServerTime - DataPort.user.GetUser().exitTime;

        // A user still in a guild (gid not 0) gets 0. Without a guild, the elapsed time is
        // compared with EXIT_GUILD_TIME_REFRESH times 3600. For a setting of 2, more than 7200
        // elapsed gives 1 and anything less gives 2.
        if (mGid == 0)
        {
            if (tempTime > GameConfig.EXIT_GUILD_TIME_REFRESH * 3600)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }
        return 0;
    }

    public User_guild_apply GetMyApplyBuyGID(int gid)
    {
        // Matches the gid together with the current user's uid, and returns null when no such
        // application is stored.
        return UserApply.Find(p => p.gid == gid && p.uid == DataPort.user.data.uid);
    }

    public User_guild_apply GetApplyBuyGIDAndUID(int gid, int _uid)
    {
        return UserApply.Find(p => p.gid == gid && p.uid == _uid);
    }

    public void DeleteMyApply()
    {
        // Removes every stored application, not only the user's own.
        UserApply.Clear();
    }

    public void DeleteMenberOther()
    {
        // The own record is read before the clear so it can be put back. If it is absent, the list
        // ends up empty.
        User_guild_member myData = GetMyMember();
        UserMember.Clear();

        if(myData != null)
        {
            UserMember.Add(myData);
        }

    }

    public void DeleteGuild()
    {
        // Resets the guild chat, drops the guild, clears all members and passes null for the
        // "guild" red-message entry. Mercenaries, applications and logs are left as they are.
        DataPort.chat.guildChat = new List<ChatData>();
        userGuild = null;
        UserMember.Clear();

        DataPort.redMessage.UpdateMessageByName("guild", null);
    }

    public void LoadOutGuild(JsonData _data)
    {
        // Panels are closed before the data is cleared, and then a dialog shows the localized text
        // with id 23144.
        CloseGuildPanel();
        DeleteGuild();
        DataPort.tip.ViewDialog(Language.Get(23144));
    }

    public void CloseGuildPanel()
    {
        // Each named panel is closed only when FindPanel reports it open, and GuildMain is asked
        // to close last.
        UIView v = UIViewManager.FindPanel("GuildMember");
        if (v != null)
        {
            MainController.CloseUIToView("GuildMember", true);
        }
        v = UIViewManager.FindPanel("GuildPlay");
        if (v != null)
        {
            MainController.CloseUIToView("GuildPlay", true);
        }
        v = UIViewManager.FindPanel("GuildInformation");
        if (v != null)
        {
            MainController.CloseUIToView("GuildInformation", true);
        }
        v = UIViewManager.FindPanel("GuildScienceList");
        if (v != null)
        {
            MainController.CloseUIToView("GuildScienceList", true);
        }
        v = UIViewManager.FindPanel("Exchange");
        if (v != null)
        {
            MainController.CloseUIToView("Exchange", true);
        }
        v = UIViewManager.FindPanel("Chat");
        if (v != null)
        {
            MainController.CloseUIToView("Chat", true);
        }
        v = UIViewManager.FindPanel("GuildBoss");
        if (v != null)
        {
            MainController.CloseUIToView("GuildBoss", true);
        }
        v = UIViewManager.FindPanel("GameGuess");
        if (v != null)
        {
            MainController.CloseUIToView("GameGuess", true);
        }
        v = UIViewManager.FindPanel("Manito");
        if (v != null)
        {
            MainController.CloseUIToView("Manito", true);
        }
        v = UIViewManager.FindPanel("GuildBossReadyFight");
        if (v != null)
        {
            MainController.CloseUIToView("GuildBossReadyFight", true);
        }
        v = UIViewManager.FindPanel("GuildChangeIcon");
        if (v != null)
        {
            MainController.CloseUIToView("GuildChangeIcon", true);
        }
        if (GuildMain.instance != null)
        {
            GuildMain.instance.OnClickClose();
        }
        
    }
}
