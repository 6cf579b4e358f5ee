/*
 * Central table of string identifiers for UI views, plus their bundle directories and the loader
 * name. Almost every member is a const string, so its value is compiled into each place that uses
 * it. Changing a value needs those users rebuilt, while renaming a constant leaves the value the
 * same. Only the string value reaches the consuming code, and several values differ from their
 * constant names. The casing of each value is part of the string, including the few lowercase
 * ones.
 */
using UnityEngine;

public class UIViewName
{
    public const string BUNDLE_DIR = "town/ui";//ui 打成bundle资源指定目录
    /// <summary>
    /// Unlike the town paths, this ends in a slash. If the paths are joined by plain concatenation,
    /// this one needs no separator while the others do.
    /// </summary>
    public const string BUNDLE_BG_DIR = "bg/";//ui 打成bundle资源指定目录
    public const string BUNDLE_SCENE_DIR = "town/scene";//ui 场景打成bundle资源指定目录
    /// <summary>
    /// Shares the town/ prefix with the two entries above but has no trailing slash and no own
    /// comment; it is a separate path from BUNDLE_SCENE_DIR.
    /// </summary>
    public const string BUNDLE_SCENE_REF = "town/sceneref";

    /// <summary>
    /// This is the only member that is static rather than const. It can be reassigned at run time,
    /// every reader sees the current value, and it cannot appear in a switch case label or
    /// attribute argument.
    /// </summary>
    public static string LOADER = "loader";

    public const string MAIN = "Main";
    public const string ICON = "Icon";

    public const string FIGHT = "Fight";
    public const string BAG = "Bag";
    public const string FURNACE = "Furnace";
    public const string MAIL = "Mail";
    /// <summary>
    /// The value is Options, not a form of the constant's name.
    /// </summary>
    public const string SETTING = "Options";
    public const string NOTE = "Note";

    /// <summary>
    /// The tip views below mostly follow a Tip plus PascalCase pattern. Each value is distinct, so
    /// one cannot stand in for another.
    /// </summary>
    public const string TIP_BUY = "TipBuy";
    public const string TIP_DIALOG = "TipDialog";
    public const string TIP_ITEM_USE = "TipItemUse";
    public const string TIP_GOTO = "TipGoto";
    public const string TIP_MENU = "TipMenu";
    public const string TIP_DIALOGTOP = "TipDialogTop";
    public const string TIP_SYS = "TipSys";
    public const string TIP_EQUIP = "TipEquip";
    public const string TIP_ITEM = "TipItem";
    public const string TIP_PET = "TipPet";
    public const string TIP_DRESS = "TipDress";
    public const string TIP_RIDE = "TipRide";
    public const string TIP_AWARDS_DROP = "TipAwardsDrop";
    public const string TIP_USEGET = "TipUseGet";
    public const string TIP_USERINFO = "TipUserInfo";
    public const string TIP_USERINFOCITY = "TipUserInfoCity";
    public const string TIP_INBAG = "TipInBag";
    /// <summary>
    /// GETWAYTO is GetWayTo while GETWAYS further down is Getways. The two strings differ in more
    /// than casing and are not interchangeable.
    /// </summary>
    public const string GETWAYTO = "GetWayTo";
    public const string TIP_BRIEF = "TipBrief";
    public const string TIP_FUNC_TRAILER = "TipFuncTrailer";

    public const string TIP_EQUIP_STONE_CONFIRM = "TipEquipStoneConfirm";

    public const string RESET_NAME = "ResetName";

    #region 聊天
    //聊天
    public const string CHAT = "Chat";
    //全服滚动
    public const string CHATWORLDSCROLL = "ChatworldScroll";
    #endregion
    public const string SOCIAL = "Social";

    public const string SOCIALSENDFLOWER = "SocialSendFlower";
    public const string SOCIALFLOWERRECORD = "SocialFlowerRecord";

    //------------天梯--------------
    public const string LADDER = "Ladder";
    public const string LADDER_MONTH = "LadderMonth";
    public const string LADDER_FIGHT_RECORD = "LadderFightRecord";
    public const string LADDER_INSTRUCTION = "LadderInstruction";
    /// <summary>
    /// The value starts with a lowercase letter, unlike the other ladder entries. Any exact string
    /// match must use that casing.
    /// </summary>
    public const string LADDER_PLAYER_INFO = "ladderPlayerInfo";

    public const string EXCHANGE = "Exchange";
    public const string GETWAYS = "Getways";
    public const string SELECTMAP = "SelectMap";

    public const string MISSION = "Mission";
    public const string TEAM = "Team";
    /// <summary>
    /// The constant is CARD, but the value carries a ChouCardV2 suffix form. CARD_DRAW further down
    /// is a separate value.
    /// </summary>
    public const string CARD = "ChouCardV2";
    public const string FORGE = "Forge";
    /// <summary>
    /// FORGE and FORGENEW are two distinct values, so both can coexist.
    /// </summary>
    public const string FORGENEW = "ForgeNew";
    public const string FORGEMATERIAL = "ForgeMaterial";

    //------------副本--------------
    public const string SELECTCOPY = "CopySelect";
    public const string COPYFRIEND_LIST = "CopyFriendList";
    /// <summary>
    /// The constant name has a doubled T, but the value does not. Use the constant as named.
    /// </summary>
    public const string READY_FIGHTT = "ReadyFight";

    public const string READY_FIGHTTACTIV = "ReadyFightActiv";
    public const string READY_FIGHTTACTIV_BOAR = "ReadyFightActivBoar";
    #region 签到
    //签到
    public const string SIGN = "Sign";
    #endregion

    #region 英雄
    public const string CHANGEEQUIP = "ChangeEquip";

    //------------专用界面--------------
    public const string COMMON_CELL = "CommonCell";
    public const string HERO = "Hero";
    public const string HERO_UPGRADE = "HeroUpgrade";
    public const string HERO_UPGRADE_MAIN_ROLE = "HeroUpgradeMainRole";
    public const string HERO_UPGRADE_FOSTER = "HeroUpgradeFoster";
    public const string HERO_INFO = "HeroInfo";

    public const string FARM = "Farm";

    //------------通用界面--------------

    public const string HERO_UP_EXP = "HeroUpExp";
    public const string HERO_UP_PROPDETAIL = "HeroUpPropDetail";
    public const string HERO_UP_FOSTER_SUCCEED = "HeroUpFosterSucceed";

    //-------------装备界面-------------

    public const string EQUIP_LIST = "EquipList";
    public const string EQUIP_UPGRADE = "EquipUpgrade";
    public const string EQUIP_UPGRADE_LV_SUCCEED = "EquipUpLvSucceed";
    public const string EQUIP_UPGRADE_LV_ONEKEY_SUCCEED = "EquipUpLvOneKeySucceed";
    public const string EQUIP_UPGRADE_REFINE_SUCCEED = "EquipUpRefineSucceed";

    public const string EQUIP_UPGRADE_REFINE_FAILED = "EquipUpRefineFailed";
    #endregion

    public const string BOUND_MOBILE = "BoundMobile";
    public const string ACTIV_DISC = "ActivTurnDisc";
    public const string ACTIV_DISC_NEW = "ActivTurnDiscNew";
    public const string SIGN_MTH_PANEL = "SignMthPanel";
    /// <summary>
    /// The value MaidLive2D differs from the short constant name.
    /// </summary>
    public const string MAID = "MaidLive2D";
    public const string CHARGE = "Charge";
    public const string VIP = "VIP";
    public const string RANKING = "Ranking";
    public const string GOLD_POINTING = "GoldPointing";

    #region 公会
    public const string GUILD_MAIN = "GuildMain";
    public const string GUILD_LIST = "GuildList";
    public const string GUILD_PLAYLIST = "GuildPlay";
    public const string GUILD_CHANGE_ICON = "GuildChangeIcon";
    public const string GUILD_APPLY_INFO = "GuildApplyInfo";
    public const string GUILD_MEMBER = "GuildMember";
    public const string GUILD_INFORMATION = "GuildInformation";
    public const string GUILD_LOG = "GuildLog";

    //联盟远征
    public const string GUILD_FIGHTLIST = "GuildFightList";
    /// <summary>
    /// The value adds My to the name: GuildFightMyTeam.
    /// </summary>
    public const string GUILD_FIGHT_TEAM = "GuildFightMyTeam";
    public const string GUILD_FIGHT_TOFIGHT = "GuildFightToFight";
    public const string GUILD_FIGHT_GOOD = "GuildFightGood";
    public const string GUILD_FIGHT_RANK = "GuildFightRank";

    //科技研究
    public const string GUILD_SCIENCE_LIST = "GuildScienceList";
    public const string GUILD_SCIENCE_LOG_LIST = "GuildScienceLogList";

    //公会BOSS战
    public const string GUILD_BOSS = "GuildBoss";
    public const string GUILD_BOSS_PRIZE_RANK = "GuildBossPrizeRank";
    public const string GUILD_BOSS_READY_FIGHT = "GuildBossReadyFight";
    #endregion
    /// <summary>
    /// The three guess entries sit under the GUILD_ prefix, but their values start with GameGuess
    /// and have no Guild part.
    /// </summary>
    public const string GUILD_GAME_GUESS = "GameGuess";
    public const string GUILD_GAME_GUESS_SUCCEED = "GameGuessSucceed";
    public const string GUILD_GAME_GUESS_LOSE = "GameGuessLose";

    public const string TIP_AWARDLIST = "TipAwardList";
    public const string TIP_TEAMLVUP = "TipTeamLvUp";
    public const string TIP_MATERIAL = "TipMaterial";
    public const string TIP_BLOCK = "TipBlock";
    public const string TIP_EXPLAIN = "TipExplain";
    public const string TIP_DO = "TipDo";
    public const string TIP_GET_RIDE = "TipGetRide";

    public const string DRESS_UP = "DressUp";
    public const string DRESS_UP_SAVE = "DressUpSave";
    public const string RIDE_DRESS_UP = "RideDressUp";
    public const string VIP_LV_UP_SUCCEED = "VIPLvUpSucceed";

    public const string CHOOSE_ROLE = "ChooseRole";

    public const string FIRST_RECHARGE = "FirstRecharge";
    //--------称号---------
    public const string TITLE = "title";
    public const string TIP_TITLE = "TipTitle";
    public const string TIP_OPEN_FUNC = "TipOpenFunc";
    public const string TIP_UP = "TipUp";

    //------------扫荡--------------
    public const string RAIDS = "Raids";
    public const string RAIDS_ITEM = "RaidsItem";
    /// <summary>
    /// The value ends in V2, which the constant name leaves out.
    /// </summary>
    public const string TIP_POWER_UP = "TipPowerUpV2";

    /// <summary>
    /// This value also carries a V2 suffix absent from the constant name.
    /// </summary>
    public const string NPCTALK = "NpcTalkV2";

    public const string TEACH = "Teach";

    //------------弱引导--------------
    public const string WEAKTIP = "WeakTip";

    //------------活动副本--------------
    public const string COPYACTIV = "CopyActivPanel";
    public const string COPYACTIV_LIST = "CopyActivList";
    /// <summary>
    /// The value joins its suffix with an underscore in lowercase, the same way the two dig entries
    /// below do.
    /// </summary>
    public const string COPYACTIV_LIST_BOAR = "CopyActivList_boar";

    public const string COPYACTIV_DIG = "CopyActiv_dig";
    public const string COPYACTIV_LIST_DIG = "CopyActivList_dig";

    public const string RAIDSTIP = "RaidsTip";

    public const string TOWER_DESPAIR = "TowerDespair";
    public const string KING = "King";
    public const string KING_PVP = "King_pvp";
    public const string TOWER_DESPAIR_FORMAT = "TowerDespairFormat";

    /// <summary>
    /// The tower entries are named COPYACTIV_ but their values are TowerPanel and TowerFormation,
    /// with no CopyActiv prefix.
    /// </summary>
    public const string COPYACTIV_TOWER = "TowerPanel";
    public const string COPYACTIV_TOWERFORMAT = "TowerFormation";

    public const string ACTIVITY = "Activity";
    public const string ACTIVITYYY = "ActivityYY";
    public const string ACTIVITYCRAZY = "ActivityCrazy";
    public const string ACTIVITYCRAZYNEW = "ActivityCrazyNew";
    public const string ACTIVITYCRAZYNEWRANKPRIZE = "ActivityCrazyNewRankPrize";
    public const string TIP_FORGE_DECOMPOSE_CONFIRM = "TipForgeDecomposeConfirm";
    public const string TIP_STONE_CONFIRM = "TipStoneConfirm";

    public const string EQUIP_MASTER = "EquipMaster";
    public const string EQUIPS_STONE = "EquipsStone";
    public const string EQUIPS_REFINE = "EquipsRefine";
    public const string EQUIPS_STRENGTHEN = "EquipsStrengthen";
    public const string RESET_HERO = "ResetHero";

    //-------------选择英雄-------
    public const string TIPSELECTHERO = "TipSelectHero";

    #region 宠物，守护兽 HeroPet
    public const string HEROPET = "HeroPet";
    public const string HEROPETPROPERTY = "HeroPetProperty";
    public const string HEROPETFOSTER = "HeroPetFoster";
    public const string HEROPETRUNEUPSUCCEED = "HeroPetRuneUpSucceed";

    #endregion
    //-------------宸璇------
    public const string FORMATION = "Formation";

    //---------通天浪潮-------
    public const string GULFTREASURE = "GulfTreasure";
    public const string GULFTREASURERANK = "GulfTreasureRank";
    public const string GULFTREASUREBACK = "GulfTreasureBack";

    public const string SUPEREQUIP = "SuperEquip";

    public const string FLOWER_RANK = "TipFlowerRanking";

    public const string NOTICEACT = "NoticeAct";

    //世界BOSS
    public const string WORLDBOSS = "WorldBoss";
    public const string WORLDBOSSHELP = "WorldBossHelp";
    public const string WORLDBOSSREADYFIGHT = "WorldBossReadyFight";
    public const string WORLDBOSSPRIZE = "WorldBossPrize";
    //---------大乐透---------
    public const string MANITO = "Manito";
    public const string MANITOINS = "ManitoIns";
    public const string MANITOLUCKY = "ManitoLucky";

    //---------英豪招募
    public const string CARD_DRAW = "CardDraw";

    #region 卡包
    //卡包
    public const string TIP_DRAW_INFO = "TipDrawInfo";

    public const string MONSTER_CARD = "MonsterCard";
    public const string MONSTER_CARD_LIST = "MonsterCardList";
    public const string MONSTER_INFO = "MonsterInfo";
    public const string MONSTER_DISASSEMBLY = "MonsterDisassembly";
    public const string MONSTER_CHANGE = "MonsterChange";
    public const string MONSTER_GROUPPRO = "MonsterGroupPro";
    #endregion

    #region 转盘
    public const string TURNDISC_LIST = "TurnDiscList";
    #endregion

    #region GM功能
    /// <summary>
    /// Both GM values contain an underscore, unlike most values here.
    /// </summary>
    public const string GM_MANAGE = "GM_Manage";
    public const string GM_PARAMS = "GM_Params";
    #endregion


    #region Tip领取坐骑成功提示
    //Tip领取坐骑成功提示
    public const string TIP_RIDE_HATCH_COMPLETE = "TipRideHatchComplete";
    #endregion

    //引导强化
    public const string GUIDE_STRENGTHEN = "GuideStrengthen";

    //购买体力Dialog
    public const string TIP_BUY_ACTION = "TipBuyAction";

    //购买技能点Dialog
    public const string TIP_BUY_SKILL_DIALOG = "TipBuySkillDialog";

    #region 幸运转盘界面
    //幸运转盘界面
    public const string TIP_LUCKY_GAME_AWARDS = "TipLuckyGameAwards";
    //幸运转盘说明界面
    public const string TIP_LUCK_GAME_EXPLAIN = "TipLuckyGameExplain";
    #endregion

    //购买坐骑界面
    public const string TIP_RIDE_BUY = "TipRideBuy";

    #region 商店
    //积分商店
    public const string POINT_SHOP = "PointShop";
    //卡包商店界面
    public const string CARD_SHOP = "CardShop";
    //封神商店
    public const string SHOP_FIGHTER = "ShopFighter";
    //砺练商店
    public const string SHOP_CHALLENGER = "ShopChallenger";
    //探险商店
    public const string SHOP_EXPLORER = "ShopExplorer";
    //GM商店
    public const string SHOP_GM = "ShopGM";
    /// <summary>
    /// Sits inside the shop region, but its value has no Shop part.
    /// </summary>
    public const string ACTIVITY_SINGLE_SNATCH = "ActivitySingleSnatch";

    #endregion

    //排行界面
    public const string RANKLIST_AWARD_INFO = "RankListAwardInfo";
    //小游戏奖励概览
    public const string TIP_EGG_AWARDS = "TipEggAwards";
    //精灵游戏
    public const string ACTIVITYYY_EGG_GAME = "ActivityYYEggGame";
    //超凡武神升阶成功样式界面
    public const string SUPER_EQUIP_UPGRADE_SUCCEED = "SuperEquipUpgradeSucceed";

    public const string SUPER_EQUIP_DISK_UPGRADE_FAILED = "SuperEquipDiskUpgradeFailed";
    /// <summary>
    /// 超凡武神升职界面
    /// </summary>
    public const string SUPER_EQUIP_UPGRADE_SUCCEED_CAREER = "SuperEquipUpgradeSucceedCareer";

    //英雄商店礼包界面
    public const string LIMIT_GIFT = "LimitGift";

    #region 宠物装备
    //宠物装备强化界面
    public const string EQUIPPET_STRENGTHEN = "EquipPetStrengthen";
    //宠物装备分解界面
    public const string EQUIPPET_DECOMPOSE = "EquipPetDecompose";
    //宠物装备打造界面
    public const string EQUIPPET_CHECK = "EquipPetCheck";
    //宠物装备洗练界面
    public const string EQUIPPET_WASH = "EquipPetWash";
    //宠物装备打造界面
    public const string EQUIPPET_WEAPON = "EquipPetWeapon";
    //宠物装备打造界面
    public const string TIP_EQUIPPET = "TipEquipPet";
    public const string CARD_EQUIP_PET = "CardEquipPet";

    #endregion

    //超级突破对话界面
    public const string TIP_SUPER_EQUIP_EVO = "TipSuperEquipEvo";

    public const string TIP_SUPER_EQUIP_EVO_FAIL = "TipSuperEquipEvoFail";

    //大乱斗
    public const string KING_OF_BATTLE = "KingOfBattle";
    /// <summary>
    /// The battle entries below use the shortened KOB prefix in both names and values, while
    /// KING_OF_BATTLE spells the name out in full.
    /// </summary>
    public const string KOB_TIP_USERINFO = "KOBTipUserInfo";
    public const string KOB_FORMATION_INFO = "KOBFormationInfo";
    public const string KOB_GUESS_RANK = "KOBGuessRank";
    public const string KOB_BATTLE_RESULT = "KOBBattleResult";
    public const string KOB_MY_BATTLE = "KOBMyBattle";
    public const string KOB_MY_BATTLE_ATTACK = "KOBMyBattleAttack";
    public const string KOB_TIP_GUESS_RESULT = "KOBTipGuessResult";

    public const string TIP_RIDE_UNLOCK = "TipRideUnlock";

    /// <summary>
    /// The constant ends in K, but the value is plain TipModule.
    /// </summary>
    public const string TIP_MODULEK = "TipModule";
}
