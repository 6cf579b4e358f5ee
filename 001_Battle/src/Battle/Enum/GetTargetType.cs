namespace Battle.Enum
{
    /// <summary>
    /// These are bit flags and can be combined, for example Opponent | Trigger gives 0x21.
    /// </summary>
    [System.Flags]
    public enum GetTargetType
    {
        /// <summary>
        /// 敌方
        /// </summary>
        Opponent = 0x1,
        /// <summary>
        /// 己方
        /// </summary>
        Friend = 0x2,
        /// <summary>
        /// 己方(不包含自己)
        /// </summary>
        NoSelf = 0x4,
        /// <summary>
        /// 传目标
        /// </summary>
        Target = 0x8,
        /// <summary>
        /// 绑定了攻击目标
        /// </summary>
        LockTarget = 0x10,
        /// <summary>
        /// 触发器
        /// </summary>
        Trigger = 0x20,
        /// <summary>
        /// 自己
        /// </summary>
        Self = 0x40,
        /// <summary>
        /// 绑定的攻击目标
        /// </summary>
        RandomLockTarget = 0x80,
        /// <summary>
        /// 血量最少的目标
        /// </summary>
        LeastHp = 0x100,
        /// <summary>
        /// 当前主
        /// </summary>
        LockMian = 0x200,

    }
}
