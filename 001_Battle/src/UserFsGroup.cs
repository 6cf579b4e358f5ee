/*
 * Holds one bracket group parsed from LitJson data: ids, round, two players with their appearance
 * ids and records, and the win flag.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 16强数据结构
/// </summary>
public class UserFsGroup : MonoBehaviour
{
    public int id;
    public int fid;
    public int round;
    public int gp;
    public string uid1;
    public string rid1;
    public string uid2;
    public string rid2;
    public string record1;
    public string record2;
    public int win;

    public void SetData(JsonData data)
    {
        id = int.Parse(data["id"].ToString());
        fid = int.Parse(data["fid"].ToString());
        round = int.Parse(data["round"].ToString());
        gp = int.Parse(data["gp"].ToString());
        record1 = data["record1"].ToString();
        record2 = data["record2"].ToString();
        win = int.Parse(data["win"].ToString());
        // The uids stay strings because callers compare them with "0" for an empty side and with
        // the user's uid string.
        uid1 = data["uid1"].ToString();
        uid2 = data["uid2"].ToString();
        rid1 = data["rid1"].ToString();
        rid2 = data["rid2"].ToString();
    }
}
