namespace Battle.Enum
{
    /// <summary>
    /// 震动等级
    /// </summary>
    public enum ShakeType
    {
        /// <summary>
        /// None is -1 and Other is 100, so the attack and hit levels from 0 to 5 can grow with no
        /// clash.
        /// </summary>
        None = -1,
        /// <summary>
        /// 普通攻击
        /// </summary>
        NormalAttack = 0,
        /// <summary>
        /// 强力攻击
        /// </summary>
        BlowAttack,
        /// <summary>
        /// 普通受击
        /// </summary>
        NormalDamage,
        /// <summary>
        /// 强力受击
        /// </summary>
        BlowDamage,
        /// <summary>
        /// 射击普通
        /// </summary>
        NormalShoot,
        /// <summary>
        /// 射击强力
        /// </summary>
        HardShoot,
		/// <summary>
		/// 其他
		/// </summary>
		Other = 100,
    }
}
