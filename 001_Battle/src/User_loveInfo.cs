/// <summary>
/// 赠送玩家体力记录表
/// </summary>
public class User_loveInfo
{
    /// <summary>
    /// 玩家ID
    /// </summary>
    public int uid { get; set; }
    /// <summary>
    /// 被赠送次数
    /// </summary>
    public int getCount { get; set; }
    /// <summary>
    /// 赠送次数
    /// </summary>
    public int sendCount { get; set; }
    /// <summary>
    /// 赠送列表
    /// </summary>
    public string sendList { get; set; }
}
