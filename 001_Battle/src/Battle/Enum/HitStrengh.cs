namespace Battle.Enum
{
    /// <summary>
    /// 受击动画强度
    /// </summary>
    public enum HitStrengh
    {
        /// <summary>
        /// 弱
        /// </summary>
        Weak,
        /// <summary>
        /// 中
        /// </summary>
        Medium,
        /// <summary>
        /// 强
        /// </summary>
        Heavy,
        /// <summary>
        /// 猛击
        /// </summary>
        Crumple,
        Light = Weak,
        Normal = Weak,
    }
}
