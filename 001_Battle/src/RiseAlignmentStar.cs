public enum RiseAlignmentStar
{
    //  水平方向 左  右 加粗
    Horizontal,
    //   垂直方向  上 下    加粗
    Vertical
}
