/// <summary>
/// Holds slash-separated path constants in which a parent path is a prefix of its children; for
/// example, "copyAct/tower/getWeek/awards" sits three levels under "copyAct". This shape suits
/// ReadMessageNode.AddNode and FindNode, which split on '/' and walk one segment per level. Some
/// paths have no constant for their parent, such as "ladder/record". The names do not always follow
/// the path: ROLE_ONE_EQUIP_STRENGTHEN is "role/oneStrengthen", a sibling of "role/oneEquip" and
/// not a child of it. Values are plain strings, so keys must match exactly, including case.
/// </summary>
public class RedMessageEvent
{
	public const string MENU_MAIL = "menu/mail";

	public const string VIP = "vip";

	public const string MENU_FARM = "farm";

	public const string MENU = "menu";

	public const string MISSION = "mission";

	public const string MISSION_NORMAL = "mission/normal";

	public const string MISSION_TODAY = "mission/today";

	public const string MENU_SOCIAL = "menu/social";

	public const string MENU_SOCIAL_NOTICE = "menu/social/notice";

	public const string MENU_SOCIAL_MAKE_FRIEND = "menu/social/makeFriend";

	public const string MENU_SOCIAL_REQUEST = "menu/social/request";

	public const string MENU_SOCIAL_ONEKEY_SEND = "menu/social/oneKeySend";

	public const string MENU_TITLE_FLOWER = "menu/title/flower";

	public const string MENU_MONSTER = "menu/monster";

	public const string SHOP = "shop";

	public const string SHOP_SILVER = "shop/silver";

	public const string SHOP_LADDER = "shop/ladder";

	public const string CARD = "card";

	public const string CARD_HERO = "card/hero";

	public const string CARD_EQUIP = "card/equip";

	public const string CARD_EQUIPPET = "card/equippet";

	public const string CARD_TIME = "card/time";

	public const string CARD_DRAW = "card/draw";

	public const string LADDER_RECORD = "ladder/record";

	public const string ROLE = "role";

	public const string ROLE_ONE_EQUIP = "role/oneEquip";

	public const string ROLE_ONE_EQUIP_STRENGTHEN = "role/oneStrengthen";

	public const string ROLE_PROPERTY = "role/property";

	public const string ROLE_PROPERTY_TITLE = "role/property/title";

	public const string ROLE_PROPERTY_GROW = "role/property/grow";

	public const string MENU_TITLE = "menu/title";

	public const string ROLE_EQUIP = "role/equip";

	public const string ROLE_EQUIP_STRENGTHEN = "role/equip/strengthen";

	public const string ROLE_EQUIP_REFINE = "role/equip/refine";

	public const string ROLE_EQUIP_STONE = "role/equip/stone";

	public const string ROLE_UPGRADE_SKILL = "role/upgradeSkill";

	public const string ROLE_UPGRADE_SKILL_STUDY = "role/upgradeSkill/study";

	public const string ROLE_UPGRADE_SKILL_TIME = "role/upgradeSkill/time";

	public const string ROLE_RECOMMON_EQUIP = "role/recommonEquip";

	public const string HERO = "hero";

	public const string HERO_ADD_FIGHT_POWER = "hero/addFightPower";

	public const string HERO_CALL = "hero/call";

	public const string HERO_RUNE = "hero/rune";

	public const string HERO_SKILL = "hero/skill";

	public const string HERO_GOD = "hero/god";

	public const string ROLE_BAG = "role/bag";

	public const string ROLE_BAG_CARD = "role/bag/card";

	public const string ROLE_BAG_MATERIAL = "role/bag/material";

	public const string ROLE_BAG_CARD_CALL = "role/bag/card/call";

	public const string COPY_ACT = "copyAct";

	public const string COPY_ACT_LADDER = "copyAct/ladder";

	public const string COPY_ACT_GOBLIN = "copyAct/goblin";

	public const string COPY_ACT_MAGIC = "copyAct/magic";

	public const string COPY_ACT_THEREST = "copyAct/therest";

	public const string COPY_ACT_BOAR = "copyAct/boar";

	public const string COPY_ACT_TOWER = "copyAct/tower";

	public const string COPY_ACT_CHEST = "copyAct/chest";

	public const string COPY_ACT_TOWER_SWEEP = "copyAct/tower/sweep";

	public const string COPY_ACT_MOSTER = "copyAct/moster";

	public const string COPY_ACT_TOWER_GET_WEEK = "copyAct/tower/getWeek";

	public const string COPY_ACT_TOWER_GET_WEEK_AWARDS = "copyAct/tower/getWeek/awards";

	public const string COPY_ACT_WORLD_BOSS = "copyAct/worldBoss";

	public const string COPY_ACT_WORLD_BOSS_APPLY = "copyAct/worldBoss/apply";

	public const string COPY_ACT_WORLD_BOSS_APPLY_BATTLE = "copyAct/worldBoss/apply/battle";

	public const string COPY_ACT_WORLD_BOSS_APPLY_RECORD = "copyAct/worldBoss/apply/record";

	public const string COPY_ACT_WORLD_BOSS_TIMES = "copyAct/worldBoss/times";

	public const string ACTIVITY = "activity";

	public const string ACTIVITY_NEW = "activity/new";

	public const string ACTIVITY_NEW_LIMIT_TIME_ACTIVITY = "activity/new/limitTimeActivity";

	public const string ACTIVITY_NEW_SERVER_SIGN = "activity/new/serverSign";

	public const string ACTIVITY_PLAN_SIGN = "activity/plan/daySign";

	public const string ACTIVITY_PLAN_EGG = "activity/plan/egg";

	public const string ACTIVITY_NEW_ADD_CHARGE = "activity/new/addCharge";

	public const string ACTIVITY_NEW_ADD_COST = "activity/new/addCost";

	public const string ACTIVITY_NEW_LUCK_MONEY_BANK = "activity/new/luckMoney";

	public const string ACTIVITY_NEW_POWER_GIFT = "activity/new/powerGift";

	public const string ACTIVITY_NEW_LIMIT_BUY = "activity/new/limitBuy";

	public const string ACTIVITY_NEW_ONE_PIECE_BUY = "activity/new/onePieceBuy";

	public const string ACTIVITY_NEW_MONEY_BOWL = "activity/new/moneyBowl";

	public const string ACTIVITY_NEW_RANKLIST = "activity/new/rankList";

	public const string ACTIVITY_NEW_PUZZLE = "activity/new/puzzle";

	public const string FIRST_CHARGE = "firstCharge";

	public const string CHAT = "chat";

	public const string CHAT_NOTICE = "chat/notice";

	public const string CHAT_SYS = "chat/sys";

	public const string CHAT_PRIVATE = "chat/private";

	public const string CHAT_GUILD_BOSS = "chat/guildBoss";

	public const string MENU_MAID = "menu/maid";

	public const string ROLE_MAID = "role/maid";

	public const string MAID = "maid";

	public const string MAID_NEW = "maid/new";

	public const string MAID_FREE_SUPER_GIFT = "maid/freeSuperGift";

	public const string MAID_FREE_HIGH_GIFT = "maid/freeHighGift";

	public const string MAID_FREE_FOR_GIFT = "maid/forGift";

	public const string MAID_OUT = "maid/out";

	public const string MAID_OUT_ONEKEY = "maid/out/onekey";

	public const string MAID_OUT_RECORD = "maid/out/record";

	public const string MAID_OUT_GET_AWARD = "maid/out/getAward";

	public const string ALL = "all";

	public const string MENU_SOICAL_NUM = "menu/social/num";

	public const string MENU_SOCIAL_FLOWER_RECORD = "menu/social/flowerRecord";

	public const string MENU_SOCIAL_FLOWER_RECORD_PAGE_1 = "menu/social/flowerRecord/page1";

	public const string MENU_SOCIAL_FLOWER_RECORD_PAGE_99 = "menu/social/flowerRecord/page99";

	public const string MENU_SOCIAL_FLOWER_RECORD_WEEK_AWARD = "menu/social/flowerRecord/weekAward";

	public const string MENU_SOCIAL_FLOWER_RECORD_WEEK_AWARD_GET = "menu/social/flowerRecord/weekAward/get";

	public const string GUILD_GAME_BATTLE_EMPTY = "guild/game/battle/empty";

	public const string GUILD_GAME_BATTLE_BATING = "guild/game/battle/bating";

	public const string GUILD_GAME_BATTLE = "guild/game/battle";

	public const string GUILD_GAME_WORLD_BOSS = "guild/game/worldBoss";

	public const string GUILD_GAME_MANITO = "guild/game/mantio";

	public const string GUILD_SCIENCE = "guild/science";

	public const string GUILD_MEMBER = "guild/member";

	public const string GUILD_INFO = "guild/info";

	public const string GUILD_INFO_SIGN = "guild/info/sign";

	public const string GUILD_INFO_BOX = "guild/info/box";

	public const string GUILD_GAME_GUESS = "guild/game/guess";

	public const string GUILD_GAME = "guild/game";

	public const string GUILD = "guild";

	public const string GUILD_MEMBER_APPLY = "guild/member/apply";

	public const string GUILD_CHAT = "guild/chat";

	public const string GUILD_CHAT_GLINE = "guild/chat/gline";

	public const string CHAT_GUILD = "chat/guild";

	public const string ACTIVITY_PLAN = "activity/plan";

	public const string MENU_RIDE_HATCH = "menu/ride/hatch";

	public const string MENU_RIDE = "menu/ride";

	public const string ACTION_GET = "actionGet";

	public const string ARTIFACT = "artifact";

	public const string ARTIFACT_ACTIVE = "artifact/active";

	public const string ARTIFACT_INPUT = "artifact/input";

	public const string ARTIFACT_INPUT_MAX = "artifact/input/max";

	public const string ARTIFACT_INPUT_BUY = "artifact/input/buy";

	public const string ARTIFACT_UPGRADE = "artifact/upgrade";

	public const string ARTIFACT_WISH = "artifact/wish";

	public const string GUIDE_STRENGTHEN = "guideStrengthen";

	public const string ACT_SEVEN = "actSeven";

	public const string MISSION_BUYBACK = "mission/buyBack";

	public const string MENU_RIDE_RISE = "menu/ride/rise";

	public const string ROLE_RIDE = "role/ride";

	public const string LIMIT_GIFT = "limitGift";
}
