/// <summary>
/// Values are implicit from 0, so inserting a member shifts all later ones.
/// </summary>
public enum RedMessageSign
{
    mailSign, //邮件
    socialSign, //社交
    ladderSign, //天梯
    chargeSign, //充值
    cunsumpActSign, //消费
    havaWeekSign, //周签到
    havaDaySign, //每日签到
    bankSign, //银行(迷宫红点通用)
}
