using System.Collections.Generic;

/// <summary>
/// Snatch records of the plans, found by plan id (pid) and reward id (snid), and the player's
/// point counters (user_snatch).
/// </summary>
public class Port_PlanSnatch : IPort
{
    public System.Action<User_Plan_Snatch> onValueChanged;

    //玩家积分
    public User_snatch userSnatch;

    //玩家数据列表
    private List<User_Plan_Snatch> queue = new List<User_Plan_Snatch>();

    public void Load(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserData(jsonData[i]);
            }
        }
        else
        {
            AddUserData(jsonData);
        }

        if (onValueChanged != null)
        {
            onValueChanged(null);
        }
    }

    public void LoadUserSnatch(LitJson.JsonData jsonData)
    {
        if (userSnatch == null)
        {
            userSnatch = new User_snatch();
        }
        userSnatch.SetData(jsonData);
    }

    private void AddUserData(LitJson.JsonData jsonData)
    {
        User_Plan_Snatch activeData = GetDataBuyID((int)jsonData["pid"], (int)jsonData["snid"]);
        if (activeData != null)
        {
            activeData.SetData(jsonData);
        }
        else
        {
            queue.Add(new User_Plan_Snatch(jsonData));
        }
    }

    /// <summary>
    /// Returns null when the plan has no record for the reward.
    /// </summary>
    public User_Plan_Snatch GetDataBuyID(int pid, int snid)
    {
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].pid == pid && queue[i].snid == snid)
            {
                return queue[i];
            }
        }

        return null;
    }

    public void Destroy()
    {
        onValueChanged = null;
        queue.Clear();
        userSnatch = null;
    }
}
