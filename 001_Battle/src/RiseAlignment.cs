public enum RiseAlignment
{
    //  水平方向 上 下 两端加粗
    Horizontal,
    //   垂直方向  左 右 图片加粗
    Vertical
}
