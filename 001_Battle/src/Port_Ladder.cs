/*
 * Holds the current user's ladder state and the ladder show-time data, refreshing both from server
 * JSON. After each ladder load it notifies listeners through OnValueChange. The challenge-count,
 * extra-count and price checks all return false once removeUserLadder or Destroy has set
 * userLadder to null. LadderController is an optional UI link that UpdateBaseInfo calls into only
 * when it is set.
 */
using System;
using DB;
using LitJson;

public class Port_Ladder : IPort
{
    private LadderController ladderController;

    public LadderController LadderController
    {
        get { return ladderController; }
        set { ladderController = value; }
    }
    public User_ladder_show user_ladder_show;

    public const int DELAY_REFRESH_TIME = 3; //当刷新比武信息时，延时若干秒请求

    public User_ladder userLadder = new User_ladder();
    /// <summary>
    /// -1 is the reset value that Destroy restores.
    /// </summary>
    public int fightLadder = -1;
    private int ladderEndTime = -1;
    public Action<User_ladder> OnValueChange;

    public Port_Ladder()
    {
    }

    public void Load(JsonData jsonData)
    {
        // After removeUserLadder nulls userLadder, the next Load builds a new object from the
        // JSON. Otherwise the existing object is updated in place, and listeners receive the same
        // instance.
        if (userLadder == null)
        {
            userLadder = new User_ladder(jsonData);
        }
        else
        {
            userLadder.SetData(jsonData);
        }
        if (OnValueChange != null)
        {
            OnValueChange(userLadder);
        }
    }

    public void LoadLadderTime(JsonData jd)
    {
        if (user_ladder_show == null)
        {
            user_ladder_show = new User_ladder_show();
        }
        user_ladder_show.SetData(jd);
    }

    public void refreshPlayers(JsonData jd)
    {
        // Unlike Load, refreshPlayers does nothing once userLadder has been removed.
        if (userLadder != null)
        {
            Load(jd);
        }
    }

    /// <summary>
    /// 次数不足能增加次数
    /// </summary>
    /// <returns></returns>
    public bool isCanAddCountChanglle()
    {
        if (userLadder == null) { return false; }
        return userLadder.addCount > 0;
    }

    ///是否可以挑战
    public bool isCanChanglle()
    {
        if (userLadder == null) { return false; }
        return userLadder.count > 0;
    }

    public bool isSparEnough()
    {
        if (userLadder == null) { return false; }
        // The comparison is strict: with a price of 100 and exactly 100 spar, this returns false.
        return userLadder.addCountPrice < DataPort.user.GetUser().spar;
    }

    public void UpdateBaseInfo()
    {
        if (ladderController != null)
        {
            ladderController.UIUpdateBaseInfo();
        }
    }

    public void removeUserLadder()
    {
        if (userLadder != null)
        {
            userLadder.remove();
        }
        userLadder = null;
        ladderController = null;
    }

    public void Destroy()
    {
        // fightLadder goes back to its initial -1 before the ladder data and controller link are
        // dropped.
        fightLadder = -1;
        removeUserLadder();
    }

    public string GetBadgePrizeString()
    {
        string badge = "badge";
        // Only the INDONESIA_GOOGLE_PAY shop type maps to "glabadge"; every other type gets
        // "badge".
        VersionEnum.ShopType type = VersionInit.Instance.versionVo.shopType;
        switch (type)
        {
            case VersionEnum.ShopType.INDONESIA_GOOGLE_PAY:
                badge = "glabadge";
                break;
            default:
                badge = "badge";
                break;
        }
        return badge;
    }
}
