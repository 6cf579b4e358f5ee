/*
 * Holds one version profile as a Unity ScriptableObject: a file name plus a long set of enum
 * fields, each picking how a game feature or display rule is configured. All fields are public, so
 * Unity can serialize them into an asset and other code can read them directly. SetData overwrites
 * this instance with another profile, field by field, so one profile can be copied into another
 * without replacing the object reference that other code holds.
 */
using UnityEngine;

public class VersionVo :ScriptableObject {
    /// <summary>
    /// A plain string. Any asset that never sets it keeps this literal, and SetData copies it
    /// verbatim.
    /// </summary>
    public string filename = "文件名";
    /// <summary>
    /// This is the only enum field with an explicit initializer. Every other enum field below
    /// starts at the underlying value 0, which need not match any declared member of its enum.
    /// </summary>
    public VersionEnum.ServerType serverType = VersionEnum.ServerType.hans_huocai;
    public VersionEnum.FormationNumType formationNum;//队伍格子数量
    public VersionEnum.LanguageType languageType;//语言类型
    public VersionEnum.NumberFormat numType;//显示数字的格式
    public VersionEnum.CardType cardType;//是否显示卡牌模式
    public VersionEnum.SkillType skillType;//大招要求
    /// <summary>
    /// The note says not to use this field, but it is still serialized and SetData still copies it.
    /// Removing it means editing both places.
    /// </summary>
    public VersionEnum.HeroSkillType heroSkillType;//删除 请不要使用此值，
    public VersionEnum.SuperEquipType superEquipType;//是否开启超级装备
    public VersionEnum.MaidOpenType maidOpenType;//女仆
    public VersionEnum.RideType rideType;//坐骑
    public VersionEnum.EquipType equipType;//装备划分物品等级
    public VersionEnum.DigType digType;//挖矿
    public VersionEnum.SciencePersonType sciencePersonType;//科技副本伙伴
    public VersionEnum.PointShopOpenType pointShopOpenType;//积分商店和陨石商店
    public VersionEnum.FlowerType flowerType;//送花功能
    public VersionEnum.MonsterCardType monsterCardType;//怪物卡片背景
	public VersionEnum.HeroAddExpType  heroAddExpType;//道具喂养伙伴
    public VersionEnum.BoarSweepType boarSweepType;//蒙面人扫荡
	public VersionEnum.LadderType ladderType;//名人堂排行
    public VersionEnum.BagSortType bagSortType;//背包排序
    public VersionEnum.GulfType gulfType;//巅峰
    public VersionEnum.TowerType towerType;//荣耀试炼
    public VersionEnum.RoleFormulaType roleFormulaType;//人物战斗力算法
    public VersionEnum.VipBuyExtraCountType vipBuyCountType;//vip购买次数
    public VersionEnum.NormalCopySweepType normalSweepType;//普通副本扫荡

    public VersionEnum.RuneType runeType;//符文
    public VersionEnum.ShopType shopType;//神秘商店
    public VersionEnum.TeachType teachType;//战斗指引
    public VersionEnum.BaseChargeInfoType baseChargeInfoType;//现金付费包月充值
    public VersionEnum.FetterType fetterType;//羁绊支持条数
    public VersionEnum.GodType godType;//天神
    public VersionEnum.PetPhaseType petPhaseType;//弟子进阶
    public VersionEnum.EquipPetOpenType equippetOpenType;//灵兽装备
    public VersionEnum.RideBuyType rideBuyType;//坐骑上阵显示购买按钮
    public VersionEnum.ActivityYYType activityYYType;//活动右转语音
    public VersionEnum.QuickGetVersion quickGetVersion;//快速获取开关
    public VersionEnum.MonsterPropertyType monsterPropertyType;//伙伴详情面板属性显示
    public VersionEnum.CopyActivityOpenType copyActivityTimeType;//活动副本开启条件
    public VersionEnum.EquipStrengthenType equipStrengthenType;//装备中的添加按钮
    public VersionEnum.ShopGMOpenType shopGmOpenType; //神秘商店限时购买开关
    public VersionEnum.CardHeroLimitNumType cardHeroLimitNumType;//伙伴的卡牌模式下限制次数
    public VersionEnum.CardMonsterOpenType cardMonsterOpenType;//伙伴的卡牌模式下显示有抽卡权限
    public VersionEnum.CardBtnLimitType cardBtnLimitType;//伙伴的卡牌模式下按钮的限制
    public VersionEnum.StoneOpenType stoneOpenType;//宝石开放类型
    public VersionEnum.ForgeType forgeType;//锻造
    public VersionEnum.TeachMovieType teachMovieType;//战斗中影视剧变形怪
    public VersionEnum.FightWaveTip fightWaveTip;
    public VersionEnum.SignDayType signDayType;//签到充值天数
    public VersionEnum.PlanShopType planShopType;//计划商店1次领取 /3次领取
    public VersionEnum.PlanTreasureType planTreasureType;//计划限购宝箱1次领取/ 3次领取
    public VersionEnum.FirstChargeSparType firstChargeSparType; //充值送钻 只有充值送钻 首充送钻
    public VersionEnum.MonitoAwardType monitoAwardType; //监督礼包老版 新版（附件形式）
    public VersionEnum.GodTipType godTipType;// 天神主界面提示
    public VersionEnum.CallForNewDataType callForNewDataType; //通配：是否筛选出没有点击过的奖励
    public VersionEnum.MapActivityOpenType mapActivityOpenType;//地图活动入口
    public VersionEnum.CoverRightVisibleType coverRightVisibleType;//显示右下侧角标
    public VersionEnum.LoadType loadType;


    /// <summary>
    /// Copies every declared field of data into this object, one assignment per field. Every field
    /// is an enum or a string, so afterwards the two objects share no mutable state, and later
    /// changes to either one do not reach the other. Any field added to the class must also be
    /// added here, or SetData will silently leave that field at its previous value.
    /// </summary>
    public void SetData(VersionVo data)
    {
        // If data is null, this first access throws a NullReferenceException before any field has
        // been assigned, so a failed call leaves this object unchanged.
        filename = data.filename;
        serverType = data.serverType;
        formationNum = data.formationNum;
        languageType = data.languageType;
        numType = data.numType;
        cardType = data.cardType;
        skillType = data.skillType;
        // superEquipType and heroSkillType are assigned in the reverse of their declaration order.
        // Each assignment is independent, so the order has no effect on the result.
        superEquipType = data.superEquipType;
        heroSkillType = data.heroSkillType;
        maidOpenType = data.maidOpenType;
        rideType = data.rideType;
        equipType = data.equipType;        
        digType = data.digType;
        sciencePersonType = data.sciencePersonType;
        pointShopOpenType = data.pointShopOpenType;
        flowerType = data.flowerType;
        monsterCardType = data.monsterCardType;
        heroAddExpType = data.heroAddExpType;
        boarSweepType = data.boarSweepType;
        ladderType = data.ladderType;
        bagSortType = data.bagSortType;
        gulfType = data.gulfType;
        towerType = data.towerType;
        roleFormulaType = data.roleFormulaType;
        vipBuyCountType = data.vipBuyCountType;
        normalSweepType = data.normalSweepType;
        runeType = data.runeType;
        shopType = data.shopType;
        teachType = data.teachType;
        baseChargeInfoType = data.baseChargeInfoType;
        fetterType = data.fetterType;
        godType = data.godType;
        petPhaseType=data.petPhaseType;
        equippetOpenType=data.equippetOpenType;
        rideBuyType=data.rideBuyType;
        activityYYType=data.activityYYType;
        quickGetVersion=data.quickGetVersion;
        monsterPropertyType=data.monsterPropertyType;
        copyActivityTimeType=data.copyActivityTimeType;
        equipStrengthenType=data.equipStrengthenType;
        shopGmOpenType=data.shopGmOpenType;
        cardHeroLimitNumType=data.cardHeroLimitNumType;
        cardMonsterOpenType=data.cardMonsterOpenType;
        cardBtnLimitType=data.cardBtnLimitType;
        stoneOpenType=data.stoneOpenType;
        // fightWaveTip is copied between stoneOpenType and forgeType, out of declaration order.
        // This is harmless, but checking the list against the declarations by eye needs care.
        fightWaveTip = data.fightWaveTip;
        forgeType=data.forgeType;
        teachMovieType=data.teachMovieType;
        signDayType=data.signDayType;
        planShopType=data.planShopType;
        planTreasureType = data.planTreasureType;
        firstChargeSparType = data.firstChargeSparType;
        monitoAwardType = data.monitoAwardType;
        godTipType=data.godTipType;
        callForNewDataType = data.callForNewDataType;
        mapActivityOpenType = data.mapActivityOpenType;
        coverRightVisibleType = data.coverRightVisibleType;
        // This is the last assignment. The method does no validation, so any enum value held in
        // data, including a number with no named member, is carried over as it is.
        loadType = data.loadType;
    }
}
