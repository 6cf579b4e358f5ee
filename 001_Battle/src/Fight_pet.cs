/*
 * Plain container for one pet's combat figures: two integer fields plus float values for damage,
 * crit, attack speed and per-second results. Every member is an auto-property that starts at zero
 * and carries no logic, so whatever code fills them decides how the derived values relate to the
 * basic ones.
 */
using UnityEngine;

/// <summary>
/// 底层数据类
/// </summary>
public class Fight_pet{

    #region 数据
    #endregion

    #region 协议事件
    #endregion

    #region GET函数
    public int id { get; set; }
    public float damageBasic { get; set; }
    public float damageBonus { get; set; }
    public float damageNormal { get; set; }
    public float critRatio { get; set; }
    public float critDamageAdd { get; set; }
    public float critDamage { get; set; }
    public float damageAverage { get; set; }
    public float atkSpeed { get; set; }
    public float atkSpeedAdd { get; set; }
    public float atkSpeedSecond { get; set; }
    public float damageAverageSecond { get; set; }

    /// <summary>
    /// 击中扣除概率,随机敌方行动力
    /// </summary>
    public float sparDownChance { get; set; }
    public int fairyMagicBall { get; set; }
    #endregion

    #region 界面处理事件
    #endregion

    #region 助手函数
    #endregion
}
