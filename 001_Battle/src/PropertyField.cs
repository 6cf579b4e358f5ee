/// <summary>
/// Values are fixed ids starting at 45001, so they likely match data outside the code; never
/// renumber them.
/// </summary>
public enum PropertyField
{
    //基础属性
    Hp = 45001,                       //血量
    Attack = 45002,                   //攻击
    PDef = 45003,                     //物理防御
    MDef = 45004,                     //魔法防御
    //百分比属性加成
    HpAdvanceRate = 45005,            //血量百分比
    AttackAdvanceRate = 45006,        //攻击百分比
    PDefAdvanceRate = 45007,          //物理防御百分比
    MDefAdvanceRate = 45008,          //魔法防御百分比

    CritRate = 45009,                 //暴击
    HitRate = 45010,                  //命中
    MissRate = 45011,                 //闪避
    Physical = 45012,                 //体质
    HitRecover = 45013,               //眩晕
    CritDamageRate = 45014,           //暴击伤害
    CritReductionRate = 45015,        //暴击减免
    AdditionalDamage = 45016,         //附加伤害
    DamageReduction = 45017,          //伤害减免

    /// <summary>
    /// Members 45018 to 45022 pair with the rates above them in the same order.
    /// </summary>
    HitAdvanceRate = 45018,           //命中百分比
    MissAdvanceRate = 45019,          //闪避百分比
    CritAdvanceRate = 45020,          //暴击百分比
    CritDamageAdvanceRate = 45021,    //暴击伤害百分比
    CritReductionAdvanceRate = 45022, //暴击减免百分比
}
