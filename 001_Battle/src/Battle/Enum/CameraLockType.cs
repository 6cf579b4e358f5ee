namespace Battle.Enum
{
    /// <summary>
    /// None is 0x1, not 0, so it is a bit of its own and must be tested like the others.
    /// </summary>
    [System.Flags]
    public enum CameraLockType
    {
        None = 0x1,
        /// <summary>
        /// 向目标移动
        /// </summary>
        LockOnMode = 0x2,
        /// <summary>
        /// 向自己移动
        /// </summary>
        LockCenterMode = 0x4,
        /// <summary>
        /// 电影风格 - 带有镜头缩放效果
        /// </summary>
        LockCinematicMode = 0x8,

        /// <summary>
        /// 往前看 - 带镜头缩放效果
        /// </summary>
        LockForwardMode = 0x10,
    }
}
