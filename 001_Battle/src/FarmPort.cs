/*
 * Keeps farm state parsed from server JSON: the player's own plots, friends' plots, farm friends,
 * social visits and a single wish record. Each Load method accepts an array or a single object and
 * merges entries by id or uid, updating existing objects in place. Own plots and the wish record
 * raise events when they change. isCanPlant and isCanGaher scan the player's plots against the
 * server time for empty or mature ones. Getters copy dictionary values into new lists, whose order
 * follows dictionary enumeration.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class FarmPort
{

    /// <summary>
    /// The player's own plots, keyed by the JSON id.
    /// </summary>
    private Dictionary<int, User_farm> queue = new Dictionary<int, User_farm>();

    private Dictionary<int, User_farm> friendFarmqueue = new Dictionary<int, User_farm>();

    /// <summary>
    /// friendqueue and socialvisitqueue are keyed by uid rather than id.
    /// </summary>
    private Dictionary<int, Friend> friendqueue = new Dictionary<int, Friend>();

    private Dictionary<int, User_social_visit> socialvisitqueue = new Dictionary<int, User_social_visit>();

    public User_wish wishData = null;

    public event Action<int> onValueChanged;
    public event Action<User_wish> onValueChangedWish;


    ~FarmPort()
    {
        onValueChanged = null;
        onValueChangedWish = null;
    }


    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserFarm(jsonData[i]);
            }
        }
        else
        {
            AddUserFarm(jsonData);
        }
    }


    private void AddUserFarm(JsonData jsonData)
    {
        int id = (int)jsonData["id"];

        if (queue.ContainsKey(id))
        {
            User_farm uf = queue[id];

            uf.SetData(jsonData);
        }
        else
        {
            User_farm uf = new User_farm(jsonData);
            queue.Add(id, uf);
        }

        if (onValueChanged != null)
        {
            // Fires once for every entry added or updated, passing the current number of plots, so
            // an array of 5 entries raises 5 events.
            onValueChanged(queue.Count);
        }
    }

    public void LoadFriendFarm(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            // An array replaces the whole friend farm set, so plots missing from it disappear. A
            // single object is merged into the existing set.
            friendFarmqueue = new Dictionary<int, User_farm>();
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddFriendFarm(jsonData[i]);
            }
        }
        else
        {
            AddFriendFarm(jsonData);
        }
    }

    private void AddFriendFarm(JsonData jsonData)
    {
        int id = (int)jsonData["id"];

        if (friendFarmqueue.ContainsKey(id))
        {
            User_farm uf = friendFarmqueue[id];

            uf.SetData(jsonData);
        }
        else
        {
            User_farm uf = new User_farm(jsonData);
            friendFarmqueue.Add(id, uf);
        }

    }

    public void LoadWish(JsonData jsonData)
    {
        if (wishData == null)
        {
            // The wish record is created on the first call and updated in place afterwards, so
            // subscribers always receive the same object.
            wishData = new User_wish(jsonData);
        }
        else
        {
            wishData.SetData(jsonData);
        }
   
        if (onValueChangedWish != null)
        {
            onValueChangedWish(wishData);
        }

    }

    public List<User_farm> GetAllUserFarm()
    {
        // Returns a new list, so adding to or removing from it leaves the stored plots unchanged.
        // The plot objects themselves are shared.
        List<User_farm> list = new List<User_farm>();

        foreach (User_farm farm in queue.Values)
        {
            list.Add(farm);
        }

        return list;
    }


    public User_farm GetUserFarm(int id)
    {
        if (queue.ContainsKey(id))
        {
            return queue[id];
        }

        return null;
    }

    public User_farm GetUserFarmLandId(int landId)
    {
        // Returns the first plot whose farmid equals landId, or null. Enumeration order decides
        // which plot wins if two share a farmid.
        foreach (User_farm farm in queue.Values)
        {
            if(landId==farm.farmid){
                return farm;
            }
        }

        return null;
    }
    /// <summary>
    /// Same lookup over a list the caller supplies; the first match in list order is returned.
    /// </summary>
    public User_farm GetUserFarmLandId(int landId,List<User_farm> curUserFarm)
    {
        int len = curUserFarm.Count;
        for (int i=0;i<len;i++)
        {
            if (landId == curUserFarm[i].farmid)
            {
				return curUserFarm[i];
            }
        }

        return null;
    }


    public int GetUserFarmNum()
    {
        return queue.Count;
    }

    public void LoadFriend(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserFriend(jsonData[i]);
            }
        }
        else
        {
            AddUserFriend(jsonData);
        }
    }

    private void AddUserFriend(JsonData jsonData)
    {
        // Friends are stored by uid, which DelUserFarmFriends later parses from a string.
        int id = (int)jsonData["uid"];

        if (friendqueue.ContainsKey(id))
        {
            Friend uf = friendqueue[id];

            uf.SetData(jsonData);
        }
        else
        {
            Friend uf = new Friend(jsonData);
            friendqueue.Add(id, uf);
        }
    }

    public void LoadSocialVisit(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserSocialVisit(jsonData[i]);
            }
        }
        else
        {
            AddUserSocialVisit(jsonData);
        }
    }

    private void AddUserSocialVisit(JsonData jsonData)
    {
        int id = (int)jsonData["uid"];

        if (socialvisitqueue.ContainsKey(id))
        {
            User_social_visit uf = socialvisitqueue[id];

            uf.SetData(jsonData);
        }
        else
        {
            User_social_visit uf = new User_social_visit(jsonData);
            socialvisitqueue.Add(id, uf);
        }
    }

    public List<User_social_visit> GetAllUserSocialVisit()
    {
        List<User_social_visit> list = new List<User_social_visit>();

        foreach (User_social_visit vf in socialvisitqueue.Values)
        {
            list.Add(vf);
        }

        return list;
    }

    public List<Friend> GetAllUserFarmFriends()
    {
        List<Friend> list = new List<Friend>();

        foreach (Friend fd in friendqueue.Values)
        {
            list.Add(fd);
        }

        return list;
    }

    public void DelUserFarmFriends(string _fid)
    {
        // int.Parse throws if _fid is not an integer. An unknown uid is simply ignored.
        if(friendqueue.ContainsKey(int.Parse(_fid))){
            friendqueue.Remove(int.Parse(_fid));
        }
    }

    public List<User_farm> GetFriendFarms()
    {
        List<User_farm> list = new List<User_farm>();

        foreach (User_farm farm in friendFarmqueue.Values)
        {
            list.Add(farm);
        }

        return list;
    }


    public User_farm GetFriendFarm(int id)
    {
        if (friendFarmqueue.ContainsKey(id))
        {
            return friendFarmqueue[id];
        }

        return null;
    }

    /// <summary>
    /// 1有一块未种植；0成熟未收获
    /// </summary>
    /// <returns></returns>
    public int isCanPlant()
    {
        // Returns -1 when no plot is empty or mature, 1 when some plot is unplanted, and 0 as soon
        // as a planted plot is mature. For example, an empty plot seen before a mature one first
        // gives 1, then 0. Mature always wins, and the loop stops there.
        int state = -1;
        foreach (User_farm farm in queue.Values)
        {
            if (farm.seedid == 0)
            {
                state = 1;
            }
            // A plot counts as mature when it has a seed and its matureET is at or before the
            // current server time.
            if (farm.seedid != 0 && farm.matureET <= Singleton.Instance.curServerTime)
            {
                state = 0;
                break;
            }
        }

        return state;
    }

    public bool isCanGaher()
    {
        // True if any planted plot has matured. The loop keeps going after a match, but the result
        // cannot change.
        bool state = false;
        foreach (User_farm farm in queue.Values)
        {

            if (farm.seedid != 0 && farm.matureET <= Singleton.Instance.curServerTime)
            {
                state = true;

            }
        }

        return state;
    }

    public List<User_social_visit> GetAllSocialVisit()
    {
        // Gives the same result as GetAllUserSocialVisit: a fresh list of the stored visit
        // objects.
        List<User_social_visit> list = new List<User_social_visit>();

        foreach (User_social_visit farm in socialvisitqueue.Values)
        {
            list.Add(farm);
        }

        return list;
    }
}
