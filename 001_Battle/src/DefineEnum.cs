using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 二元数字映射字符串
/// </summary>
public enum ENumber2String
{
    QUALITY_CH = 0,//品质_汉字
    QUALITY = 1,//品质_代号
    CAREER = 2,//职业_搭配actorvo.career
    GROUP = 3,//分组（数据库：tb92.tb_go  加入分组 自己group字段也换为对应分组，例如2个蜘蛛小怪，一个1分组，一个2分组。主角是3分组）
    DRESS_PART = 4,//装备部件
    GUILD_DUTY = 5,//公会职务id对应类型
    RANK_LIST_INFO = 6,//资料显示名字id对应名字
    CAREER_NAME = 7,//职业名 前端用id=》名
    HURT_TYPE = 8,//伤害类型 数据库(hurt_debuff)表对应id
    WEEKLY_TYPE = 9,//日期显示
}

/// <summary>
/// 聊天内容类型
/// </summary>
public enum ChatMsgType
{
    MyMsg,        //主角聊天消息
    OtherMsg,     //他人聊天消息
    SysMsg,       //系统消息
}
#region 常规聊天
/// <summary>
/// 聊天内容类型
/// </summary>
public enum MsgType
{
    SysMsg,//系统消息
    OthersUserMsg,//其他人聊天消息
    UserMsg,//主角聊天消息
    Mine = UserMsg,
    Other = OthersUserMsg,
}
/// <summary>
/// 聊天item内容解析类型
/// </summary>
public enum ChatStringType
{
    /// <summary>
    /// Each value matches the {n} placeholder index in the chat line format, so order must not
    /// change.
    /// </summary>
    Time,         //{0}聊天栏  聊天时间
    Vip,          //{1}聊天栏  聊天Vip
    MyName,       //{2}聊天栏  我的名字
    MyMsg,        //{3}聊天栏  我的聊天内容
    OtherName,    //{4}聊天栏  他人的名字
    OtherMsg,     //{5}聊天栏  他人的聊天内容
    SysName,      //{6}聊天栏  系统名
    SysMsg,       //{7}聊天栏  聊天内容
    GuildDice,    //{8}聊天栏  工会骰子
    Lv            //{9}聊天栏   角色等级
}

/// <summary>
/// 跳转类型
/// </summary>
public enum ChatJumpType
{
    NOT,       //无跳转
    GUILD,     //公会(type1)
    PRIVATE,   //私聊(type2)
    NOTICE     //公告(type3)
}
#endregion
public enum APICallType
{
    Common,
    Pet
}

public enum LuckGameLogType
{
    MY,
    ALL
}

// 渠道名称
public enum Pid
{
    anzhuo,
    siliao,
    test
}

public enum CardEquipPetType
{
    CARD_ONE, //仙女
    CARD_TEN,
}

/// <summary>
/// 对象生存方式的枚举
/// ---------------------
/// 可以接管, 允许其他客户端可以发起请求接管, 默认值
/// 固定不变, 不允许其他客户端发起请求, 不允许
/// 请求接管, 允许其他客户端可以发起请求接管, 需要主动的请求其他client
/// </summary>
public enum OwnershipOption
{
    /// <summary>
    /// Ordinals 0..2 are Fixed, Takeover, Request; the summary above lists them in another order.
    /// </summary>
    Fixed,
    Takeover,
    Request
}

/// <summary>
/// Explicit values make these safe to send as numbers; All is 4, not a bit combination.
/// </summary>
public enum OnSerializeTransform
{
    OnlyPosition = 0,
    OnlyRotation = 1,
    OnlyScale = 2,
    PositionAndRotation = 3,
    All = 4
}

public enum OnSerializeRigidBody
{
    OnlyVelocity = 0,
    OnlyAngularVelocity = 1,
    All = 2,
}

public enum CurrencyType
{
    Rmb,   // 充值货币
    Dollar,//美元
}

public enum Currency
{
    Gold,
    Spar,
    Point,
    Pump,
}

public enum GamePrefs
{
    KeepAccount,
    KeepPassword,
    GameAccount,
    GamePassword,
    NewPet,     // NewPetPageId+_+DropId
    Notes,
    GameRunningSpeed,
    WheelSkin,   // 当前轮盘的皮肤,默认为0
    NoticeShow,
    NoticeShowNew,
    NoticeTodayTime,
    Goddess,   // 是否激活女神
    AutoTiped, // 当前自动tips信息
    FightAuto, // 自动战斗
    AccountHistory,
    RoleEff, //显示角色特效
    OpenId,
    SessionKey,
}


public enum BtnFuncIcoType
{
    Ico,
    Btn,
    FuncBtn,
    Pic
}

/// <summary>
/// Values are function ids; several names share one value, so converting a value back to a name
/// yields only one of them.
/// </summary>
public enum BtnFuncCellType
{
    None = -1, // 隐藏
    d点金手 = 101,
    c充值 = 201,
    z装扮 = 301,
    z坐骑 = 401,
    n女仆 = 501,
    r熔炉 = 601,
    c称号 = 701,
    c抽卡装备 = 2501,
    h好友 = 801,
    y邮件 = 901,
    p排行榜 = 1001,
    l聊天 = 1201,
    l聊天世界频道 = 1301,
    z召唤 = 1401,
    t特惠 = 1501,
    s商店 = 1601,
    p跑马灯 = 2601,
    /// <summary>
    /// Same value as s商店, so both names refer to one function id.
    /// </summary>
    p普通商店 = 1601,
    j晶石商店 = 1602,
    j竞技商店 = 1603,
    h活动 = 1701,
    x小偷哥布林 = 1702,
    m魔法森林 = 1703,
    j竞技场 = 1704,
    j剿灭余党 = 1705,
    t通天魔塔 = 1706,
    b宝石矿区 = 1707,
    y野猪大作战 = 1708,
    c藏宝海湾 = 1709,
    s首充 = 1801,
    b背包 = 1901,
    r任务 = 2001,
    c成长任务 = 2002,
    r日常任务 = 2003,
    z庄园种植 = 2401,
    z庄园许愿 = 2402,
    z庄园一键收获 = 2403,
    z主角 = 2101,
    z主角升星 = 2102,
    z主角装备标签页 = 2103,
    z装备强化 = 2104,
    z主角精炼 = 2105,
    z主角宝石 = 2106,
    z主角技能 = 2107,
    y英雄 = 2108,
    y英雄符文 = 2202,
    y英雄升星 = 2203,
    y英雄升级 = 2204,
    y英雄技能 = 2205,
    y英雄神灵 = 2206, 
    y英雄宝石 = 2207,
    y英雄专属武器 = 2208,
    j精英副本 = 2301,
    h活动公告 = 2701,
    g公会 = 2801,
    g公会商店 = 2802,
    g公会个人科技 = 2803,
    t图鉴抽卡 = 2901,
    b变强指南 = 3001,
    m魔物图鉴 = 3101,
    y运营计划 = 3201,
    g功能预告 = 3301,
    h活动总按钮 = 3401,

    //新手守护引导
    mis副本第二章 = 30001,
    mis召唤第二章 = 30002,
    mis装备符文 = 30003,
    mis神灵升级 = 30004,
    mis英雄升级 = 30005,
    mis强化装备 = 30006,
    mis装备进阶 = 30007,
    mis装备进阶6件 = 30008,
    mis天降宝藏 = 30009,
    mis魔法森林 = 30010,
    mis精英副本 = 30011,
    mis坐骑引导 = 30012,
    mis符文扫荡 = 30013,
    mis日常任务 = 30014,
    mis神灵突破 = 30015,
    mis神器 = 30016,
    mis挖矿 = 30017,
    mis女仆出游 = 30018,
    mis神器2 = 30019,
    mis神器3 = 30020,
    mis神器4 = 30021,
    mis第一次强化装备 = 30022,
    mis七日狂欢 = 30023,
    y英雄羁绊 = 30024,
    miss首充 = 30025,
    mis拼图 = 30026,
    g公会鼓舞 = 30027,
    s世界Boss = 30028,
    g公会战 = 30029,
    z限时召唤 = 30030,
    f符文之塔 = 1710,	
    j绝望之地 = 1711,
    c抽卡专属武器 = 3501,
    w王者之战 = 30031,
    j角斗士商店 = 1604,
    t挑战者商店 = 1606,
    /// <summary>
    /// Shares 1606 with t挑战者商店.
    /// </summary>
    t探索者商店 = 1606,
    gGM商店 = 1607,

    c重生 = 30032,
    mis日常任务2 = 30033,
    mis精英副本2 = 30034
}

public enum Dir
{
    Left,
    Stop,
    Right,
}

//目标选择类型
public enum FindAtkArmType
{
    Ridicule,   //嘲讽
    AtkValidTimeEnd,   //攻击有效时间计时结束
    FollowAtk,//跟随攻击
    Follow,//跟随
    Help,//随从协防
    Focus,//随从优先
    Common
}

/// <summary>
/// 事件类型，
/// 注意，给后端发是int,不可变
/// </summary>
public enum GameEventType
{
    spar,   //钻石
    gold,   //金币
    action, //体力
    fight,  //战力
}

//攻击效果类型
public enum PassiveEffType
{
    Atk,//攻击时
    ToAtk,//受攻击时
}

public enum PassiveStatus
{
    Start,
    Ing,
    End,
}

public enum PassiveType
{
    NONE,
    Vampire,
    Rage,
    MagicTime,
    KnockDown,
    Passive,
}

public enum PauseType
{
    Handle,
    BossAppear,
}

public enum CopyActivTimeOpenType
{
    None,
    Gold,
    Magic,
    Boar,
    Kill,
    Rune,
    Gulf
}

public enum ActivNormalType
{
    Gold,
    Magic,
    Kill,
    Pig,
    Rune,
    Trap = Gold,
}


/// <summary>
/// ActivityType 1 充值打折活动	  -- Activity  1
/// ActivityType 2 消费返利		  -- Activity  2
/// ActivityType 3 聚宝盆		  -- Activity  3
/// ActivityType 4 每周签到        --  Activity  4
/// ActivityType 5 每日签到        --  Activity  5
/// ActivityType 6 每月转盘        --  Activity  6
/// ActivityType 7 一元抢购       --  Activity  7
/// ActivityType 8 节日活动        --  Activity  8
/// ActivityType 9 新手成就(废)      -- Activity  9
/// ActivityType 10 分享         -- Activity  10
/// ActivityType 11 定时购    -- Activity  11
/// ActivityType 12 会员特权    -- Activity  12
/// ActivityType 13 月基金    -- Activity  13
/// ActivityType 18 活动图片         -- Activity  18
/// ActivityType 19 排行榜活动       --     Activity  19
/// </summary>
public enum ActivityType
{
    /// <summary>
    /// Values count up from 1 to MoneyBasin = 13; Picture jumps to 18 and RankList follows as 19,
    /// matching the list above.
    /// </summary>
    Recharge = 1,
    Pay,
    Bank,
    SignWeek,
    SignDays,
    RunDisc,
    OneRMBGet,
    Action,
    Achieve,
    Share,
    BuyTimer,
    VipBagDay,
    MoneyBasin,
    Picture = 18,
    RankList,
    SIGN = SignWeek,
}

public enum ActivityRankListType
{
    Fight = 0, //战力 
    GuildBoss,   //组队
    Flower //鲜花
}
/// <summary>
/// Photon的日志等级
/// </summary>
public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,      // logs connection Disconnection
    Full                // logs all incoming and outgoing commands
}

public enum ForgeOpen
{
    COMPOSE,
    DECOMPOSE
}

/// <summary>
/// State the client is in. Photon tracks: PeerState or ClientState (which just adds contextual states)
/// </summary>
public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication,
}


/// <summary>Affects which players can join a room.</summary>
public enum JoinMode : byte
{
    Default,
    CreateIfNotExists,
    JoinOrRejoin,
    RejoinOnly
}

internal enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom,
}

/// <summary>
/// Explicit values leave a gap at 1; values are used by number.
/// </summary>
public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3,
}

/// <summary>Options for matchmaking rules for the OpJoinRandom operation.</summary>
public enum MatchmakingMode : byte
{
    /// <summary>Fills up rooms (oldest first) to get players together as fast as possible. Default.</summary>
    FillRoom,
    /// <summary>Distributes players across available rooms sequentially but takes filter into account. Without filter, rooms get players evenly distributed.</summary>
    SerialMatching,
    /// <summary>Joins a (fully) random room. Expected properties must match but aside from this, any available room might be chosen.</summary>
    RandomMatching
}

public enum LoopType
{
    /// <summary>
    /// Plays the animation from start to finish, then repeats (default).
    /// </summary>
    loop,
    /// <summary>
    /// Plays the animation from start to finish, then from finish to start. Useful for pendulum-style motions.
    /// </summary>
    pingPong,
}

public enum DressUpPage
{
    Dress,
    Ride
}

public enum GuideStrengthenType
{
    strengthen = 0,//通用---单符文界面，符文升级
    roleStarUpgrade,//女武神 升星
    equipStrengthen,//强化装备
    equipRefine,//精炼装备
    roleSkill, //女武神技能

    heroLevelUpgrade, //英雄升级
    heroRune,     //符文
    heroStarUpgrade, //英雄升星
    heroSkill,    //英雄技能
    heroGod,      //英雄神灵
    roleGem,      //女武神宝石
    heroGem,      //英雄宝石
    ride,//坐骑
    maid,//女仆
}

public enum GuideStrengthenWayToType
{
    strengthen,//强化大师
    //熔炉
    //角色
    roleStarUpgrade,//女武神 升星
    equipStrengthen,//强化装备
    equipRefine,//精炼装备
    roleSkill, //女武神技能

    //英雄
    heroLevelUpgrade, //英雄升级
    heroRune,     //符文
    heroStarUpgrade, //英雄升星
    heroSkill,    //英雄技能
    heroGod,      //英雄神灵

    roleGem,      //女武神宝石
    //女武神 女兵界面
    ride,//坐骑
    maid,//女仆

    //获取途径
    charge,   //充值界面
    missionGrow, //成长任务
    missionDaily, //每日任务
    ladder,  //竞技
    gold,    //金币副本
    copyNormal,     //普通副本
    copyElite,     //精英副本
    copyGold,     //金币副本
    guildGuess,     //公会竞猜
    buyAction,     //体力购买
    flower,     //鲜花
    actionGift,     //体力大礼
    heroCard,     //英雄卡
    ShopLadder,     //竞技商店
    forge,     //铸造
    copyForest,     //魔法森林
    copyGulf,     //藏宝海湾
    copyKill,     //灭余孽
    copyGem,     //宝石
    copyTower,     //魔塔
    copyMaidOut,     //女兵出游
    guildManito,     //许愿
    shopNormal,     //普通商店
    heroGem,     //英雄宝石
    copyRune,     //野猪
    none,//没有任何跳转
}

/// <summary>
/// Starts at 1, so a default 0 is not a valid career.
/// </summary>
public enum CareerType
{
    Swords = 1,//剑圣
    Archer,//使弓者
    Master,//魔匠
}


public enum BoarTipType
{
    /// <summary>
    /// Null is given value 0 so an unset value shows nothing.
    /// </summary>
    Null,     //啥也不显示 （规定不定义0时显示，app端也显示那就给个无所谓的默认值：null）
    Boar,     //野猪 试炼0 自我1
    Camp,     //小号野猪 试炼0 自我1
    Protect,  //幸运哥布林 保护0 偷1
    Fights,   //勇者墓地
    TowerRune,     //闲魔导塔
    BoomCar,    //血车           
}

public enum LeadType
{
    None,
    Team,
}

public enum GuildFightTipType
{
    NONE,
    LEFTDOWN,
    UP
}

public enum GuildPlayType
{
    Guess,
    Boss,
    Worship,
    Fight
}

public enum GuildScienceType
{
    /// <summary>
    /// Explicit ids from 1, so default 0 matches no science type.
    /// </summary>
    MEMBER = 1,
    ATTEND = 2,
    GUESS = 3,
    PRICE = 4,
    COURAGE = 5
}

public enum GuildScienceOpenType
{
    Guild,
    Personal
}

public enum EquipMasterType
{
    strengthen,
    refine,
    strenge = strengthen,
}

public enum InCityType
{
    NORMAL = 0,
    FIGHT = 1,
}

public enum FightProcessType
{
    Result,
    Other,
    Boot,
}

public enum FightPropetyType
{
    Others,
    Common,
    Ladder,
    Tower,
    Maid,
    Bay,
    Mine,
    Wild,
    BossGuild,
}

public enum FightResultWinType
{
    Common,
    Ladder,
    BossGuild,
    BossWorldHelp,
    Despair,
    King,
    KingPvp,
}

public enum FightRoleType
{
    Role,
    Trap,
}

public enum FightStartTypeEnum
{
    Others,
    Common,
    Ladder,
    Tower,
    Maid,
    Bay,
    Mine,
    Wild,
    BossGuild,
    BossWorld,
    BossWorldHelp,
    Monster,
    Guild,
    TowerRune,
    Despair,
    King,
    KingPvp,
}

public enum FightTeachId
{
    Null,
    Fight1011,
    Fight1021,
}

public enum FightTeachType
{
    EndLoadUI,
    EndInitEnemy,
    Start,
    StartControl,
    Successmove,
    InAtkDis,
    Atk,
    AtkCombo,
    NextWave,
    InSkill2Dis,
    ClickSkill2,
    Skill1Combo,
    ClickSkill1,
    End,
    EndClick,
    StartPet,
    Skill,
    Sprint,
    InAoyiDisForBoss,
    ClickAoyi,
}

public enum FightType
{
    NORMAL,
    LADDER,
    TowerDefense,
}

public enum FormationType
{
    NORMAL,   //普通阵容
    PIG,      //野猪阵容
    MAID,     //女仆阵容 
    LADDER,   //竞技场
    GUILDFIGHT,//公会战
    KINGOFBATTLE,//战神冠军赛
}

#region 兑换
public enum ExchangeCellType
{
    None,       //未知
    Common,     //商店  祝福：ExchangeCommonCell  元素：ExchangeItemCell插入Content
    Silver,     //银币商店  祝福：ExchangeSilverCell 元素：ExchangeItemSilverCell插入Content 
    Ladder,     //钻石商店  祝福：ExchangeLadderCell 元素：ExchangeItemLadderCell插入Content 
    Guild,      //公会商店  祝福：ExchangeGuildCell 元素：ExchangeItemGuildCell插入Content 
    Point,      //点券商店  祝福：ExchangePointCell 元素：ExchangeItemPointCell插入Content 
    CallHero,   //召唤英雄 后端没有表，需要前端自己编辑，只有兑换远古武器英雄的类型
    CommonNew,   //商店最新
    KingOfBattle,
    Fighter,      //角斗士
    Challenger,     //挑战者
    Explorer,    //探索者
    GM,
    ExchangeItem,   //兑换道具
}

public enum ExchangeCommonCellType
{
    /// <summary>
    /// -1 marks no data so Hot can take 0.
    /// </summary>
    None = -1, //没有数据
    Hot = 0, //热门
    Item,   //道具
    Clothes, //装扮
    Horse,   //坐骑
}
#endregion

public enum HeroLoadType
{
    normal,
    spine,
    Hero = normal,
}

public enum HeroUpgradeOpenType
{
    PROPERTY,
    EQUIP,
    /// <summary>
    /// Per the note, the third entry can be opened from outside and cannot be closed.
    /// </summary>
    SKILL //属性，装备，技能 【部分可外部开启，隐藏参数3=》不能关】
}
public interface ISoundCell
{
    string soundCellName { get; }
}

public enum MPropType
{
    ALL,
    ROLE,
    HERO
}
public interface IUIRole
{
    FightRoleVo Data { get; }
    float GetCd(string id);
    float GetCdMax(string id);
    bool GetCanSkill(string id);
}

public interface IAIRole
{
    GameObject gameObject { get; }
    string roleType { get; }
    bool IsExistStatus(string s);
    bool canSelected { get; }
    float viewDis { get; }
    float focusDis { get; }
    AIManager aiM { get; }
    int _career { get; }
    void MoveTo(float x);
    void CancelPosArm();
    string m_tag { get; }
    FindAtkArm findAtkArm { get; }
    FightRoleVo Data { get; }
    int timeStart { get; }
}

public enum AISelectType
{
    Rand,
    Loop,
}

public interface ICacheObj
{
    GameObject gameobj { get; }
    UICacheVo CacheVo { get; set; }
    int cacheTimeCurr { get; set; }
}

public enum CacheType
{
    NoCache,
    Queue,
    Time,
    QueueAndTime,
    Always,
}

public enum CameraType
{
    BefortStartFight,
    FightStart,
    BossAppear,
    BossFight,
    DieStart,
    DieEnd,
    FightResult,
    ArmorBreak,
}

public enum DelayedActionType
{
    None,
    SlowMo,
    Cinematic,
    CameraOwner,
    FixedMirror,
    BlackEffect,
    HitFixedMirror,
}

[Serializable]
public enum EmptyType
{
    Empty,
    Circle,
    Rect,
}

public interface IPort
{
    void Destroy();
}

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
    void Destroy(GameObject gameObject);
}

public interface IItemCells
{
    bool isNeedTeamSign { get; set; }
    bool isNeedEquipSign { get; set; }
    void SetBorder(int width);
    void SetButtonEnabled(bool enabled);
    void UpdateData();
    void OnClick();
    void SetTip(bool tip, bool isUseTweener);
    void SetGrey(bool grey, bool black = true);
    ItemData Data { get; set; }
    ItemCell.OnClickItemCell delegateOnClick { get; set; }
}
public interface IValidationObject
{
    bool CheckForData();
}

public interface ICellSort
{
    bool IsTimeOpen();
    int GetSort();
    bool IsOpen();
    /// <summary>
    /// Status codes: 0 not claimed, 1 claimed, 2 not reached.
    /// </summary>
    int GetCurStatus(); // 0 未领取 1 已领取  2 未达到

}

public interface IGuildPlay_Cell
{
    int openLv();
    int openfuncID();
}
public interface INode
{
    void SetParent(INode node);
    bool SetChild(INode node);
    void RemoveAllChild();
    string GetNodeID();
    bool hasChild();
}
public struct ItemType
{
    public string name;
    public int id;
    public int num;
    public int cost;
    public string url;   //本地名
}

public interface IEquipStrengthenable
{
    /// <summary>
    /// 强化装备类型
    /// </summary>
    int EquipStrengthenType { get; }
    /// <summary>
    /// 强化部件类型
    /// </summary>
    int EquipStrengthenPartType { get; }
    /// <summary>
    /// 获取强化部件总经验系数
    /// </summary>
    float EquipStrengthenPartExpEx { get; }
    /// <summary>
    /// 可强化装备id
    /// </summary>
    int EquipableId { get; }
    /// <summary>
    /// 获取当前强化等级总经验
    /// </summary>
    int EquipStrengthenExp { get; }
    /// <summary>
    /// 获取基础经验值
    /// </summary>
    int EquipStrengthenBaseExp { get; }
    /// <summary>
    /// 是否可进行强化装备
    /// </summary>
    bool IsCanSthrengthen { get; }
}

public enum FightChangeState
{
    None,
    Target,
    Changing,
    ChangEnd
}

/// <summary>
/// 顶部ui上 放的动态存在的按钮：法阵，活动，邮箱，角色，英雄，图鉴等
/// </summary>
public enum EntranceMainUI
{
    //第一行
    BaseCamp,   //大本营
    Copy,       //副本
    Team,       //组队
    Pk,         //竞技场
    Shop,       //商城
}

/// <summary>
/// 顶部ui上 放的动态存在的按钮是如何出现的，灰色还是彩色
/// </summary>
public enum EntranceTypeAppear
{
    /// <summary>
    /// Starts at 1, so default 0 is neither grey nor color.
    /// </summary>
    Grey = 1,
    Color = 2,//彩色
}
