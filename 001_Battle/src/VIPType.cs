public enum VIPType
{
    OrdinaryVip,//普通会员
    DailyVip,   //每日会员
}
