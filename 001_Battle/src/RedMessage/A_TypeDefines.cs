namespace RedMessage
{
  public interface IRedNodeUIController
  {
    void RedOnClickFunc(object obj);

    void UpdateRedMessage();

    void UpdateRedMessage(object redObj);
  }
}

/// <summary>
/// 红点图片类型
/// </summary>
public enum RedNodeImgType
{
  /// <summary>
  /// Values are explicit, so adding a new image type will not renumber the existing ones.
  /// </summary>
  Small = 0,
  Big = 1,
  Custom = 2,
  New = 3,
}

/// <summary>
/// 红点系统中动态(需要主动更新)的红点类型
/// 所有的类型(0-100)大类型预留20个，1-39服务器红点，40-60本地红点，61-99半服务器半本地。
/// </summary>
namespace RedMessage
{
  public enum RedNodeType
  {
    Mail = 1,            //邮件红点(政务总结)
    Social = 2,         //社交(全服新邮件)
    Chat = 4,         //聊天
    NewAct = 5,         //活动(天工炉)
    NewAct_Sign = 6,         //活动(新手签到)
    NewAct_Rank = 7,         //活动(排行活动)
    NewAct_Bank = 8,         //活动(赏金活动)
    Plan = 9,         //规划
    Guild = 11,        //公会
    Guid_Info = 12,        //入口
    Guild_Info_Sign = 13,        //签到
    Guild_Info_Box = 14,        //宝箱
    Guild_Act = 15,        //公会活动
    Guild_Act_Enemy = 17,        //仇敌

    Strength = 40,        //英雄(地点，天赋等)
    Strength_Ladder = 41,        //英雄(战里程碑)
    Guild_Info_Duty = 44,    // 公会职务

  }

  /// <summary>
  /// Declaration order sets each value, starting at None = 0, so a new kind must go at the end.
  /// </summary>
  public enum TypeShopRefresh
  {
    None,
    ShopCommon,      //普通商店
    ShopSliver,      //银币商店
    ShopLadder,      //竞技商店
    ShopGuild,      //公会商店
    ShopPoint,      //积分商店
    ShopCallHero,     //招募武将
    ShopCommonNew,       //新手商店
    ShopKingOfBattle,       // 群雄商店
    ShopFighter,    // 勇士商店
    ShopChallenger,       // 挑战商店
    ShopExplorer,    // 探索商店
    ShopGM,    // GM商店
    ShopExchangeItem,  //限购商品
  }
}
