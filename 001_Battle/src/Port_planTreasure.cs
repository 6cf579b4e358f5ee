/*
 * Records are keyed by plan id (pid) and user id (uid) together, and a repeated pair updates the
 * existing record. After each record, onValueChanged receives null. A global timer keyed by pid
 * and uid then writes each tick's time into that record's ETNow.
 */
using System.Collections.Generic;

/// <summary>
/// Treasure records of the plans; each record's time left is counted down on the global timer.
/// </summary>
public class Port_planTreasure : IPort
{
    public System.Action<User_planTreasure> onValueChanged;

    //玩家数据列表
    private List<User_planTreasure> queue = new List<User_planTreasure>();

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
    }

    private void AddUserData(LitJson.JsonData jsonData)
    {
        int pid = (int)jsonData["pid"];
        int uid = (int)jsonData["uid"];
        User_planTreasure activeData = queue.Find(d => d.pid == pid && d.uid == uid);
        if (activeData != null)
        {
            activeData.SetData(jsonData);
        }
        else
        {
            activeData = new User_planTreasure(jsonData);
            queue.Add(activeData);
        }

        if (onValueChanged != null)
        {
            onValueChanged(null);
        }
        // The key depends only on pid and uid, e.g. pid 3 and uid 12 give planTreasure3_12. The
        // callback writes into activeData, which is the same object for that pair.
        Singleton.Instance.globalTimer.AddTimer("planTreasure" + pid + "_" + uid, activeData.ETNow, (time, key) =>
        {
            activeData.ETNow = (int)time;
        });
    }

    /// <summary>
    /// The current player's record of the plan, or null.
    /// </summary>
    public User_planTreasure GetUserOne(int pid)
    {
        // Matches on the logged-in user's uid as read at call time.
        return queue.Find(d => d.pid == pid && d.uid == DataPort.user.data.uid);
    }

    public void Destroy()
    {
        onValueChanged = null;
        queue.Clear();
    }
}
