/*
 * Holds a player's position in the activity tower and resolves its Base_copyActivityTower row from
 * the base_copyActivity_tower table by towerid. The parameterless constructor fills fixed sample
 * values. The JSON constructor needs every key present with the exact JSON type for its cast.
 */
using LitJson;

public class User_copyActTower
{
    public User_copyActTower() {
        id = 201733;
        uid = 201733;
        layer = 8;
        towerid = 20001;
        isPass = false;
        fightPro = string.Empty;
    }
    public User_copyActTower(JsonData data) { setData(data); }

    private Base_copyActivityTower tData;
    /// <summary>
    /// 闯天关id
    /// </summary>
    public int id { get; set; }
    public int uid { get; set; }
    /// <summary>
    /// 当前闯天关id
    /// </summary>
    public int towerid { get; set; }
    public int layer { get; set; }
    public bool isPass { get; set; }
    public string fightPro { get; set; }

    /// <summary>
    /// 根据当前的数据需要切换，如果没有，默认创建第1层
    /// </summary>
    public Base_copyActivityTower baseData
    {
        get
        {
            // The cached row is fetched again when it is empty or when its layer no longer matches
            // layer; the lookup itself is keyed on towerid.
            if (tData == null || (tData != null && tData.layer != layer))
            {  //切换获得当前最新的数据，避免从服务器邮件数据获得
                tData = DB.DBManager.I.DBH.SelectFirstDB<Base_copyActivityTower>("base_copyActivity_tower", "id=" + towerid);
            }
            return tData;
        }
    }

    public void setData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        towerid = (int)data["towerid"];
        layer = (int)data["layer"];
        isPass = (bool)data["isPass"];
        fightPro = (string)data["fightPro"];
    }
}
