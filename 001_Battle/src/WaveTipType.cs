public enum WaveTipType
{
    None,
    /// <summary>
    /// 警报
    /// </summary>
    Warning,
    /// <summary>
    /// 下一波
    /// </summary>
    Next,
    /// <summary>
    /// 层数
    /// </summary>
    Layer,
    /// <summary>
    /// 敌人来袭
    /// </summary>
    Sneak,
    /// <summary>
    /// 精力
    /// </summary>
    Energy,
    /// <summary>
    /// 出发
    /// </summary>
    Go,
    /// <summary>
    /// 场景结束
    /// </summary>
    SceneOver,
    /// <summary>
    /// 文本信息
    /// </summary>
    Text,
    /// <summary>
    /// 图片信息
    /// </summary>
    Img

}
