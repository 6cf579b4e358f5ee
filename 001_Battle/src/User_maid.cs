using System;
using LitJson;
using SimpleSQL;
using DB;

/// <summary>
/// Companion record. It doubles as a SimpleSQL row keyed by id and as a server JSON model.
/// </summary>
[Serializable]
public class User_maid
{
    public User_maid()
    { }

    public User_maid(JsonData data)
    {
        setData(data);
    }

    /// <summary>
    /// 主键
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }

    /// <summary>
    /// 用户ID
    /// </summary>
    public int uid { get; set; }

    /// <summary>
    /// 配置表ID
    /// </summary>
    public int mid { get; set; }

    /// <summary>
    /// 等级
    /// </summary>
    public int lv { get; set; }

    /// <summary>
    /// 经验
    /// </summary>
    public int exp { get; set; }

    /// <summary>
    /// 点金手等级
    /// </summary>
    public int goldlv { get; set; }

    /// <summary>
    /// 宝物猎人等级
    /// </summary>
    public int giftlv { get; set; }

    /// <summary>
    /// 开启宝箱等级
    /// </summary>
    public int boxlv { get; set; }

    /// <summary>
    /// 是否训练
    /// </summary>
    public bool train { get; set; }

    /// <summary>
    /// 剩余到期时间
    /// </summary>
    public int ET { get; set; }

    /// <summary>
    /// 状态 1
    /// </summary>
    public int status { get; set; }

    /// <summary>
    /// 恋战倒计时 1
    /// </summary>
    public int fightST { get; set; }

    /// <summary>
    /// 掠夺的对手
    /// </summary>
    public int ouid { get; set; }

    /// <summary>
    /// 掠夺对手的姓名
    /// </summary>
    public string opponent { get; set; }

    /// <summary>
    /// Cached result of the base_maid table lookup for mid.
    /// </summary>
    Base_maid tData;
    public Base_maid baseData
    {
        get
        {
            if (tData == null)
            {
                // Looked up on first access and cached. Changing mid later does not refresh the
                // cache until clearBaseData is called. A null result is not cached, so the query
                // repeats on every access.
                tData = DBManager.I.DBH.SelectFirstDB<Base_maid>("base_maid", "id=" + mid, string.Empty);
            }

            return tData;
        }
    }

    public void clearBaseData()
    {
        tData = null;
    }

    /// <summary>
    /// Every key is required. A missing key or a value of another JSON type throws, and fields
    /// already assigned stay changed. clearBaseData is not called here, so a new mid keeps the old
    /// cached base data.
    /// </summary>
    public void setData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        mid = (int)data["mid"];
        lv = (int)data["lv"];
        exp = (int)data["exp"];
        goldlv = (int)data["goldlv"];
        giftlv = (int)data["giftlv"];
        boxlv = (int)data["boxlv"];
        train = (bool)data["train"];
        ET = (int)data["ET"];
        status = (int)data["status"];
        fightST = (int)data["fightST"];
        ouid = (int)data["ouid"];
        opponent = (string)data["opponent"];
    }
}
