/// <summary>
/// Role data that SDKConnector.StarSDKSubmitExtendData serializes with LitJson and passes to the
/// Java plugin. The type field should hold one of the Type_ constants to say which event is being
/// reported. Text fields start as empty or as a placeholder string rather than null, and integer
/// ids and flags start at 0.
/// </summary>
public class StarExtendDataInfo
{
    
    public string userId = string.Empty;
    public string userName = "无";
    public string userLv = string.Empty;
    public string userServerId = string.Empty;
    public string userServerName = string.Empty;
    public string userVipLv = "0";
    public int userPartyId;
    public string userPartyName = "无";
    public string userSpar;
	public string userCreateT;
	
	public string sparName = "无";
	public string type = string.Empty;
		
    // 角色创建类型
	public static string Type_CreateRole =  "Type_CreateRole";
	// 角色登录类型
	public static string Type_EnterGame = "Type_EnterGame";
	// 角色升级类型
	public static string Type_LvUp = "Type_LvUp";
	// 角色任务类型
	public static string Type_Tutorial = "Type_Tutorial";
	// 购物类型
	public static string Type_Purchase = "Type_Purchase";
	// 开通支付（主要是：首次充值）
	public static string Type_OpenCharge = "Type_OpenCharge";
    
    public string purchase_price = string.Empty;
    
	/// <summary>
	/// These integer fields are written as JSON numbers, while most other values, prices included,
	/// travel as strings.
	/// </summary>
	public int isTestServer;
	public int power;
	public int professionid;
	public string gender = "无";
	public string profession = "无";
	public int partyroleid;
	public string partyrolename = "无";
	public string friendlist = "无";
    /// <summary>
    /// 提交角色信息
    /// </summary>
	public StarExtendDataInfo()
    {
        
    }
}
