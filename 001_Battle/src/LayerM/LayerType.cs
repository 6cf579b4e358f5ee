namespace LayerM
{
    /// <summary>
    /// The numbers run from back to front: Bg at 0, EffFront at 5.
    /// </summary>
    public enum LayerType
    {
        /// <summary>
        /// 背景层
        /// </summary>
        Bg = 0,
        /// <summary>
        /// 背景前面特效层
        /// </summary>
        EffBack = 1,
        /// <summary>
        /// 影子层
        /// </summary>
        Shadow = 2,
        /// <summary>
        /// UI层
        /// </summary>
        UI = 3,
        /// <summary>
        /// 角色层
        /// </summary>
        Role = 4,
        /// <summary>
        /// 前面特效层
        /// </summary>
        EffFront = 5
    }
}
