/// <summary>
/// Values are implicit and count up from Mail = 0, so a new member must go at the end to keep
/// stored numbers valid.
/// </summary>
public enum RedType
{
    Mail = 0, //邮件 
    Ladder, //天梯
    WeekSign, //周签到
    MonthSign,//月签到
    Bank,    //银行
    MaidLog,//女仆秘境
    FriendApply, //好友申请
    FriendAction, //好友体力
    FriendActionApply,//好友体力申请
    Flower1,     //一朵玫瑰
    Flower99,     //九十九朵玫瑰
    Charge, //充值
    Consumption, //消费
    GuildJoine, //公会加入
    GuildSign, //公会签到
    GuildSignBox, //公会签到宝箱
    GuildApply,//公会申请
    GuildScience, //公会科技
    GuildBoss, //公会BOSS
    GuildGuess, //公会猜拳
    GuildWorship, //公会膜拜
    ActionGift, //精力礼包
    Plan, //历练完成
    ActionGet, //活动有奖
    SevenAct, //新手七天活动
    WorldBossInvite,//世界BOSS邀请
    WorldBossAccept,//世界BOSS接受
    GuildFight, //公会战邀请
    GuildFightTeam, //公会战选出阵容
    WorldBossNum,   //世界boss免费挑战
    BoxPump,       //泵动宝箱
}
