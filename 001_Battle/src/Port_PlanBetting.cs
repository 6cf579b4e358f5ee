/*
 * Holds three collections fed from JSON: betting records and secret turntable records, both merged
 * by id, plus base betting rows that are replaced as a whole. Load and LoadNew each accept an
 * array or a single object, then fire their change callback once with a null argument, so
 * listeners must re-read the data rather than rely on the argument. GetUser and GetUserSecreTurn
 * return the first entry of their list, or null when it is empty.
 */
using System;
using System.Collections.Generic;
using LitJson;
using DB;
public class Port_PlanBetting:IPort
{
    public Action<User_planBetting> OnValueChange;
    public Action<User_plan_secret_turntable> OnValueChangeS;

    List<User_planBetting> queue = new List<User_planBetting>();

    List<Base_plan_betting> listBase = new List<Base_plan_betting>();

    List<User_plan_secret_turntable> queueNew = new List<User_plan_secret_turntable>();
    public Port_PlanBetting()
    {
    }

    public void Load(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddUser(jsonData[i]);
            }
        }
        else
        {
            AddUser(jsonData);
        }
        if (OnValueChange != null)
        {
            OnValueChange(null);
        }
    }

    private void AddUser(JsonData jsonData)
    {
        // Linear search on id. A match is updated in place with setData; otherwise a new record is
        // appended, so each id appears at most once.
        bool isadd = false;
        int id = (int)jsonData["id"];
        int len = queue.Count;
        for (int i = 0; i < len; i++)
        {
            if (queue[i].id == id)
            {
                isadd = true;
                var user = queue[i];
                user.setData(jsonData);
                break;
            }
        }
        if (!isadd)
        {
            queue.Add(new User_planBetting(jsonData));
        }
    }

    public void LoadNew(JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddUserNew(jsonData[i]);
            }
        }else
        {
            AddUserNew(jsonData);
        }
        if(OnValueChangeS!=null)
        {
            OnValueChangeS(null);
        }
    }

    void AddUserNew(JsonData jsonData)
    {
        bool isadd = false;
        // Same merge rule as AddUser, applied to the secret turntable list through SetData.
        int id = (int)jsonData["id"];
        int len = queueNew.Count;
        for (int i = 0; i < len; i++)
        {
            if (queueNew[i].id == id)
            {
                isadd = true;
                var user = queueNew[i];
                user.SetData(jsonData);
                break;
            }
        }
        if (!isadd)
        {
            queueNew.Add(new User_plan_secret_turntable(jsonData));
        }
    }

    public void LoadBase(JsonData jsonData)
    {
        // Clearing first makes each call replace all base rows with the given data instead of
        // adding to them.
        listBase.Clear();
        if(jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                listBase.Add(new Base_plan_betting(jsonData[i]));
            }
        }
        else
        {
            listBase.Add(new Base_plan_betting(jsonData));
        }
    }

    /// <summary>
    /// 获取基础数据信息
    /// </summary>
    /// <returns></returns>
    public List<Base_plan_betting> ListBase()
    {
        return listBase;
    }

    /// <summary>
    /// 获取下注包信息
    /// </summary>
    /// <returns></returns>
    public List<User_planBetting> GetAll()
    {
        // Returns the stored list itself, so changes made by callers show up here.
        return queue;
    }
    public User_planBetting GetUser()
    {
        if (queue == null)
            return null;
        if (queue.Count<=0)
            return null;
        // Records are only ever appended, so this is the earliest record loaded.
        return queue[0];
    }

    public User_plan_secret_turntable GetUserSecreTurn()
    {
        if (queueNew == null)
            return null;
        if (queueNew.Count <= 0)
            return null;
        return queueNew[0];
    }
    public void Destroy()
    {

    }
}
