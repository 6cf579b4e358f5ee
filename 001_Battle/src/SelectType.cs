public enum SelectType
{
    //查找最近的
    Near,
    //随机最近的
    NearR
}
