/*
 * Holds a set of build and version switches as inspector fields and mirrors them to and from the
 * shared versionVo object. When Awake runs, it publishes the component through a static accessor.
 * It then replaces the language with one stored in PlayerPrefs, keeps the object alive across
 * scene loads and, last of all, calls ServerConfig.InitData. Serialize copies every value from
 * versionVo into the fields, and Deserialize copies the same set back and logs three of them.
 * Adding a switch means adding a field and one line in each of the two copy methods, or that value
 * stops round-tripping.
 */
using System;
using System.Text;
using UnityEngine;
using static VersionEnum;

/// <summary>
/// A MonoBehaviour, so Unity creates it as a component and calls Awake when the object loads.
/// </summary>
public class VersionInit : MonoBehaviour
{
    /// <summary>
    /// Awake reads versionVo.languageType straight away, so this reference must already be assigned
    /// in the inspector or by the scene. If it is null, Awake throws before Instance is set up for
    /// the rest of the method.
    /// </summary>
    public VersionVo versionVo;
    /// <summary>
    /// This field and every serialized field below it is a one-to-one mirror of the versionVo
    /// member that Serialize and Deserialize copy. The Header text only labels it in the inspector.
    /// </summary>
    [SerializeField][Header("文件名字")] string filename;
    [SerializeField][Header("服务端")] ServerType serverType;
    [SerializeField][Header("布阵数量")] FormationNumType formationNum;
    [SerializeField][Header("语言版本")] LanguageType languageType;
    [SerializeField][Header("数字显示类型，0什么都没有，1千分位")] NumberFormat numType;
    [SerializeField][Header("卡片开启版本，")] CardType cardType;
    [SerializeField][Header("主角技能类型，0技能点，1消耗物品")] VersionEnum.SkillType skillType;
    [SerializeField][Header("神器属性类型，0加主角和英雄，1按职业")] SuperEquipType superEquipType;
    [SerializeField][Header("英雄技能类型，0技能点，1消耗物品")] HeroSkillType heroSkillType;
    [SerializeField][Header("女仆开启条件类型，等级开启，关卡开启")] MaidOpenType maidOpenType;
    [SerializeField][Header("坐骑类型，Evo3三阶，Evo5五阶")] RideType rideType;
    [SerializeField][Header("装备类型，0不能发邮件且精炼按quality，1能发邮件精炼按type")] EquipType equipType;
    [SerializeField][Header("挖矿模式，0氪金模式，1次数模式")] DigType digType;
    [SerializeField][Header("个人科技模式，0普通模式，1按职业模式")] SciencePersonType sciencePersonType;
    [SerializeField][Header("积分商店开启条件，0开，1不开")] PointShopOpenType pointShopOpenType;
    [SerializeField][Header("鲜花模式，0开启鲜花模式，1不开启，并且称号没有普通的鲜花称号")] FlowerType flowerType;
    [SerializeField][Header("怪物图鉴抽卡位置，0抽卡界面开启，1单独自己一个显示")] MonsterCardType monsterCardType;
    [SerializeField][Header("英雄添加经验模式，0磕经验药水，1磕经验药水后再吃其他东西")] HeroAddExpType heroAddExpType;
    [SerializeField][Header("野猪模式，0可以扫荡，1不可扫荡")] BoarSweepType boarSweepType;
    [SerializeField][Header("竞技场模式，0每天结算，1按某个时间段结算")] LadderType ladderType;
    [SerializeField][Header("背包排序模式，0旧的排序，1按id去排序")] BagSortType bagSortType;
    [SerializeField][Header("藏宝海湾开启模式，0达到条件可以进入，1需要时间进入")] GulfType gulfType;
    [SerializeField][Header("通天塔模式，0普通难度，1每周难度挑战")] TowerType towerType;
    [SerializeField][Header("公式计算，0繁体旧版，1繁体新版计算模式")] RoleFormulaType roleFormulaType;
    [SerializeField][Header("VIP购买次数，0旧的模式，1不能额外加次数")] VipBuyExtraCountType vipBuyCountType;
    [SerializeField][Header("普通关卡扫荡，0用体力，1额外消耗物品")] NormalCopySweepType normalSweepType;
    [SerializeField][Header("符文类型，XXX，XXX")] RuneType runeType;
    [SerializeField][Header("商店模式，0旧的商店，1角斗士等新商店")] ShopType shopType;
    [SerializeField][Header("XXXXX，XXX，XXX")] BaseChargeInfoType baseChargeInfoType;
    [SerializeField][Header("教程类型，0旧的，1新的")] TeachType teachType;
    [SerializeField][Header("羁绊模式，XXX，XXX")] FetterType fetterType;
    [SerializeField][Header("神灵模式，XXX，XXX")] GodType godType;
    [SerializeField][Header("人物升星模式，15个，16个")]PetPhaseType petPhaseType;
    [SerializeField][Header("XXXXX，XXX，XXX")] EquipPetOpenType equippetOpenType;
    [SerializeField][Header("坐骑购买模式，0按条件，1买药额外给物品")] RideBuyType rideBuyType;
    [SerializeField][Header("运营活动界面，0旧界面，1新界面")] ActivityYYType activityYYType;
    [SerializeField][Header("获取途径，0搜索数据，1+0和物品指向地点")] QuickGetVersion quickGetVersion;
    [SerializeField][Header("怪物图鉴属性加成，0主角和英雄，1主角英雄全部")] MonsterPropertyType monsterPropertyType;
    [SerializeField][Header("活动副本开启条件，0随便进，1按时间段")] CopyActivityOpenType copyActivityTimeType;
    [SerializeField][Header("装备能否吃装备，0可以，1不可以")] EquipStrengthenType equipStrengthenType;
    [SerializeField][Header("是否开启GM商店，0可以，1不可以")] ShopGMOpenType shopGmOpenType;
    [SerializeField][Header("限制英雄抽卡次数，0不限制，1Base_vip限制")] CardHeroLimitNumType cardHeroLimitNumType;
    /// <summary>
    /// The only mirrored switch without a Header label, so it shows under the previous field's
    /// heading in the inspector.
    /// </summary>
    [SerializeField] CardMonsterOpenType cardMonsterOpenType;
    [SerializeField][Header("限时召唤是否开启开服天数判断")] CardBtnLimitType cardBtnLimitType;
    [SerializeField][Header("宝石合成功能是否开启,0开启，1屏蔽")] StoneOpenType stoneOpenType;
    [SerializeField][Header("战斗波数提示")] VersionEnum.FightWaveTip fightWaveTip;
    [SerializeField][Header("熔炉版本old初版，new繁体新版")] ForgeType forgeType;
    [SerializeField][Header("新手动画前播视频多好，none无ko韩国漫画")] TeachMovieType teachMovieType;
    [SerializeField][Header("0配置一个月的，1配置一年的")] SignDayType signDayType;
    [SerializeField][Header("0有次数就可以买，1冲钱才能买")] PlanShopType planShopType;
    [SerializeField][Header("0有钻石就能买，1冲钱才能买")] PlanTreasureType planTreasureType;
    [SerializeField][Header("none无，DoulbeSpar首充每个单位双倍，显示提示")] FirstChargeSparType firstChargeSparType;
    [SerializeField][Header("")] MonitoAwardType monitoAwardType;
    [SerializeField][Header("buy跳转购买，tip只显示提示")] GodTipType godTipType;
    [SerializeField][Header("None打开界面请求一次，1每次打开界面请求")] CallForNewDataType callForNewDataType;
    [SerializeField][Header("On显示选关上的活动副本，Off不显示")] MapActivityOpenType mapActivityOpenType;
    [SerializeField][Header("On显示封面版本信息，Off不显示")] CoverRightVisibleType coverRightVisibleType;
    [SerializeField][Header("On显示进度条，Off不显示")] LoadType loadType;

    /// <summary>
    /// Stays null until some instance's Awake runs. If more than one instance wakes, the last one
    /// to wake is what Instance returns.
    /// </summary>
    private static VersionInit _instance = null;
    public static VersionInit Instance { get => _instance; }

    /// <summary>
    /// Sets the static instance first, so code reached from ServerConfig.InitData at the end can
    /// already use Instance.
    /// </summary>
    void Awake()
    {
        _instance = this;
        // Looks up the saved language under productName plus "LanguageKey", falling back to the
        // current value. Saved text uses hyphens, while enum member names use underscores, so the
        // fallback turns '_' into '-' and the result is turned back before parsing. For example, a
        // member written A_B is looked up with default "A-B", and either that default or a stored
        // "A-B" parses back to A_B. If parsing fails, Enum.TryParse writes default(LanguageType)
        // into the field, so a bad stored string replaces the configured language.
        Enum.TryParse(PlayerPrefs.GetString(Application.productName + "LanguageKey", versionVo.languageType.ToString().Replace('_', '-')).Replace('-', '_'), out versionVo.languageType);
        // Keeps this GameObject when scenes change, so the values in versionVo and the static
        // Instance outlive the first scene.
        DontDestroyOnLoad(gameObject);
        // Runs only after the language has been resolved from PlayerPrefs.
        ServerConfig.InitData();
    }

    /// <summary>
    /// Despite its name, this reads from versionVo and writes into the inspector fields, so the
    /// inspector shows the object's current values. It changes nothing in versionVo.
    /// </summary>
    public void Serialize()
    {
        filename = versionVo.filename;
        serverType = versionVo.serverType;
        formationNum = versionVo.formationNum;
        // Copies the language as it is in versionVo at call time, including any value Awake loaded
        // from PlayerPrefs.
        languageType = versionVo.languageType;
        numType = versionVo.numType;
        cardType = versionVo.cardType;
        skillType = versionVo.skillType;
        superEquipType = versionVo.superEquipType;
        heroSkillType = versionVo.heroSkillType;
        maidOpenType = versionVo.maidOpenType;
        rideType = versionVo.rideType;
        equipType = versionVo.equipType;
        digType = versionVo.digType;
        sciencePersonType = versionVo.sciencePersonType;
        pointShopOpenType = versionVo.pointShopOpenType;
        flowerType = versionVo.flowerType;
        monsterCardType = versionVo.monsterCardType;
        heroAddExpType = versionVo.heroAddExpType;
        boarSweepType = versionVo.boarSweepType;
        ladderType = versionVo.ladderType;
        bagSortType = versionVo.bagSortType;
        gulfType = versionVo.gulfType;
        towerType = versionVo.towerType;
        roleFormulaType = versionVo.roleFormulaType;
        vipBuyCountType = versionVo.vipBuyCountType;
        // runeType and normalSweepType are copied in the reverse order to Deserialize. Each is a
        // plain independent assignment, so the order has no effect.
        runeType = versionVo.runeType;
        normalSweepType = versionVo.normalSweepType;
        shopType = versionVo.shopType;
        baseChargeInfoType = versionVo.baseChargeInfoType;
        teachType = versionVo.teachType;
        fetterType = versionVo.fetterType;
        godType = versionVo.godType;
        petPhaseType = versionVo.petPhaseType;
        equippetOpenType = versionVo.equippetOpenType;
        rideBuyType = versionVo.rideBuyType;
        activityYYType = versionVo.activityYYType;
        quickGetVersion = versionVo.quickGetVersion;
        monsterPropertyType = versionVo.monsterPropertyType;
        copyActivityTimeType = versionVo.copyActivityTimeType;
        equipStrengthenType = versionVo.equipStrengthenType;
        shopGmOpenType = versionVo.shopGmOpenType;
        cardHeroLimitNumType = versionVo.cardHeroLimitNumType;
        cardMonsterOpenType = versionVo.cardMonsterOpenType;
        cardBtnLimitType = versionVo.cardBtnLimitType;
        stoneOpenType = versionVo.stoneOpenType;
        fightWaveTip = versionVo.fightWaveTip;
        forgeType = versionVo.forgeType;
        teachMovieType = versionVo.teachMovieType;
        signDayType = versionVo.signDayType;
        planShopType = versionVo.planShopType;
        planTreasureType = versionVo.planTreasureType;
        firstChargeSparType = versionVo.firstChargeSparType;
        monitoAwardType = versionVo.monitoAwardType;
        godTipType = versionVo.godTipType;
        callForNewDataType = versionVo.callForNewDataType;
        mapActivityOpenType = versionVo.mapActivityOpenType;
        coverRightVisibleType = versionVo.coverRightVisibleType;
        loadType = versionVo.loadType;
    }

    /// <summary>
    /// The inverse of Serialize: writes the inspector field values back into versionVo. Calling
    /// Serialize and then Deserialize leaves versionVo unchanged, while calling only Deserialize
    /// overwrites whatever versionVo held.
    /// </summary>
    public void Deserialize()
    {
        versionVo.filename = filename;
        versionVo.serverType = serverType;
        versionVo.formationNum = formationNum;
        // If this runs after Awake, it replaces the language restored from PlayerPrefs with the
        // inspector value.
        versionVo.languageType = languageType;
        versionVo.numType = numType;
        versionVo.cardType = cardType;
        versionVo.skillType = skillType;
        versionVo.superEquipType = superEquipType;
        versionVo.heroSkillType = heroSkillType;
        versionVo.maidOpenType = maidOpenType;
        versionVo.rideType = rideType;
        versionVo.equipType = equipType;
        versionVo.digType = digType;
        versionVo.sciencePersonType = sciencePersonType;
        versionVo.pointShopOpenType = pointShopOpenType;
        versionVo.flowerType = flowerType;
        versionVo.monsterCardType = monsterCardType;
        versionVo.heroAddExpType = heroAddExpType;
        versionVo.boarSweepType = boarSweepType;
        versionVo.ladderType = ladderType;
        versionVo.bagSortType = bagSortType;
        versionVo.gulfType = gulfType;
        versionVo.towerType = towerType;
        versionVo.roleFormulaType = roleFormulaType;
        versionVo.vipBuyCountType = vipBuyCountType;
        versionVo.normalSweepType = normalSweepType;
        versionVo.runeType = runeType;
        versionVo.shopType = shopType;
        versionVo.baseChargeInfoType = baseChargeInfoType;
        versionVo.teachType = teachType;
        versionVo.fetterType = fetterType;
        versionVo.godType = godType;
        versionVo.petPhaseType = petPhaseType;
        versionVo.equippetOpenType = equippetOpenType;
        versionVo.rideBuyType = rideBuyType;
        versionVo.activityYYType = activityYYType;
        versionVo.quickGetVersion = quickGetVersion;
        versionVo.monsterPropertyType = monsterPropertyType;
        versionVo.copyActivityTimeType = copyActivityTimeType;
        versionVo.equipStrengthenType = equipStrengthenType;
        versionVo.shopGmOpenType = shopGmOpenType;
        versionVo.cardHeroLimitNumType = cardHeroLimitNumType;
        versionVo.cardMonsterOpenType = cardMonsterOpenType;
        versionVo.cardBtnLimitType = cardBtnLimitType;
        versionVo.stoneOpenType = stoneOpenType;
        versionVo.fightWaveTip = fightWaveTip;
        versionVo.forgeType = forgeType;
        versionVo.teachMovieType = teachMovieType;
        versionVo.signDayType = signDayType;
        versionVo.planShopType = planShopType;
        versionVo.planTreasureType = planTreasureType;
        versionVo.firstChargeSparType = firstChargeSparType;
        versionVo.monitoAwardType = monitoAwardType;
        versionVo.godTipType = godTipType;
        versionVo.callForNewDataType = callForNewDataType;
        versionVo.mapActivityOpenType = mapActivityOpenType;
        versionVo.coverRightVisibleType = coverRightVisibleType;
        versionVo.loadType = loadType;
        // Only filename, formationNum and languageType are logged. The other copied switches
        // produce no log output.
        Debug.Log("versionVo.filename:" + versionVo.filename);
        Debug.Log("versionVo.formationNum:" + versionVo.formationNum);
        Debug.Log("versionVo.languageType:" + versionVo.languageType);
    }
}
