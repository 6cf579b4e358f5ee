/*
 * Holds the player's ladder state read from a LitJson object: rank, challenge counts,
 * extra-challenge price, previous best rank and the opponent list. SetData copies only the keys
 * that are present. handlerLadderPlayer turns the players array into LadderPlayerChallengeVo
 * entries, flags the last slot for VIP users and sorts the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

public class User_ladder
{
    public int rank;
    public int count;
    public int addCount;
    public int addCountPrice;
    public List<LadderPlayerChallengeVo> listLadderPlayerInfoVo;
    /// <summary>
    /// Used only by isLowPowerPlayer, where MAX_PLAYER - 1 = 3 picks the fourth array position.
    /// </summary>
    public const int MAX_PLAYER = 4;
    public int oldMaxRank = 0;

    public User_ladder()
    {
    }

    public User_ladder(JsonData data)
    {
        SetData(data);
    }

    public void SetData(JsonData data)
    {
        // Fields whose key is absent keep their earlier values, so a partial update changes only
        // what it carries.
        if (((IDictionary)data).Contains("rank"))
        {
            rank = (int)data["rank"];
        }
        if (((IDictionary)data).Contains("count"))
        {
            count = (int)data["count"];
        }
        if (((IDictionary)data).Contains("addCountPrice"))
        {
            addCountPrice = (int)data["addCountPrice"];
        }
        if (((IDictionary)data).Contains("addCount"))
        {
            addCount = (int)data["addCount"];
        }
        if (((IDictionary)data).Contains("oldMaxRank"))
        {
            oldMaxRank = (int)data["oldMaxRank"];
        }
        if (((IDictionary)data).Contains("players"))
        {
            listLadderPlayerInfoVo = handlerLadderPlayer(data["players"]);
        }
    }

    public List<LadderPlayerChallengeVo> handlerLadderPlayer(JsonData jd)
    {
        List<LadderPlayerChallengeVo> list = new List<LadderPlayerChallengeVo>();
        // i is the raw array position, so skipped null entries still count toward the index given
        // to isLowPowerPlayer.
        for (int i = 0; i < jd.Count; i++)
        {
            if (jd[i] == null)
            {
                continue;
            }
            LadderPlayerChallengeVo ldv = new LadderPlayerChallengeVo();
            ldv.SetData(jd[i], isLowPowerPlayer(i));
            list.Add(ldv);
        }
        list.Sort(delegate(LadderPlayerChallengeVo x, LadderPlayerChallengeVo y)
        {
            int resultSort = 0;
            if (!x.isLowChallenge && !y.isLowChallenge)
            {
                resultSort = 0;
            }
            if (x.isLowChallenge && y.isLowChallenge)
            {
                resultSort = 0;
            }
            if (x.isLowChallenge && !y.isLowChallenge)
            {
                resultSort = 1;
            }
            if (!x.isLowChallenge && y.isLowChallenge)
            {
                resultSort = -1;
            }
            // The low-challenge weight times 10 outweighs the rank comparison (-1, 0 or 1).
            // Entries not flagged low come first, and each group is ascending by rank. For
            // example, x low at rank 3 against y not low at rank 5 gives 10 - 1 = 9, so x sorts
            // after y.
            return (resultSort * 10 + x.rank.CompareTo(y.rank)).CompareTo(0);
        });
        return list;
    }

    /// <summary>
    /// 4个玩家中的vip技巧性错误，把最后一个玩家做vip限制匹配
    /// </summary>
    /// <returns><c>true</c>, if low power player was ised, <c>false</c> otherwise.</returns>
    /// <param name="index">Index.</param>
    private bool isLowPowerPlayer(int index)
    {
        return index == (MAX_PLAYER - 1) && DataPort.user.GetUser().vip >= 1;
    }

    private static bool _isFirstEnterance = true;

    /// <summary>
    /// The flag is static and shared by every instance. The first call in the process returns false
    /// and flips it, and all later calls return true.
    /// </summary>
    public static bool hasEnteranceLadder()
    {
        if (_isFirstEnterance == true)
        {
            _isFirstEnterance = false;
            return false;
        }
        return true;
    }

    /// <summary>
    /// The list is cleared before being dropped, so anyone still holding it sees it empty.
    /// </summary>
    public void remove()
    {
        if (listLadderPlayerInfoVo != null)
        {
            listLadderPlayerInfoVo.Clear();
        }
        listLadderPlayerInfoVo = null;
    }
}
