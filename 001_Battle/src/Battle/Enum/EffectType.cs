namespace Battle.Enum
{
    public enum EffectType
    {
        /// <summary>
        /// 3D特效，在SceneFromPool下，并跟随scene移动
        /// </summary>
        Effect3D,
        /// <summary>
        /// 2D特效，在SceneFromPool下，并跟随scene移动
        /// </summary>
        Effect2D,
        /// <summary>
        /// UI特效，在StageEffectUI，与scene同步移动，摄像机特效与场景动画的管理和处理
        /// </summary>
        EffectUI,
    }
}
