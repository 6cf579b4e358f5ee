/// <summary>
/// Switches that pick feature variants for a release or region. An enum field that is never
/// assigned holds 0, so the member numbered 0 in each enum is the default variant. In some enums 0
/// means on and in others (CardBtnLimitType, ShopGMOpenType) it means off.
/// </summary>
public class VersionEnum
{
    /// <summary>
    /// On is 0, so an unset value leaves this feature enabled.
    /// </summary>
    public enum VipBuyExtraCountType
    {
        /// <summary>
        /// 开
        /// </summary>
        On = 0,

        /// <summary>
        /// 关
        /// </summary>
        Off,
        everyBody,
        onLyVip,
    }

    /// <summary>
    /// OneDay is 0 and is the default. MoreDay takes 1 implicitly.
    /// </summary>
    public enum LadderType
    {
        OneDay = 0,
        MoreDay,
        A,
        ArenaType,
        B,
        Card,
        Hero,
        LadderType_Normal,
        LadderType_Time,
        LeagueType,
        Month,
        MonthLadder,
        NEW,
        OriginalLadder,
        Week,
    }

    #region 进度条

    /// <summary>
    /// LoadProgressUI reads this. On shows the progress bar, its background and a percentage, and
    /// Off hides the bar and shows fixed text.
    /// </summary>
    public enum LoadType
    {
        /// <summary>
        /// 开
        /// </summary>
        On = 0,

        /// <summary>
        /// 关
        /// </summary>
        Off,
        BundleLoadScreenLine,
        MAIN_SCENE,
        loader,
    }

    #endregion

    #region 装备显示

    /// <summary>
    /// TypeVersion0, numbered 0, is the default.
    /// </summary>
    public enum CardType
    {
        /// <summary>
        /// 0 没物理攻击
        /// </summary>
        TypeVersion0 = 0,
    
        /// <summary>
        /// 1 有物理攻击
        /// </summary>
        TypeVersion1,
        CH,
        TW,
        // The Taiwan version's summon pages under the name another file gives them.
        台湾版 = TW,
    }

    /// <summary>
    /// 学科引导回正常流程
    /// </summary>
    public enum SciencePersonType
    {
        /// <summary>
        /// Normal takes 0 implicitly, so it is the default.
        /// </summary>
        Normal,
        Career,
        CAREER = Career,
        NORMAL = Normal,
        OLD = Normal,
        TYPE_0,
        TYPE_1,
        XSNZR_CQ,
        by_career = Career,
        old = Normal,
        sort,
        sortp,
    }

    #endregion

    #region 设定翻牌类别

    /// <summary>
    /// Off is 0 here, the reverse of most switches in this file.
    /// </summary>
    public enum CardBtnLimitType
    {
        /// <summary>
        /// 不限制 0
        /// </summary>
        Off = 0,

        /// <summary>
        /// 限制 1
        /// </summary>
        On,
        A,
        B,
    }

    #endregion
    #region 设置挖掘方式

    /// <summary>
    /// Currency is 0 and is the default. CostDig follows as 1.
    /// </summary>
    public enum DigType
    {
        /// <summary>
        /// 不限制 0
        /// </summary>
        Currency = 0,

        /// <summary>
        /// 限制 1
        /// </summary>
        CostDig,
        angleAlong,
        new2,
        normal,
    }

    #endregion

    #region 标签页面开放

    /// <summary>
    /// None is 0, so an unset value leaves the tab page closed.
    /// </summary>
    public enum ActivityYYType
    {
        /// <summary>
        /// 不开启 0
        /// </summary>
        None = 0,

        /// <summary>
        /// 标签页  1
        /// </summary>
        TabH,

        /// <summary>
        /// LuckyGameController's names of the two screens, by which the draw's result opens: in the old screen's
        /// panel of the special plans (0), over the front canvas in the new screen's tab page (1).
        /// </summary>
        Guandan = None,
        TexasPoker = TabH,

        /// <summary>
        /// ActivityYYController's old screen (0): the plan list beside its fixed panels.
        /// </summary>
        Type1 = None,

        /// <summary>
        /// ActivityYYController's new screen, the tab page (1): a tab per plan, its panel made under ObjPanel.
        /// </summary>
        Type2 = TabH,
    }

    #endregion

    #region 设置封印石开放

    /// <summary>
    /// On is 0, so an unset value leaves this open.
    /// </summary>
    public enum StoneOpenType
    {
        /// <summary>
        /// 开启 0
        /// </summary>
        On = 0,

        /// <summary>
        /// 不开启 1
        /// </summary>
        Off,
        OPEN01,
        One,
        Two,
        合成宝石开启,
        直接掉落高级材料,
    }

    #endregion

    #region 新手引导
    /// <summary>
    /// Both values are explicit, so adding a member cannot shift them.
    /// </summary>
    public enum TeachType
    {
        /// <summary>
        /// 旧引导 0
        /// </summary>
        TeachOld = 0,

        /// <summary>
        /// 新引导 1
        /// </summary>
        TeachHantNew = 1,
        A,
        B,
        One,
        Two,
        pureFistBlood,
        pureSecondRush,
    }

    /// <summary>
    /// 韩国新手引导展示视频
    /// </summary>
    public enum TeachMovieType
    {
        /// <summary>
        /// 不展示
        /// </summary>
        None = 0,

        /// <summary>
        /// 展示
        /// </summary>
        Ko,
        Has = Ko,
    }
    #endregion

    #region 活动地图副本开放
    /// <summary>
    /// Both values are explicit. On is 0 and is the default.
    /// </summary>
    public enum MapActivityOpenType
    {
        /// <summary>
        /// 开 0
        /// </summary>
        On = 0,

        /// <summary>
        /// 关 1
        /// </summary>
        Off = 1,
        cest,
    }
    #endregion

    #region 战材副本翻牌方式
    /// <summary>
    /// None is 0 and is the default. Item follows as 1.
    /// </summary>
    public enum NormalCopySweepType
    {
        /// <summary>
        /// 金钱 0
        /// </summary>
        None = 0,

        /// <summary>
        /// 物品 1
        /// </summary>
        Item,
        New,
        Old,
    }
    #endregion

    #region 竞技场积分开放
    /// <summary>
    /// On is 0 and is the default.
    /// </summary>
    public enum PointShopOpenType
    {
        /// <summary>
        /// 开 0
        /// </summary>
        On = 0,

        /// <summary>
        /// 关 1
        /// </summary>
        Off,
    }
    #endregion
    #region 月卡显示隐藏
    /// <summary>
    /// None is 0. HantNewGod is fixed at 1.
    /// </summary>
    public enum GodType
    {
        None = 0,

        HantNewGod = 1,
        One,
        Two,
    }

    /// <summary>
    /// Buy is 0 and is the default. Tip follows as 1.
    /// </summary>
    public enum GodTipType
    {
        /// <summary>
        /// 可购买和续费这2个状态
        /// </summary>
        Buy = 0,

        /// <summary>
        /// 可领取奖励；非这2个状态
        /// </summary>
        Tip,
        Two,
    }
    #endregion
    #region 神灵显示隐藏
    /// <summary>
    /// None is 0. HantNewRune is fixed at 1.
    /// </summary>
    public enum RuneType
    {
        None = 0,

        HantNewRune = 1,
        // The two modes under the names other files give them: a hero's rune step found by its
        // type (None) or by the hero itself (HantNewRune).
        BAHAMUT = None,
        ByStage = None,
        PER_POS = None,
        RuneTypeA = None,
        BLUEBIRD = HantNewRune,
        ByPet = HantNewRune,
        PER_HERO = HantNewRune,
        RuneTypeB = HantNewRune,
    }
    #endregion
    #region 邮箱结束时间开启
    /// <summary>
    /// The names do not follow the numbers: Lock4 is 0 and is the default, and Lock3 is 1. Compare
    /// by value, not by name order.
    /// </summary>
    public enum MonitoAwardType
    {
        /// <summary>
        /// 发100天 默认
        /// </summary>
        Lock4 = 0,

        /// <summary>
        /// 发7天
        /// </summary>
        Lock3 = 1,
        TypeOne,
        TypeTwo,
    }
    #endregion
    #region 装备版本升级
    /// <summary>
    /// Version0 is 0 and Version1 is 1, both explicit.
    /// </summary>
    public enum EquipType
    {
        /// <summary>
        /// 0 旧版本
        /// </summary>
        Version0 = 0,

        /// <summary>
        /// 1 新版本
        /// </summary>
        Version1 = 1,
        Division,
        EQUIP_TYPE1,
        EQUIP_TYPE2,
        EquipWing,
        JinYu1,
        Normal,
        Position,
        VM,
        XLLD,
        位置,
        品质,
        复活,
    }
    #endregion

    #region 首充/链接
    /// <summary>
    /// 首充类型设置
    /// </summary>
    public enum FirstChargeSparType
    {
        /// <summary>
        /// 0原钻石
        /// </summary>
        None = 0,

        /// <summary>
        /// 双倍水晶
        /// </summary>
        DoulbeSpar,

        /// <summary>
        /// 双倍水晶其他奖励方式
        /// </summary>
        DoulbeSparOther,


        /// <summary>
        /// 双倍水晶 和 不显示其他奖励
        /// </summary>
        NotShowOtherPrize,

    }
    #endregion
    #region 星球地图可改变类型
    /// <summary>
    /// Version0 is 0 and is the default.
    /// </summary>
    public enum GulfType
    {
        /// <summary>
        /// 0 无行星系统
        /// </summary>
        Version0 = 0,

        /// <summary>
        /// 1 有行星系统
        /// </summary>
        Version1 = 1,
        Close,
        JP,
        Lock_1,
        Normal,
        Opend,
        YAYA,
        时间开启,
    }
    #endregion

    #region 骑宠材料购买
    /// <summary>
    /// Version0 is 0 and is the default.
    /// </summary>
    public enum RideBuyType
    {
        /// <summary>
        /// 0 无材料购买
        /// </summary>
        Version0 = 0,

        /// <summary>
        /// 1 有材料购买
        /// </summary>
        Version1 = 1,
        Buy,
        Item,
        Level,
        Money,
        ShowAndDress,
        ShowOnly,
        Unlock,
    }
    /// <summary>
    /// Evo3 is 0 and is the default.
    /// </summary>
    public enum RideType
    {
        /// <summary>
        /// 0 进化放到3级
        /// </summary>
        Evo3 = 0,

        /// <summary>
        /// 1 进化放到5级
        /// </summary>
        Evo5 = 1,
        Advance,
        Stone,
    }
    #endregion
    #region 无尽之塔
    /// <summary>
    /// The underlying type is int and both values are explicit.
    /// </summary>
    public enum TowerType : int
    {
        Normal = 0,

        Difficult = 1,
        Type0,
        Type1,
    }
    #endregion

    #region 角色构成材料类型
    /// <summary>
    /// Version0 is 0 and is the default.
    /// </summary>
    public enum RoleFormulaType : int
    {
        /// <summary>
        /// 0 原材料配方
        /// </summary>
        Version0 = 0,

        /// <summary>
        /// 1 新材料配方
        /// </summary>
        Version1 = 1,
        AddHpBar,
        Ichime,
        PublicHpBar,
        Type1,
        Type2,
        Vip,
        // The hero pages' growth figures and the fight power's formula under the names other files
        // give them: phaseUp × growUp (Version0) or growUp alone (Version1); Default, the power's
        // formula of this build's Version0.
        Default = Version0,
        Old = Version0,
        V0 = Version0,
        RoleFormulaType_A = Version0,
        New = Version1,
        V1 = Version1,
        RoleFormulaType_B = Version1,
    }
    #endregion
    #region 服务器标识

    /// <summary>
    /// Only hant and hans_huocai have explicit values. Every later member counts up from 1, so
    /// inserting or reordering a member renumbers every member after it. Append new ones at the
    /// end.
    /// </summary>
    public enum ServerType
    {
        /// <summary>
        /// 0 谷歌台湾繁体
        /// </summary>
        hant = 0,

        /// <summary>
        /// 1 简体
        /// </summary>
        hans_huocai = 1,

        /// <summary>
        /// 2 简体新版
        /// </summary>
        hans_New,

        /// <summary>
        /// 3 bto简体
        /// </summary>
        hans_bt3,

        /// <summary>
        /// 4 韩国繁体
        /// </summary>
        kor,

        /// <summary>
        /// 5 台湾繁体新版
        /// </summary>
        hant_new,

        /// <summary>
        /// 6 Steam英语
        /// </summary>
        en,

        /// <summary>
        /// 7 OverseaSDK内网英语
        /// </summary>
        en_oumei,

        /// <summary>
        /// 8 OVerseasdk亚太英语
        /// </summary>
        en_yatai,

        /// <summary>
        /// 9 IosSteam英语
        /// </summary>
        en_yiling,

        /// <summary>
        /// 10 欧洲版英语
        /// </summary>
        en_europe,
        /// <summary>
        /// 11 简体
        /// </summary>
        cat,
        /// <summary>
        /// 12 繁体
        /// </summary>
        catHant,
        hans_valbelio,
        GM,
        TEST,
        Test,
        DEV,
        LAN,
        IOS,
        Review,
        Verify,
        Official,
        Overseas,
        Publish,
        release,
        PUMP_TW,
        SERVER_KW,
        cn_GKbenefit,
        cn_X_LONG,
        gameMela,
        GLLZJ,
        Torvavex,
        VALREVAN,
        MELNONIX,
        TALRELIO,
        GALDANIA,
        英雄战斗,

    }
    #endregion
    #region 显示活动通告开启

    /// <summary>
    /// On is 0 and is the default.
    /// </summary>
    public enum CoverRightVisibleType
    {
        /// <summary>
        /// 开
        /// </summary>
        On = 0,

        /// <summary>
        /// 关
        /// </summary>
        Off = 1,
        Has = On,
    }
    #endregion

    #region 积分商店开启
    /// <summary>
    /// Times is 0 and is the default.
    /// </summary>
    public enum PlanShopType
    {
        /// <summary>
        /// 0
        /// </summary>
        Times= 0,

        /// <summary>
        /// 1
        /// </summary>
        BuyAndTimes,

        OTHER,
        XINGKONG,
    }
    #endregion

    #region 开启请求待定
    /// <summary>
    /// 开启请求
    /// </summary>
    public enum CallForNewDataType
    {
        /// <summary>
        /// NONe
        /// </summary>
        None = 0,

        /// <summary>
        /// 开启请求
        /// </summary>
        OpenCall,
        CallForAPI,
        CallForSocket,
    }
    #endregion

    #region 团队开启
    /// <summary>
    /// CostSpar is 0 and is the default.
    /// </summary>
    public enum PlanTreasureType
    {

        /// <summary>
        /// 0
        /// </summary>
        CostSpar = 0,

        /// <summary>
        /// 1
        /// </summary>
        CostSparAndBuy,

        old = CostSpar,
    }
    #endregion
    /// <summary>
    /// 技能开启
    /// </summary>
    public enum SkillType
    {

        /// <summary>
        /// 0
        /// </summary>
        skillCopyPoint = 0,

        /// <summary>
        /// 1
        /// </summary>
        skillCostItems,
        Base,
        High,
        Low,
        MAIN_SKILL,
        NORMAL,
        PATEMPEST,
        SUMMON_SKILL,
        SkillInfoNo,
        SkillInfoYes,
        Ver190112,
        类型1,
        类型2,
    }
    /// <summary>
    /// 英雄技能开启
    /// </summary>
    public enum HeroSkillType
    {

        /// <summary>
        /// 0
        /// </summary>
        skillPoint = 0,

        /// <summary>
        /// 1
        /// </summary>
        SkillCostItems,
        NO,
        YES,
        固定一个,
        自由替换,
        // The two modes under the names other files give them: skills raised with skill points
        // (skillPoint) or with the items of the hero's career (SkillCostItems).
        NONE = skillPoint,
        NORMAL = skillPoint,
        V0 = skillPoint,
        ATTACK_ELEMENT_SKILL_TYPE = SkillCostItems,
        CAREER = SkillCostItems,
        V1 = SkillCostItems,
    }
    /// <summary>
    /// 英雄增加经验计算
    /// </summary>
    public enum HeroAddExpType
    {

        /// <summary>
        /// 0
        /// </summary>
        Version0 = 0,

        /// <summary>
        /// 1
        /// </summary>
        Version1,
        // The two modes under the names other files give them: levels reached with exp bottles
        // alone (Version0), or some levels paid with items (Version1).
        NORMAL = Version0,
        Old = Version0,
        Off = Version0,
        BIG_NUMBER = Version1,
        New = Version1,
        On = Version1,
    }
    #region 骑宠升级版本


    /// <summary>
    /// 骑宠升级版本
    /// </summary>
    public enum PetPhaseType
    {

        /// <summary>
        /// 0
        /// </summary>
        Version0= 0,

        /// <summary>
        /// 1
        /// </summary>
        Version1,
        COLOR,
        MAX3,
        MAX5,
        PetPhaseTypeCyvebex,
        PetPhaseTypeRentatra,
        SUIT,
        V0,
        V1,
    }
    #endregion
    #region 背包排序权限开关
    /// <summary>
    /// Normal is 0 and is the default.
    /// </summary>
    public enum BagSortType
    {

        /// <summary>
        /// 0
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 1
        /// </summary>
        SortByID,
        正常,
        简单,
    }
    #endregion
    #region 装备强化显示类型

    /// <summary>
    /// 装备强化显示类型
    /// </summary>
    public enum EquipStrengthenType
    {

        /// <summary>
        /// 0
        /// </summary>
        EquipAndBall= 0,

        /// <summary>
        /// 1
        /// </summary>
        Ball,
        E28,
        E36,
        // The two modes under the names the material list gives them: equipment and balls (EquipAndBall) or balls
        // alone (Ball).
        EquipStrengthenType1 = EquipAndBall,
        EquipStrengthenType2 = Ball,
    }
    #endregion


    #region 商店gm开放
    /// <summary>
    /// 商店gm开放
    /// </summary>
    public enum ShopGMOpenType
    {

        /// <summary>
        /// 0
        /// </summary>
        Off = 0,

        /// <summary>
        /// 1
        /// </summary>
        On,
        Close = Off,
        LocalGMStore,
        OPEN = On,
    }

    #endregion

    #region 四维角色开放
    /// <summary>
    /// 角色属性值
    /// </summary>
    public enum MonsterPropertyType
    {

        /// <summary>
        /// 0
        /// </summary>
        Version0 = 0,

        /// <summary>
        /// 1
        /// </summary>
        Version1,
        // The book's bonus under the names other files give it: the role's and the heroes' own (0: a group's proRole or
        // proPet, two sums) or with a third sum for all (1: a group's property by prop_type).
        BASE = Version0,
        TwoKind = Version0,
        OldMonster = Version0,
        None = Version0,
        ALL = Version1,
        ThreeKind = Version1,
        NewMonster = Version1,
        ValueAdd = Version1,
        group20,
        group40,
    }
    #endregion
    #region 禁止奔跑开关
    /// <summary>
    /// On is 0, so an unset value leaves this open.
    /// </summary>
    public enum BoarSweepType
    {

        /// <summary>
        /// 开放
        /// </summary>
        On = 0,

        /// <summary>
        /// 不开放
        /// </summary>
        Off ,
        open = On,
    }
    #endregion
    #region 格式化数字
    /// <summary>
    /// 格式化数字
    /// </summary>
    public enum NumberFormat
    {

        /// <summary>
        /// 不开放
        /// </summary>
        None = 0,

        /// <summary>
        /// 开放
        /// </summary>
        Comma,
        Float,
        International1,
        PointTwo,
        Simple,
        UP,
        Wan,
        万,
    }
    #endregion

    #region 开启宠物不显示大图
    /// <summary>
    /// 开启宠物不显示大图
    /// </summary>
    public enum EquipPetOpenType
    {

        /// <summary>
        /// 开启
        /// </summary>
        On = 0,

        /// <summary>
        /// 未开启
        /// </summary>
        Off,
        Close = Off,
        InPet,
        Opend = On,
    }

    #endregion

    #region 注册语言国家
    /// <summary>
    /// 语言
    /// </summary>
    public enum LanguageType
    {
        /// <summary>
        /// 简体中文
        /// </summary>
        zh_CN = 0,
        /// <summary>
        /// 台湾繁体
        /// </summary>
        zh_TW = 1,
        /// <summary>
        /// 英语
        /// </summary>
        en = 2,
        /// <summary>
        /// 韩语
        /// </summary>
        ko = 3,
        /// <summary>
        /// 日语
        /// </summary>
        ja = 4,

        ARABAIN,
        FR,
        KLanguageIndonesia,
        M,
        OTHER,
        localization,
    }
    #endregion

    #region 女仆副本/女仆等级
    /// <summary>
    /// 女仆副本/女仆等级
    /// </summary>
    public enum MaidOpenType
    {
        /// <summary>
        /// 0 先开启女仆等级
        /// </summary>
        LvFirst = 0,
        /// <summary>
        /// 1 先开启女仆副本
        /// </summary>
        CopyFirst,
        Copy,
        JIUSHU,
        Normal,
        Old,
        RandomOpenTiming,
        Third,
        Time,
        WU,
        后台表_base_init里的maid_time,
        时间无限制,
        时间限制,
        目前默认2小时,
    }

    /// <summary>
    /// 副本/HERO类型
    /// </summary>
    public enum CopyActivityOpenType
    {
        /// <summary>
        /// 有开启时间限制
        /// </summary>
        AllTime = 0,
        /// <summary>
        /// 无开启时间限制
        /// </summary>
        SomeTime,
        LevelVsTime,
        Open,
        OpenTime,
        Setting,
        ShowTime,
        时间开启,
    }

    /// <summary>
    /// 副本怪物属性
    /// </summary>
    public enum MonsterCardType
    {
        /// <summary>
        /// 小图，大图，武僧字段怪物属性都不显示
        /// </summary>
        Version0 = 0,
        /// <summary>
        /// 只有大图，武僧字段显示怪物属性
        /// </summary>
        Version1,
        A,
        B,
        无,
        魔物图鉴,
    }
    /// <summary>
    /// 副本翻牌方式
    /// </summary>
    public enum FlowerType
    {
        /// <summary>
        /// 英雄副本 M
        /// </summary>
        On = 0,
        /// <summary>
        /// 女仆，无尽 H
        /// </summary>
        Off,
        NoRice,
    }
    #endregion

    #region 通用的show和hide
    /// <summary>
    /// 隐藏不同的
    /// </summary>
    public enum SuperEquipType
    {
        /// <summary>
        /// show与角色相关文字
        /// </summary>
        Role = 0,

        /// <summary>
        /// show与纯职业相关文字
        /// </summary>
        Career,
        Disk,
        Fish,
        Origin,
        SuperEquip,
        newVersion,
        old,
        zh_hant_new,
        zh_hant_old,
    }
    #endregion

    #region 神装解锁限制
    /// <summary>
    /// 掉落装备类型
    /// </summary>
    public enum CardHeroLimitNumType
    {
        /// <summary>
        /// 不限制
        /// </summary>
        UnLimit = 0,

        /// <summary>
        /// 根据vip限制装备数量
        /// </summary>
        BaseVipLimit,

        Enough,
        RefreshShopWithLeastNum,
        notEnough,
    }

    #endregion

    #region 商店支付方式
    /// <summary>
    /// 开启支付方式
    /// </summary>
    public enum ShopType
    {
        /// <summary>
        /// 0，根据channelId处理
        /// </summary>
        Version0 = 0,

        /// <summary>
        /// 1，根据补充说明处理
        /// </summary>
        Version1,

        CHINA,
        Close,
        INDONESIA_GOOGLE_PAY,
        OUT,
        Opend,
        ShopType_Dark,
        ShopType_Medal,
        Template1,
        Template2,
        // the common shop's mode, which the shop screen (Exchange) names OUT and its port (Port_Exchange) TYPE_1
        TYPE_1 = OUT,
    }
    #endregion

    #region 节日文字显示
    /// <summary>
    /// 人气滚动条是否可点击
    /// </summary>
    public enum FetterType
    {
        /// <summary>
        /// The members have no explicit values: None is 0 and HantNewFetter is 1.
        /// </summary>
        None,
        HantNewFetter,
        Close,
        Copy,
        GROUP,
        Ladder,
        NORMAL,
    }
    #endregion

    #region 时间轴显示的方式
    /// <summary>
    /// 时间轴显示方式
    /// </summary>
    public enum SignDayType
    {
        /// <summary>
        /// 按月显示
        /// </summary>
        SignForMonth = 0,

        /// <summary>
        /// 按天显示
        /// </summary>
        SignForYear,
        UnlimitedSign = SignForMonth,
        WeekSign = SignForYear,
    }
    #endregion

    #region 获得途径
    /// <summary>
    /// 获得途径类型
    /// </summary>
    public enum QuickGetVersion
    {
        /// <summary>
        /// 0 原来的
        /// </summary>
        Version0 = 0,

        /// <summary>
        /// 1 新功能获得
        /// </summary>
        Version1,

        Close,
        Opend,
    }
    #endregion

    #region 首充开启时间内只能充值一次
    /// <summary>
    /// 基础的价格和档位  不同的主要区别是083和效果东西
    /// </summary>
    public enum BaseChargeInfoType
    {
        /// <summary>
        /// Version0 is 0 and is the default.
        /// </summary>
        Version0 = 0,

        Version1,

    }
    #endregion

    #region 战斗波次提示
    /// <summary>
    /// Old is 0 and is the default.
    /// </summary>
    public enum FightWaveTip
    {

        Old = 0,

        New,

        neo = New,
        old = Old,
    }
    #endregion

    #region 怪物卡牌开放
    /// <summary>
    /// On is 0 and is the default.
    /// </summary>
    public enum CardMonsterOpenType
    {
        /// <summary>
        /// 开
        /// </summary>
        On = 0,

        /// <summary>
        /// 关
        /// </summary>
        Off,
        OFF = Off,
        关闭 = Off,
    }
    #endregion

    #region 锻造版本
    /// <summary>
    /// Old is 0 and is the default.
    /// </summary>
    public enum ForgeType
    {
        Old = 0,

        New,
        NEW = New,
    }
    #endregion

    #region 阵容人数
    /// <summary>
    /// ThreePersion is 0 and is the default.
    /// </summary>
    public enum FormationNumType
    {
        /// <summary>
        /// 0 三人
        /// </summary>
        ThreePersion = 0,

        /// <summary>
        /// 1 五人
        /// </summary>
        FivePersion,
        C,
        CH,
        Default,
        FIVE = FivePersion,
        FormationNumType6,
        FormationNumType8,
        HAVEROFESSION,
        HavingFiveFormation = FivePersion,
        HavingThreeFormation = ThreePersion,
        NONEPROFESSION,
        T,
        THREE = ThreePersion,
        TW,
        Three = ThreePersion,
        Two,
        Value3_15,
        base3,
        lv3_lv5,
        台湾版,
        常规,
    }
    #endregion

    #region 签到表类型
    /// <summary>
    /// Base_sign.type: 0 连续, 1 每天, 2 补签 (month card rows).
    /// </summary>
    public enum SignType
    {
        SIGN = 1,
        BUYMTH = 2,
    }
    #endregion
}
