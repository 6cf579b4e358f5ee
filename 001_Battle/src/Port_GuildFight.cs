/*
 * Keeps the guild-war state for both sides, rebuilt from server payloads that come either through
 * a direct load or a broadcast. Each side has a fight-team list and a member list. The payload's
 * "type" decides which fields feed which list, and teams with an empty formation are removed after
 * each load. Queries pair the user's own teams with enemy teams and compare the user's teams with
 * the team slots unlocked by level. They also turn a pair of teams into battle start data whose
 * pet HP comes from each team's blood list.
 */
using System;
using System.Collections.Generic;
using DB;

public class Port_GuildFight
{

    private List<User_guild_fight_team> UserMyFightTeam = new List<User_guild_fight_team>();
    private List<User_guild_fight_team> UserEnemyFightTeam = new List<User_guild_fight_team>();

    private List<User_guild_member> UserMyMenber = new List<User_guild_member>();
    private List<User_guild_member> UserEnemyMenber = new List<User_guild_member>();
    public Action<User_guild_member> onValueChangedMember;
    public Action onValueChangedRadio;
    /// <summary>
    /// Holds the "type" from the last payload. A value of 3 makes LoadUserData read members and the
    /// *Old team lists, and makes LoadRadioData ignore broadcasts.
    /// </summary>
    public int statusType = 1;

    public int openLv = 2;

    private List<Base_guild_active> _listActive;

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
        return listActive.Find(p => _type == p.type);
    }

    ~Port_GuildFight()
    {
        onValueChangedMember = null;
    }

    /// <summary>
    /// Empties all four lists but leaves statusType as it is.
    /// </summary>
    public void ClearData()
    {
        UserMyFightTeam.Clear();
        UserEnemyFightTeam.Clear();
        UserMyMenber.Clear();
        UserEnemyMenber.Clear();
    }

    public void LoadRadioData(LitJson.JsonData jd)
    {
        // Broadcasts are dropped when the guild-war list view is not open or the status is already
        // 3. The check uses the status from before this payload is parsed.
        if (GuildFightList.instance == null)
        {
            return;
        }
        if (statusType == 3)
        {
            return;
        }
        // The random number only tags the log line.
        System.Random rr = new System.Random();
        int r = rr.Next(0, 1000);
        UnityEngine.Debug.Log("公会战布阵或战斗广播事件" + r);
        LoadUserData(jd);

        if (onValueChangedRadio != null)
        {
            onValueChangedRadio();
        }
    }

    public void LoadUserData(LitJson.JsonData jd)
    {
        // The payload must be a JSON object; for an array or a single value, ds.Contains throws.
        System.Collections.IDictionary ds = jd;
        // The type is read first because the branches below depend on it.
        if (ds.Contains("type"))
        {
            statusType = int.Parse(ds["type"].ToString());
        }

        if (ds.Contains("myteamlist"))
        {
            // Outside status 3, the member list is cleared and teams are merged by id into the
            // existing list, so teams absent from the payload stay.
            if (statusType != 3)
            {
                UserMyMenber.Clear();
                setUserData(jd["myteamlist"], UserMyFightTeam);
                // Decrementing i after RemoveAt revisits the slot the next team shifted into. For
                // [A empty, B empty, C], i=0 removes A and i drops to -1, the next pass at 0
                // removes B, and C is kept.
                for (int i = 0; i < UserMyFightTeam.Count; i++)
                {
                    if (UserMyFightTeam[i].IsEmptyFormat)
                    {
                        UserMyFightTeam.RemoveAt(i);
                        i--;
                    }
                }
            }
            else
            {
                // In status 3 the team list is cleared and refilled from myteamlistOld, while
                // members come from myteamlist. myteamlistOld must then be present.
                UserMyFightTeam.Clear();
                setUserMenberData(jd["myteamlist"], UserMyMenber);
                setUserData(jd["myteamlistOld"], UserMyFightTeam);
                for (int i = 0; i < UserMyFightTeam.Count; i++)
                {
                    if (UserMyFightTeam[i].IsEmptyFormat)
                    {
                        UserMyFightTeam.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
        if (ds.Contains("enemyteamlist"))
        {
            // Mirrors the own-side handling for the enemy lists, with enemyteamlistOld required in
            // status 3.
            if (statusType != 3)
            {
                UserEnemyMenber.Clear();
                setUserData(jd["enemyteamlist"], UserEnemyFightTeam);
                for (int i = 0; i < UserEnemyFightTeam.Count; i++)
                {
                    if (UserEnemyFightTeam[i].IsEmptyFormat)
                    {
                        UserEnemyFightTeam.RemoveAt(i);
                        i--;
                    }
                }
            }
            else
            {
                UserEnemyFightTeam.Clear();
                setUserMenberData(jd["enemyteamlist"], UserEnemyMenber);
                setUserData(jd["enemyteamlistOld"], UserEnemyFightTeam);
                for (int i = 0; i < UserEnemyFightTeam.Count; i++)
                {
                    if (UserEnemyFightTeam[i].IsEmptyFormat)
                    {
                        UserEnemyFightTeam.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }

    private void setUserData(LitJson.JsonData jsonData, List<User_guild_fight_team> list)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserTeam(jsonData[i], list);
            }
        }
        else
        {
            AddUserTeam(jsonData, list);
        }
    }

    private void AddUserTeam(LitJson.JsonData jsonData, List<User_guild_fight_team> list)
    {
        // A team with a matching id is refreshed through SetData; otherwise a new one is appended.
        int id = (int)jsonData["id"];
        bool isExit = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == id)
            {
                isExit = true;
                list[i].SetData(jsonData);
            }
        }
        if (!isExit)
        {
            list.Add(new User_guild_fight_team(jsonData));
        }
    }

    private void setUserMenberData(LitJson.JsonData jsonData, List<User_guild_member> list)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserMenber(jsonData[i], list);
            }
        }
        else
        {
            AddUserMenber(jsonData, list);
        }
    }

    private void AddUserMenber(LitJson.JsonData jsonData, List<User_guild_member> list)
    {
        // Members are matched on uid.
        int uid = (int)jsonData["uid"];
        bool isExit = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].uid == uid)
            {
                isExit = true;
                list[i].SetData(jsonData);
            }
        }
        if (!isExit)
        {
            list.Add(new User_guild_member(jsonData));
        }
    }

    /// <summary>
    /// The first row of base_guild_fight with id=1, loaded by myTeamHasEmpty on first need and then
    /// reused.
    /// </summary>
    Base_guild_fight baseF;

    /// <summary>
    /// Linear search by id in the own or enemy team list; returns null when absent.
    /// </summary>
    public User_guild_fight_team GetTeamBuyID(bool isMy, int id)
    {
        if (isMy)
        {
            for (int i = 0; i < ListMyTeam.Count; i++)
            {
                if (ListMyTeam[i].id == id)
                {
                    return ListMyTeam[i];
                }
            }
        }
        else
        {
            for (int i = 0; i < ListEnemyTeam.Count; i++)
            {
                if (ListEnemyTeam[i].id == id)
                {
                    return ListEnemyTeam[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 重新对战
    /// </summary>
    /// <returns></returns>
    public List<User_guild_fight_team> AgainFight()
    {
        // Enemy teams form the outer loop, so the first enemy in list order that is fighting and
        // whose activeid is one of the user's team ids wins. The result is [own team, enemy team],
        // or null when there is no such pair.
        List<User_guild_fight_team> temp = GetMyTeams();
        for (int e = 0; e < ListEnemyTeam.Count; e++)
        {
            for (int i = 0; i < temp.Count; i++)
            {
                if (ListEnemyTeam[e].isfight && ListEnemyTeam[e].activeid == temp[i].id)
                {
                    return new List<User_guild_fight_team>() { temp[i], ListEnemyTeam[e] };
                }
            }
        }
        return null;
    }

    public List<User_guild_fight_team> GetMyTeams()
    {
        // Reads through DataPort.guildFight and keeps only the teams owned by the logged-in user.
        return DataPort.guildFight.ListMyTeam.FindAll(p => p.uid == DataPort.user.data.uid);
    }

    public bool myTeamHasEmpty()
    {
        // A user with gid 0 has no guild, so this always reports false.
        if (DataPort.user.data.gid == 0)
            return false;
        if (baseF == null)
            baseF = DBManager.I.DBH.SelectFirstDB<Base_guild_fight>("base_guild_fight", "id=1", string.Empty);
        int temp = 0;
        if (baseF != null)
        {
            // temp becomes the highest of 3, 2, 1 whose unlock level the user has reached. With
            // lv(1)=10, lv(2)=20, lv(3)=30 and user level 25 it is 2, and below level 10 it stays
            // 0.
            if (baseF.lv(3) <= DataPort.user.data.lv)
            {
                temp = 3;
            }
            else if (baseF.lv(2) <= DataPort.user.data.lv)
            {
                temp = 2;
            }
            else if (baseF.lv(1) <= DataPort.user.data.lv)
            {
                temp = 1;
            }
        }
        // The result is true when any own team has an empty formation, or when there are fewer
        // teams than unlocked slots. With 2 slots and one team, for example, it is true.
        List<User_guild_fight_team> list = GetMyTeams();
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].IsEmptyFormat)
                {
                    return true;
                }
            }
            if (list.Count < temp)
            {
                return true;
            }
        }
        else
        {
            if (temp > 0)
            {
                return true;
            }
        }
        return false;
    }

    public void GoToFight(User_guild_fight_team myData, User_guild_fight_team enemyData, FightPlayerVO fightPlayerVo)
    {
        List<User_pet> listP = new List<User_pet>();
        // formation and blood are parallel comma lists. A slot joins the left side only when both
        // its pet id and its blood are not "0", so empty and zero-blood slots are skipped.
        string[] s1 = myData.formation.ToArray(',');
        string[] s2 = myData.blood.ToArray(',');
        for (int i = 0; i < s1.Length; i++)
        {
            if (!s1[i].Equals("0") && !s2[i].Equals("0"))
            {
                listP.Add(DataPort.pet.GetUserPetPID(int.Parse(s1[i])));
            }
        }
        // With no pet left the call returns silently. A missing opponent snapshot shows localized
        // tip 31049 instead.
        if (listP.Count == 0)
        {
            return;
        }
        if (fightPlayerVo == null)
        {
            DataPort.tip.ViewSys(Language.Get(31049), false);
            return;
        }
        List<User_ride> _userRide = DataPort.ride.GetUserRides(false);
        // The ride whose equipGuild equals this team's teamid is sent along; rid is 0 when there
        // is none.
        User_ride equipRide = _userRide.Find(p => p.equipGuild == myData.teamid);

        FightStartGuild data = new FightStartGuild();
        data.enemyid = enemyData.id;
        data.eName = enemyData.name;
        data.right = fightPlayerVo.listUserPets;
        data.enemyFight = enemyData.fight;
        data.id = myData.id;
        data.mName = DataPort.user.GetUser().name;
        data.myFight = myData.fight;
        data.left = listP;
        data.pauseTitle = "a";
        data.rid = equipRide == null ? 0 : equipRide.rid;
        data.scene = "Scene_Fight_pk";

        // hp is a float, so blood 75 becomes hpPStart 0.75 rather than an integer 0. A pid not
        // found in the lists gets 0.
        foreach (User_pet pet in data.enemy)
        {
            float hp = getHP(enemyData.formation.ToArray(','), enemyData.blood.ToArray(','), pet.pid);
            pet.hpPStart = hp / 100;
        }

        foreach (User_pet pet in data.pets)
        {
            float hp = getHP(s1, s2, pet.pid);
            pet.hpPStart = hp / 100;
        }

        GameInfo.LoadBattleScene(data);
    }

    /// <summary>
    /// Scans the pet list for pid and returns the blood at the same index, or 0 when it is absent.
    /// Every pet entry must parse as an int.
    /// </summary>
    private int getHP(string[] _pet, string[] _hps, int pid)
    {
        for (int i = 0; i < _pet.Length; i++)
        {
            if (int.Parse(_pet[i]) == pid)
            {
                return int.Parse(_hps[i]);
            }
        }
        return 0;
    }

    /// <summary>
    /// These return the stored lists themselves, not copies.
    /// </summary>
    public List<User_guild_fight_team> ListMyTeam { get { return UserMyFightTeam; } }
    public List<User_guild_fight_team> ListEnemyTeam { get { return UserEnemyFightTeam; } }

    public List<User_guild_member> ListMyMenber { get { return UserMyMenber; } }
    public List<User_guild_member> ListEnemyMenber { get { return UserEnemyMenber; } }

}
