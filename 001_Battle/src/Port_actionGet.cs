/*
 * Tracks activity action data, fed either by the user object's change event or by a direct JSON
 * load. The constructor subscribes to DataPort.user.OnValueChanged only if a user exists at that
 * moment, and Destroy removes the same handler.
 */
using UnityEngine;
using LitJson;

public class Port_actionGet : IPort
{
    //活动行动力
    public User_actionGet userActivityAction;

    public Port_actionGet()
    {
        if (DataPort.user != null)
        {
            DataPort.user.OnValueChanged += LoadActionGet;
        }
      
    }

    public void LoadActionGet(User user, LitJson.JsonData jd)
    {
        if (jd == null)
        {
            return;
        }
        // Only a change carrying actGet or actGetTime refreshes the data, and the values are read
        // from the user object, not from jd.
        if (jd.Contains("actGet") || jd.Contains("actGetTime"))
        {
            if (userActivityAction == null)
            {
                userActivityAction = new User_actionGet(user.actGet, user.actGetTime);
            }
            else
            {
                userActivityAction.Load(user.actGet, user.actGetTime);
            }
        }
        
    }

    public void LoadActionGet(LitJson.JsonData jsonData)
    {
        if (userActivityAction == null)
        {
            userActivityAction = new User_actionGet(jsonData);
        }
        else
        {
            userActivityAction.SetData(jsonData);
        }
    }

    public void Destroy()
    {
        if (DataPort.user != null)
        {
            DataPort.user.OnValueChanged -= LoadActionGet;
        }
    }
}
