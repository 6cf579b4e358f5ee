/*
 * Keeps a list of button records loaded from JSON and decides whether a named button should be
 * shown. A button is hidden only when some loaded record carries its name; every other name is
 * shown.
 */
using System;
using System.Collections.Generic;
using LitJson;
using DB;

/// <summary>
/// 动态显示按钮(用gm 控制是否显示)
/// </summary>
public class Port_OpenBtn
{
	private List<Base_openbtn> queue = new List<Base_openbtn>();  //动态显示按钮 队列
    Dictionary<int, int> dicChange = new Dictionary<int, int>();

    public Port_OpenBtn()
    { }

    ~Port_OpenBtn()
    {
    }

    public void Load(JsonData jsonData)
    {
        if (jsonData == null)
            return;
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddUserData(jsonData[i]);
            }
        }else
        {
            AddUserData(jsonData);
        }
    }

    void AddUserData(JsonData jsonData)
    {
        // Records are matched on their "id" field. A matching record is updated in place, so
        // loading the same id twice still leaves one entry.
        int id = (int)jsonData["id"];
        for (int i = 0; i < queue.Count; i++)
        {
            if (queue[i].id == id)
            {
                var data = queue[i];
                data.SetData(jsonData);
                return;
            }
        }
        queue.Add(new Base_openbtn(jsonData));
    }

    public bool isShowBtn(string key)
    {
        if (queue == null)
            return true;
        for (int i = 0; i < queue.Count; i++)
        {
            // Returns false at the first record whose non-empty name equals key. An empty list
            // shows every button.
            if (!string.IsNullOrEmpty(queue[i].name) && queue[i].name.Equals(key))
            {
                return false;
            }
        }
        return true;
    }
   
}
