/*
 * Load and LoadMy both feed AddAll, which merges a JSON record or array into the matching
 * dictionary and then raises onValueChanged once with null. Listeners therefore re-read through
 * GetDataAll or GetDataMy. Each record is merged by its id within its pid's list, and the list is
 * then re-sorted and trimmed. Destroy clears both logs as well as the listener.
 */
using System.Collections.Generic;

/// <summary>
/// Holds two snatch logs per plan id (pid), everyone's and the player's own, each kept newest id
/// first and capped at ten entries.
/// </summary>
public class Port_PlanSnatchLog : IPort
{
    /// <summary>
    /// This is a public field rather than an event, so assigning to it replaces every listener.
    /// </summary>
    public System.Action<User_planSnatchLog> onValueChanged;

    //玩家数据列表
    private Dictionary<int, List<User_planSnatchLog>> queue = new Dictionary<int, List<User_planSnatchLog>>();

    //个人数据列表
    private Dictionary<int, List<User_planSnatchLog>> queueMy = new Dictionary<int, List<User_planSnatchLog>>();

    public void Load(LitJson.JsonData jsonData)
    {
        AddAll(queue, jsonData);
    }

    public void LoadMy(LitJson.JsonData jsonData)
    {
        AddAll(queueMy, jsonData);
    }

    private void AddAll(Dictionary<int, List<User_planSnatchLog>> logs, LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserData(logs, jsonData[i]);
            }
        }
        else
        {
            AddUserData(logs, jsonData);
        }

        if (onValueChanged != null)
        {
            // The null argument only signals a change, and a whole array triggers a single call.
            onValueChanged(null);
        }
    }

    private void AddUserData(Dictionary<int, List<User_planSnatchLog>> logs, LitJson.JsonData jsonData)
    {
        List<User_planSnatchLog> list = GetList(logs, (int)jsonData["pid"]);
        // id identifies a log within a pid, so a repeated id updates the existing entry instead of
        // adding a copy.
        User_planSnatchLog log = list.Find(d => d.id == (int)jsonData["id"]);
        if (log != null)
        {
            log.SetData(jsonData);
        }
        else
        {
            list.Add(new User_planSnatchLog(jsonData));
        }

        // Sorts by id in descending order, e.g. ids 3, 9, 5 become 9, 5, 3. Trimming then keeps
        // only the ten highest ids, so an older record that arrives late can be dropped at once.
        list.Sort((a, b) => b.id.CompareTo(a.id));
        if (list.Count > 10)
        {
            list.RemoveRange(10, list.Count - 10);
        }
    }

    private List<User_planSnatchLog> GetList(Dictionary<int, List<User_planSnatchLog>> logs, int pid)
    {
        List<User_planSnatchLog> list;
        // An unknown pid gets an empty list that is stored, so the getters never return null.
        if (!logs.TryGetValue(pid, out list))
        {
            list = new List<User_planSnatchLog>();
            logs.Add(pid, list);
        }
        return list;
    }

    public List<User_planSnatchLog> GetDataAll(int pid)
    {
        return GetList(queue, pid);
    }

    public List<User_planSnatchLog> GetDataMy(int pid)
    {
        return GetList(queueMy, pid);
    }

    public void Destroy()
    {
        onValueChanged = null;
        queue.Clear();
        queueMy.Clear();
    }
}
