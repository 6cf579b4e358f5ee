/// <summary>
/// 玩家充值信息表
/// </summary>
public class User_payMoney
{
    /// <summary>
    /// Payment totals. It has no JSON reader and is filled by property assignment. uid is a string,
    /// unlike the other models.
    /// </summary>
    public User_payMoney()
    {
    }

    /// <summary>
    /// 玩家ID
    /// </summary>
    public string uid { get; set; }

    /// <summary>
    /// 首充钻石数
    /// </summary>	
	public int firstpay { get; set; }

    /// <summary>
    /// 本次充钻石数
    /// </summary>	
	public int thispay { get; set; }

    /// <summary>
    /// 总充值钻石数
    /// </summary>	
	public int allpay { get; set; }

    /// <summary>
    /// 连续7天每天充值固定钻石数
    /// </summary>	
	public int payspar { get; set; }

    /// <summary>
    /// 是否领取
    /// </summary>	
    public int istake { get; set; }
}
