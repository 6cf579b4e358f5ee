/*
 * Keeps the player's title records, one per tid, built from server JSON. setData takes either one
 * object or an array. Each entry becomes a User_title and is dropped when no Base_title matches
 * its tid. A kept entry replaces the record with the same tid or is appended. Titles not yet
 * received are also passed to DataPort.titleRecevie.
 */
using System.Collections.Generic;
using LitJson;

public class User_title_Manager
{
    public User_title_Manager()
    {}

    public User_title_Manager(JsonData jd)
    {
        setData(jd);
    }

    private List<User_title> listUserTitleData;
    /// <summary>
    /// Created on first access, including after Destroy has set it to null.
    /// </summary>
    public List<User_title> ListUserTitleData{
        get
        {
            if(listUserTitleData == null)
                listUserTitleData = new List<User_title>();
            return listUserTitleData;
        }
    }

    public void setData(JsonData jd)
    {
        if (jd.IsArray)
        {
            for (int i = 0; i < jd.Count; i++)
            {
                setOneData(jd[i]);
            }
        }else
        {
            setOneData(jd);
        }
    }

    private void setOneData(JsonData jd)
    {
        User_title utd = new User_title();
        utd.setData(jd);
        // 过滤
        if (utd.baseTitle == null) return;
        
        // A replaced record keeps its position, so list order follows the first arrival of each
        // tid.
        var index = ListUserTitleData.FindIndex((d) => {
            return d.tid == utd.tid;
        });
        if (index != -1)
        {
            ListUserTitleData[index] = utd;
        }
        else
        {
            ListUserTitleData.Add(utd);
        }
        // isGet 0 with status 1 marks a title to announce. This runs on every such update,
        // including repeats of the same tid.
        if(utd.isGet == 0 && utd.status == 1)
        {
            DataPort.titleRecevie.Add(utd);
        }       
    }
    #region 时间更新
    public void TimeUpdate()
    {
    }

    #endregion

    //查找特殊称号
    public User_title UserSpecialTitle
    {
        // A user tid of 0 means no special title. Reads through ListUserTitleData, so the list
        // is created if it does not exist yet.
        get
        {
            int specialID = DataPort.user.GetUser().tid;
            if(specialID == 0)
            {
                return null;
            }
            else
            {
                return ListUserTitleData.Find((d) =>
                {
                    return d.tid == specialID;
                });
            }
        }
    }

    /// <summary>
    /// 销毁数据
    /// </summary>
    public void Destroy()
    {
        // After this, reading ListUserTitleData returns a new empty list.
        if (listUserTitleData != null)
        {
            listUserTitleData.Clear();
        }
        listUserTitleData = null;
    }
}
