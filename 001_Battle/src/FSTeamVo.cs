/*
 * Holds one team lineup parsed from LitJson data: scores, lock state, win flag and the list of pet
 * ids. SetData parses each number from its string form and rebuilds pets on every call.
 */
using System;
using LitJson;
using System.Collections.Generic;
/// <summary>
/// 队伍(数据类型)
/// </summary>
 public class FSTeamVo
{
    public string uid;      //玩家ID （fs_teams双方共有，存在才解析）
    public List<int> pets;      //英雄列表（含道具，已解析）
    public float hurt = -1;         //英雄阵容对战值（即第一个英雄的对战值）
    public float fight;     //英雄阵容综合实力
    public int open;        //参赛者阵容是否开放，否则显示锁定图标
    public int openNum;     //开放所需连胜数，open = 0时有效
    public int tidE;        //英雄阵容天赋配置
    public int win;         //是否获胜(0无1是2否)
    public float record = 0;    //英雄阵容战力（瞬间含宠物、翅膀及首饰值）
    
    public void SetData(JsonData data)
    {
        // uid is present only for some teams; when it is absent, the field keeps its prior value
        // (null on a fresh object).
        if (data.Contains("uid"))
        {
            uid = data["uid"].ToString();
        }
        hurt = float.Parse(data["hurt"].ToString());
        fight = float.Parse(data["fight"].ToString());
        open = int.Parse(data["open"].ToString());
        openNum = int.Parse(data["openNum"].ToString());
        tidE = int.Parse(data["tidE"].ToString());
        win = int.Parse(data["win"].ToString());
        record = float.Parse(data["record"].ToString());
        // pets becomes a new list on each call; an empty JSON array yields an empty list.
        int num = data["pets"].Count;
        pets = new List<int>();
        for (int i = 0; i < num; i++)
        {
            pets.Add(int.Parse(data["pets"][i].ToString()));
        }
    }
}
