using SimpleSQL;

/// <summary>
/// Feature entrance row; the text fields configure how and when it appears.
/// </summary>
public class Base_entrance
{
    public Base_entrance() {}

    [PrimaryKey]
    /// 编号
    public int id {get;set;}
    ///系统名称
    public string name {get;set;}
    /// 类型
    public string sys {get;set;}
    /// icon
    public string icon {get;set;}
    /// 气泡字
    public string word {get;set;}
	///开放等级
	public int lvOpen {get;set;}
	/// 开启需提示
	public int isTip {get;set;}
	///出现等级
	public int lvAppear {get;set;}
	/// 出现方式
	public int typeAppear {get;set;}
    /// 首页有没有显示
    public int mainUI { get; set; }
    ///是否为引导
    public int isLead { get; set; }
    ///引导排序
    public int leadSort { get; set; }
    ///引导描述
    public string leadInfo { get; set; }
    /// 玩法预告中是否有这个玩法   
    public bool is_activity_sum { get; set; }
    	
}
