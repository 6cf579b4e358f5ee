/*
 * Holds one player's profile parsed from LitJson data, including pet ids, an optional
 * strongest-lineup User_pet and an optional dress list. When both are present, the same dress list
 * is handed to the User_pet.
 */
using System;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// 玩家(数据类型)
/// </summary>
  public class FSUserVo
{
    public string uid;                   //玩家ID
    public string userName;               //玩家名字
    public string serverName;             //服务器名字
    public List<int> pets;                   //英雄ID列表（已解析）
    public string award;                 //已发奖物品key值（当awad = 0时无效
    public string rid;                     //外貌
    public int numWin;                   //玩家胜利场数
    public float record;                 //玩家战力
    public float fight;                  //英雄阵容综合实力
    public float ratio;                  //英雄对战值
    public User_pet userPet;    //最强英雄阵容信息
    public List<User_dress> dress;

    public void SetData(JsonData data)
    {
        uid = data["uid"].ToString();
        // The player name is read from the "name" key, not "userName".
        userName = data["name"].ToString();
        // A null serverName or award value becomes an empty string instead of failing on ToString.
        serverName = data["serverName"] != null ? data["serverName"].ToString() : string.Empty;
        award = data["award"] != null ? data["award"].ToString() : string.Empty;
        numWin = int.Parse(data["numWin"].ToString());
        record = float.Parse(data["record"].ToString());
        rid = data["rid"].ToString();
        // pets is always a fresh list, and it stays empty when the pets value is null.
        pets = new List<int>();
        if (data["pets"] != null)
        {
            int num = data["pets"].Count;
            for (int i = 0; i < num; i++)
            {
                pets.Add(int.Parse(data["pets"][i].ToString()));
            }
        }
        fight = float.Parse(data["fight"].ToString());
        ratio = float.Parse(data["ratio"].ToString());
        // Reset first so that a reused object drops an earlier lineup when this payload has no
        // pet.
        userPet = null;
        if (data.Contains("pet") && data["pet"] != null)
        {
            userPet = new User_pet(data["pet"]);
        }

        // dress is replaced only when dresses are present; otherwise it keeps its previous list.
        if (data.Contains("dresses") && data["dresses"] != null)
        {
            int num = data["dresses"].Count;
            dress = new List<User_dress>();
            for (int i = 0; i < num; i++)
            {
                User_dress userdress = new User_dress(data["dresses"][i]);
                dress.Add(userdress);
            }

            if (userPet != null)
            {
                userPet.UserDresses = dress;
            }
        }
    }
}
