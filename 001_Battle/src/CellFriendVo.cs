/*
 * Builds one friend entry from a LitJson object. Text and boolean fields are read by key, numbers
 * are parsed from their string form, and the pet list is converted by PetPort.
 */
using System.Collections.Generic;
using UnityEngine;

public class CellFriendVo {
    public string name = string.Empty;
    public int love;
    public int uid;
    public int power;
    public int roleID;
    public bool isFriend;
    public bool isSelect=false;
    public List<User_pet> listPet;

    public CellFriendVo(LitJson.JsonData _objList) {
        this.name = (string)_objList["name"];
        this.love = int.Parse(_objList["love"].ToString());
        this.uid = int.Parse(_objList["uid"].ToString());
        // The power field is read from the "fight" key.
        this.power = int.Parse(_objList["fight"].ToString());
        this.roleID = int.Parse(_objList["roleId"].ToString());
        this.isFriend = (bool)_objList["isFriend"];
        this.listPet = PetPort.GetUserPetsFromJson(_objList["user_pet"]);
    }
}
