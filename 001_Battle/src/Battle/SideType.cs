namespace Battle
{
    /// <summary>
    /// 在舞台上左右的类型
    /// </summary>
    public enum SideType
    {
        /// <summary>
        /// 左边
        /// </summary>
        Left = 0,
        /// <summary>
        /// 右边
        /// </summary>
        Right,
        /// <summary>
        /// 背景物品
        /// </summary>
        BgThing,

        Ally = Left,
        Enemy = Right,
    }
}
