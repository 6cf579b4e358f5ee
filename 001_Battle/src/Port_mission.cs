/*
 * Stores mission records keyed by their "mid" field. The onValueChanged event fires with null
 * after every single add, update or removal, so loading an array of n entries raises it n times.
 * After each Load, TeachStepManage.SetBgmVolume is called. Query methods copy values into new
 * lists, filter on the base mission's isMain flag, or pick the mission the player should be
 * working on.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_mission :IPort
{
    public Port_mission()
    {
    }

    public event Action<User_mission> onValueChanged;
    /*User mission data*/
    private Dictionary<int, User_mission> queue = new Dictionary<int, User_mission>();

    ~Port_mission()
    {
        onValueChanged = null;
    }

    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddUserMission(jsonData[i]);
            }
        }
        else
        {
            AddUserMission(jsonData);
        }
        TeachStepManage.SetBgmVolume();
    }

    private void AddUserMission(JsonData jsonData)
    {
        int mid = (int)jsonData["mid"];

        // An existing mid is updated in place with SetData; otherwise a new record is added. This
        // keeps exactly one entry per mid.
        if (queue.ContainsKey(mid))
        {
            User_mission user = queue[mid];
            user.SetData(jsonData);
        }
        else
        {
            queue.Add(mid, new User_mission(jsonData));
        }
		if(onValueChanged!=null)
            onValueChanged (null);
    }

    public void RemoveUserMission(int mid)
    {
        if (queue.ContainsKey(mid))
        {
            queue.Remove(mid);
        }
		// The event fires even when mid was not present and nothing was removed.
		if(onValueChanged!=null)
            onValueChanged(null);
    }

    public List<User_mission> GetAllUserMission()
    {
        // The list is new on each call, so callers may change it without affecting the stored
        // dictionary.
        List<User_mission> list = new List<User_mission>();
        foreach (User_mission ut in queue.Values)
        {
            list.Add(ut);
        }
        return list;
    }

    public List<User_mission> GetAllMissionBuyType(int type)
    {
        List<User_mission> list = new List<User_mission>();
        foreach (User_mission user in queue.Values)
        {
            // Records with no base mission are skipped; type is compared with BaseMission.isMain.
            if (
                user!=null && 
                user.BaseMission!=null &&
                type == user.BaseMission.isMain)
            {
                list.Add(user);
            }
        }
        return list;
    }

    //获取当前需要执行的主线任务
    public User_mission GetCurrDoMission()
    {
        // First pass, used only when the player has a chosen mission id (setmid is non-zero). It
        // returns the record whose base id equals setmid and whose required lv is not above the
        // player's lv.
        if (DataPort.user.data.setmid != 0)
        {
            foreach (User_mission user in queue.Values)
            {
                if (user!=null && 
                    user.BaseMission!=null &&
                    user.BaseMission.lv <= DataPort.user.data.lv && 
                    DataPort.user.data.setmid == user.BaseMission.id)
                {
                    return user;
                }
            }
        }
		//如果当前没有查找到任务   则查找到一个主线任务 显示在主场景
		foreach (User_mission user in queue.Values)
		{
            //接任务的时候  传入的是主线任务，  必须是主线任务 才能正确显示 area_name
			if(user!=null && user.BaseMission!=null && user.BaseMission.isMain==1)
			{
				// The fallback is the first record with isMain 1, in dictionary enumeration order.
				// Null is returned when no main mission is stored.
				return user;
			}
		}

        return null;
    }

    public User_mission GetUserMission(int mid)
    {
        if (queue.ContainsKey(mid))
        {
            return queue[mid];
        }
        return null;
    }

    /*红点 -- 判断是否有需要领取的任务*/
    public bool isHaveNew()
    {
        foreach (var item in queue)
        {
            // True as soon as any record has status 1.
            if (item.Value.status == 1)
            {
                return true;
            }
        }
        return false;
    }

    public void Destroy()
    {
        onValueChanged = null;
    }
}
