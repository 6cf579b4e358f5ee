//提示类型
public enum TeachTipType
{
    FirstLost, //第一次失败
    Auto //自动
}
