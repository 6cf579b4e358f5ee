/*
 * Tracks the star missions of a copy fight. InitData wraps each CopyMission_Vo in a FightMissionVo
 * that holds its pass flag and timing. The fight then reports events through OnStart, OnAppear,
 * OnComb, OnEnemyDie and OnFightEnd, each of which switches on the mission's base id and parses
 * its thresholds from values. GetResult and GetResultNum summarize the outcome. Every event method
 * returns at once in demo fights; otherwise listData must have been filled by InitData first.
 */
using UnityEngine;
using System.Collections.Generic;
using Battle;

/// <summary>
/// Per-mission progress: timeStart and timeEnd hold FightPause.runTime values, and an enemyHash of
/// 0 means no target has been tracked yet.
/// </summary>
public class FightMissionVo
{
    public CopyMission_Vo missionVo;
    public bool isPass = false;
    public int timeStart = 0;
    public int timeEnd = 0;
    public int enemyHash;
}

public class FightMission
{
    public static List<FightMissionVo> listData;

    /// <summary>
    /// Builds a new list on every access by splitting the fixed string on '#' and making one
    /// CopyMission_Vo per piece.
    /// </summary>
    public static List<CopyMission_Vo> starMissionDefault
    {
        get
        {
            string str = "1#16#4:90";
            List<CopyMission_Vo> _listStarMission = new List<CopyMission_Vo>();
            string[] arrymission = str.ToArray('#', true, true);
            for (int i = 0; i < arrymission.Length; i++)
            {
                _listStarMission.Add(new CopyMission_Vo(arrymission[i]));
            }
            return _listStarMission;
        }
    }

    /// <summary>
    /// Same as starMissionDefault, but the string has a single piece, so the list holds one
    /// mission.
    /// </summary>
    public static List<CopyMission_Vo> starMissionOnly
    {
        get
        {
            string str = "1";
            List<CopyMission_Vo> _listStarMission = new List<CopyMission_Vo>();
            string[] arrymission = str.ToArray('#', true, true);
            for (int i = 0; i < arrymission.Length; i++)
            {
                _listStarMission.Add(new CopyMission_Vo(arrymission[i]));
            }
            return _listStarMission;
        }
    }

    static bool canDo
    {
        get
        {
            return !GameInfo.fightSType.isDemo;
        }
    }

    /// <summary>
    /// Replaces any earlier list; every mission starts with isPass false.
    /// </summary>
    public static void InitData(List<CopyMission_Vo> _listStarMission)
    {
        if (!canDo)
            return;
        listData = new List<FightMissionVo>();
        for (int i = 0; i < _listStarMission.Count; i++)
        {
            FightMissionVo data = new FightMissionVo();
            data.missionVo = _listStarMission[i];
            listData.Add(data);
        }
    }

    /// <summary>
    /// After this, InitData must run again before the next non-demo fight reports events.
    /// </summary>
    public static void Destroy()
    {
        listData = null;
    }

    /// <summary>
    /// Evaluates the end-of-fight missions; any id not handled here keeps whatever earlier events
    /// set.
    /// </summary>
    public static void OnFightEnd(bool win)
    {
        if (!canDo)
            return;
        int n = 1;
        for (int i = 0; i < listData.Count; i++)
        {
            FightMissionVo fmData = listData[i];
            Base_copy_mission baseV = fmData.missionVo.baseVo;
            switch (baseV.id)
            {
                case 1:
                    fmData.isPass = win;
                    break;
                case 4:
                    // Passes only on a win within the time limit: with values[0] = 90, a runTime
                    // of 85 passes and 95 fails.
                    int time = int.Parse(fmData.missionVo.values[0]);
                    fmData.isPass = win && time >= FightPause.runTime;
                    break;
                case 5:
                    fmData.isPass = true;
                    // Fails if any role died. Otherwise every self-side role must keep its hp
                    // fraction strictly above values[0] percent: at 50, a role with 40/100 hp
                    // fails.
                    int maxHp = int.Parse(fmData.missionVo.values[0]);
                    if (GameInfo.listRoleDie.Count > 0)
                    {
                        fmData.isPass = false;
                        break;
                    }

                    foreach (var item in GameInfo.SelfSideStageObjects.All)
                    {
                        RoleBase data = item;
                        if (fmData.isPass)
                        {
                            fmData.isPass = (1f * data.Data.hp / data.Data.maxHp) > maxHp * 0.01f;
                        }
                    }
                    break;
                case 6:
                case 7:
                case 8:
                    fmData.isPass = true;
                    // Ids 6, 7 and 8 map to careers 1, 2 and 3. The mission fails if a role of
                    // that career died; otherwise every living role of that career must stay above
                    // the hp percent.
                    n = 1;
                    if (baseV.id == 7)
                        n = 2;
                    else if (baseV.id == 8)
                        n = 3;
                    maxHp = int.Parse(fmData.missionVo.values[0]);
                    bool has = false;
                    foreach (var item in GameInfo.listRoleDie)
                    {
                        RoleBase data = item;
                        if (data.career == n)
                        {
                            has = true;
                            fmData.isPass = false;
                            break;
                        }
                    }

                    if (fmData.isPass)
                    {
                        foreach (var item in GameInfo.SelfSideStageObjects.All)
                        {
                            RoleBase data = item;
                            if (data.career == n)
                            {
                                has = true;
                                if (fmData.isPass)
                                {
                                    fmData.isPass = (1f * data.Data.hp / data.Data.maxHp) > maxHp * 0.01f;
                                }
                            }
                        }
                    }

                    // Fails when no role of the career exists at all, so an absent career never
                    // passes.
                    if (!has)
                    {
                        fmData.isPass = false;
                    }
                    break;
                case 13:
                case 14:
                case 15:
                    // Ids 13, 14 and 15 map to careers 1, 2 and 3, and only require that the
                    // career is present and none of its roles died.
                    n = 1;
                    if (baseV.id == 14)
                        n = 2;
                    else if (baseV.id == 15)
                        n = 3;

                    fmData.isPass = true;
                    has = false;
                    foreach (var item in GameInfo.listRoleDie)
                    {
                        RoleBase data = item;
                        if (data.career == n)
                        {
                            has = true;
                            fmData.isPass = false;
                            break;
                        }
                    }

                    if (fmData.isPass)
                    {
                        foreach (var item in GameInfo.SelfSideStageObjects.All)
                        {
                            RoleBase data = item;
                            if (data.career == n)
                            {
                                has = true;
                            }
                        }
                    }

                    if (!has)
                    {
                        fmData.isPass = false;
                    }
                    break;
                case 16:
                    // Passes only when no role died.
                    fmData.isPass = (GameInfo.listRoleDie.Count == 0);
                    break;
                case 17:
                    // Passes when the number of deaths is strictly below values[0]; otherwise it
                    // leaves isPass unchanged.
                    maxHp = int.Parse(fmData.missionVo.values[0]);
                    if (GameInfo.listRoleDie.Count < maxHp)
                    {
                        fmData.isPass = true;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Called per enemy death and checks kill-based missions against the dead role.
    /// </summary>
    public static void OnEnemyDie(RoleBase role)
    {
        if (!canDo)
            return;
        int enemyID = role.Data.eid;

        for (int i = 0; i < listData.Count; i++)
        {
            FightMissionVo fmData = listData[i];
            Base_copy_mission baseV = fmData.missionVo.baseVo;
            if (GameInfo.fightSType.isKingPvp)
            {
                GameInfo.fightSType.fightStartKingPvp.dieE++;
            }
            switch (baseV.id)
            {
                case 2:
                    // Passes once the enemy whose eid equals values[0] dies.
                    int dieId = int.Parse(fmData.missionVo.values[0]);
                    if (dieId == enemyID)
                        fmData.isPass = true;
                    break;
                case 3:
                    int sec = int.Parse(fmData.missionVo.values[0]);
                    // Only the role tracked by OnAppear counts: it appears at runTime 30 and dies
                    // at 75, so 45 <= values[1] = 60 passes.
                    if (role.GetHashCode() == fmData.enemyHash)
                    {
                        int maxSec = int.Parse(fmData.missionVo.values[1]);
                        fmData.timeEnd = FightPause.runTime;
                        fmData.isPass = (fmData.timeEnd - fmData.timeStart) <= maxSec;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The first enemy to appear after InitData becomes the tracked target for mission 3; later
    /// appearances leave it unchanged.
    /// </summary>
    public static void OnAppear(RoleBase role)
    {
        if (!canDo)
            return;
        int enemyID = role.Data.eid;
        for (int i = 0; i < listData.Count; i++)
        {
            FightMissionVo fmData = listData[i];
            Base_copy_mission baseV = fmData.missionVo.baseVo;
            switch (baseV.id)
            {
                case 3:
                    // Uses 0 as the "no target yet" marker for enemyHash.
                    if (fmData.enemyHash == 0)
                    {
                        fmData.timeStart = FightPause.runTime;
                        fmData.enemyHash = role.GetHashCode();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Once the combo count reaches values[0] the mission stays passed, even if the combo later
    /// drops.
    /// </summary>
    public static void OnComb(int curComb)
    {
        if (!canDo)
            return;
        for (int i = 0; i < listData.Count; i++)
        {
            FightMissionVo fmData = listData[i];
            Base_copy_mission baseV = fmData.missionVo.baseVo;
            switch (baseV.id)
            {
                case 9:
                    int comb = int.Parse(fmData.missionVo.values[0]);
                    if (!fmData.isPass)
                    {
                        fmData.isPass = curComb >= comb;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Evaluated once at the start against the current self-side roles.
    /// </summary>
    public static void OnStart()
    {
        if (!canDo)
            return;
        int n, _n;
        for (int i = 0; i < listData.Count; i++)
        {
            FightMissionVo fmData = listData[i];
            Base_copy_mission baseV = fmData.missionVo.baseVo;
            switch (baseV.id)
            {
                case 10:
                case 11:
                case 12:
                    {
                        // Ids 10, 11 and 12 count the roles of careers 1, 2 and 3: with values[0]
                        // = 2 and three such roles, the mission passes.
                        int maxNum = int.Parse(fmData.missionVo.values[0]);
                        _n = 0;
                        n = 1;
                        if (baseV.id == 11)
                            n = 2;
                        else if (baseV.id == 12)
                            n = 3;

                        foreach (var item in GameInfo.SelfSideStageObjects.All)
                        {
                            RoleBase data = item;
                            if (data.career == n)
                            {
                                _n++;
                            }
                        }

                        fmData.isPass = _n >= maxNum;
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Always returns three comma-separated flags, and slots without a mission count as passed:
    /// with two missions, passed then failed, the result is "1,0,1".
    /// </summary>
    public static string GetResult()
    {
        string temp = string.Empty;
        string type = string.Empty;
        for (int i = 0; i < 3; i++)
        {
            if (listData.Count > i)
            {
                temp = string.Concat(temp, type, listData[i].isPass ? "1" : "0");
            }
            else
            {
                temp = string.Concat(temp, type, "1");
            }
            type = ",";
        }

        return temp;
    }

    /// <summary>
    /// Starts at 3 and subtracts one per failed mission: one failure out of three gives 2.
    /// </summary>
    public static int GetResultNum()
    {
        int num = 3;
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].isPass == false)
            {
                num--;
            }
        }

        return num;
    }
}
