/*
 * Load accepts one JSON record or an array and routes each record through AddUserData. AddUserData
 * keeps at most one User_planTreasureLog per pid, creating it the first time and updating it in
 * place afterwards. Every record raises onValueChanged with that pid's entry.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps the latest treasure-log record of each plan id (pid); a new payload overwrites it.
/// </summary>
public class Port_PlanTreasureLog : IPort
{
    public System.Action<User_planTreasureLog> onValueChanged;

    //玩家数据列表
    private Dictionary<int, List<User_planTreasureLog>> queue = new Dictionary<int, List<User_planTreasureLog>>();

    public void Load(LitJson.JsonData jsonData)
    {
        // A null payload is ignored without notifying listeners.
        if (jsonData == null)
            return;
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
        // GetDataAll also serves as storage here, creating and registering the list when the pid
        // is new.
        List<User_planTreasureLog> list = GetDataAll((int)jsonData["pid"]);
        if (list.Count == 0)
        {
            list.Add(new User_planTreasureLog(jsonData));
        }
        else
        {
            list[0].SetData(jsonData);
        }

        if (onValueChanged != null)
        {
            onValueChanged(list[0]);
        }
    }

    public List<User_planTreasureLog> GetDataAll(int pid)
    {
        List<User_planTreasureLog> list;
        if (!queue.TryGetValue(pid, out list))
        {
            list = new List<User_planTreasureLog>();
            queue.Add(pid, list);
        }
        return list;
    }

    public void Destroy()
    {
        onValueChanged = null;
        queue.Clear();
    }
}
