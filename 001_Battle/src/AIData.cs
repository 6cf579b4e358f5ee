using System;
using UnityEngine;

public enum AIIdleType
{
    None,
    Stand,
    Patrol,
    Default = None,
    BoarNear,
}

/// <summary>
/// Values are stored by ordinal when serialized, so new entries belong at the end.
/// </summary>
[System.Serializable]
public enum AIAtkType
{
    None,//无动作
    Test,//测试一个
    Common,//普通怪（前后滑步）
    Brave,//勇士怪（前后滑步，冲刺）
    BravenElite,//勇士精英怪
    Clever,//聪明怪（前后移动）
    CleverElite,//灵活精英怪
    BossEye,//魔眼
    BossSpider,//蜘蛛boss
    Hero,//英雄
    HeroHand,//英雄猜拳
    Dragon,//龙
    Pharaoh,//法老boss
    AtkBuilding,//攻击类建筑小怪
    BoarForward,//前进野猪AI
    Vampire,//吸血鬼
    TowerRune,//闲魔导塔
    HpCar,//血车
    AIAtkNone = None,
}
