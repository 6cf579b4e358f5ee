/*
 * Three hit animations; Default and Normal share General's value.
 */
namespace Battle.Enum
{
    /// <summary>
    /// 受击动画类型
    /// </summary>
    public enum HitAnimation
    {
        General,
        KnockBack,
        KnockDown,
        Default = General,
        Normal = General,
    }
}
