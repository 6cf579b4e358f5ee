public enum StarAlignment
{
    //  水平方向 左  右
    Horizontal,
    //   垂直方向  上 下 
    Vertical
}
