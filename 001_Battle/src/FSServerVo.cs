/*
 * Holds one server's entry, parsed from LitJson data by SetData, including its top users, each
 * built by FSUserVo.SetData; gid is not read.
 */
using LitJson;
using System.Collections.Generic;
/// <summary>
/// 区服(数据类型)
/// </summary>
public class FSServerVo
{
    public int enroll;       //是否报名
    public int gid;          //区服id
    public string name;      //区服名字
    public float hurt;       //对战值
    public List<FSUserVo> topUsers;    //区服里面前两名玩家 

    public void SetData(JsonData data)
    {
        enroll = int.Parse(data["enroll"].ToString());
        name = data["name"].ToString();
        hurt = float.Parse(data["hurt"].ToString());
        // topUsers is replaced by a new list on every call, so a repeated SetData never appends to
        // the previous entries.
        int num = data["topUsers"].Count;
        topUsers = new List<FSUserVo>();
        for (int i = 0; i < num; i++)
        {
            FSUserVo fsUserVo = new FSUserVo();
            fsUserVo.SetData(data["topUsers"][i]);
            topUsers.Add(fsUserVo);
        }
    }
}
