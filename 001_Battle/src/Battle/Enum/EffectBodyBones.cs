/*
 * Three attachment points; Head is another name for Top's value.
 */
namespace Battle.Enum
{
    /// <summary>
    /// 特效挂接点
    /// </summary>
    public enum EffectBodyBones
    {
        Top, Center, Bottom,
        Head = Top,
    }
}
