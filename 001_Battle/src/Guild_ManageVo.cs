/*
 * Row data for guild management lists, built from a join request or from a member record. The
 * JsonData constructor copies lv, fight and name only when those keys exist, takes uid from the
 * request and logs it. The request-only constructor sets just userApply and uid. The member
 * constructor copies lv, uid and name.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

public class Guild_ManageVo
{
    public string name;
    public int lv;
    public int fight;
    public int uid;
    public int time;

    public User_guild_member userMember;//手下
    public User_guild_apply userApply;//申请

    public Guild_ManageVo()
    {

    }
    //申请 　项
    public Guild_ManageVo(JsonData _vo,User_guild_apply  _apply)
    {
        // Missing keys leave the fields at their defaults: 0 for numbers and null for name.
        if((_vo as IDictionary).Contains("lv"))
        {
            lv = (int)_vo["lv"];
        }
        if ((_vo as IDictionary).Contains("fight"))
        {
            fight = (int)_vo["fight"];
        }
        if ((_vo as IDictionary).Contains("name"))
        { 
            name = _vo["name"].ToString();
        }

        // _apply must not be null, because uid is read from it directly.
        uid = _apply.uid;
        userApply = _apply;

        Debug.Log("公会:uid" + uid+" "+ name);


    }
    //申请 　项
    public Guild_ManageVo(User_guild_apply _vo)
    {
        userApply = _vo;
        uid = userApply.uid;
    }
    //成员 　项
    public Guild_ManageVo(User_guild_member _vo)
    {
        userMember = _vo;
        lv = userMember.lv;
        uid = userMember.uid;
        name = userMember.name;
    }
}
