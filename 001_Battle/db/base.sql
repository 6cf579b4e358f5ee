-- Game data of the client: the SQLite database that DBManager.InitDB hands to SimpleSQL as the TextAsset "_db".
-- One table for each Base_* row class that the code queries through DBHandle (table = the name the caller
-- passes, or the lower-case class name for GetBaseData<T>), one column for each property of the row class, and the columns that the callers' where clauses name.
-- Only the rows that the start and the tests need are filled in.
CREATE TABLE "base_achieve" ("id" INTEGER PRIMARY KEY, "lv" INTEGER, "type" INTEGER, "name" TEXT, "prizes" TEXT, "goal" INTEGER, "url_pic" TEXT);
CREATE TABLE "base_activity" ("id" INTEGER PRIMARY KEY, "sort" INTEGER, "group" INTEGER, "name" TEXT, "entrance" TEXT, "time_show" TEXT, "time_s" TEXT, "time_e" TEXT, "time_close" TEXT, "is_activity_sum" TEXT, "sum_start" INTEGER, "openType" INTEGER, "days" INTEGER, "property" TEXT);
CREATE TABLE "base_activity_7th" ("id" INTEGER PRIMARY KEY, "aid" INTEGER, "name" TEXT, "day" INTEGER, "award" TEXT);
CREATE TABLE "base_activity_snatch" ("id" INTEGER PRIMARY KEY, "award" TEXT, "price" INTEGER, "max" INTEGER, "vip" INTEGER);
CREATE TABLE "base_activity_sum" ("id" INTEGER PRIMARY KEY, "aid" INTEGER, "sum" INTEGER, "awards" TEXT);
CREATE TABLE "base_activity_treasure" ("num" INTEGER PRIMARY KEY, "cost" INTEGER, "obtain" INTEGER);
CREATE TABLE "base_ai" ("id" INTEGER PRIMARY KEY, "key" TEXT, "content" TEXT);
CREATE TABLE "base_area_starbox" ("id" INTEGER PRIMARY KEY, "chapter" INTEGER, "copyType" INTEGER, "star" INTEGER, "prizes" TEXT);
CREATE TABLE "base_artifact" ("id" INTEGER PRIMARY KEY, "name" TEXT, "career" INTEGER, "spec" TEXT, "award" TEXT, "open" TEXT, "param" TEXT, "line" TEXT, "status" INTEGER, "content" TEXT, "info" TEXT);
CREATE TABLE "base_artifact_soul" ("id" INTEGER PRIMARY KEY, "aid" INTEGER, "lv" INTEGER, "soul" INTEGER, "property_role" TEXT, "property_pet" TEXT, "sp" REAL, "cost" INTEGER, "career" INTEGER, "property" TEXT);
CREATE TABLE "base_artifact_spec" ("id" INTEGER PRIMARY KEY, "type" INTEGER, "open" TEXT, "param" TEXT, "spec_role" TEXT, "spec_pet" TEXT, "tipType" INTEGER, "career" INTEGER, "property" TEXT);
CREATE TABLE "base_artifact_star_upgrade" ("id" INTEGER, "aid" INTEGER, "sort" INTEGER, "lv" INTEGER, "cost" TEXT, "property_role" TEXT, "property_hero" TEXT, "icon" INTEGER, "per" INTEGER, "luck" INTEGER, "career" INTEGER, "property" TEXT);
CREATE TABLE "base_artifact_upgrade" ("id" INTEGER, "aid" INTEGER, "lv" INTEGER, "rolelv" INTEGER, "icon" TEXT, "cost" TEXT, "property_role" TEXT, "property_hero" TEXT, "career" INTEGER, "property" TEXT, "rate_success" REAL, "cooldown" INTEGER, "payback" REAL);
CREATE TABLE "base_artifact_wish" ("id" INTEGER, "aid" INTEGER, "time" INTEGER, "mustOP" TEXT, "rateOP" TEXT, "cost" TEXT, "currency" TEXT, "open" INTEGER, "free" INTEGER, "sort" INTEGER, "exp" INTEGER, "type" INTEGER, "vip" INTEGER);
CREATE TABLE "base_artifact_wish_upgrade" ("lv" INTEGER, "time" INTEGER, "up" REAL, "exp" INTEGER);
CREATE TABLE "base_balance" ("id" INTEGER PRIMARY KEY, "key" TEXT, "T" TEXT);
CREATE TABLE "base_box_petequip" ("id" INTEGER, "award" TEXT, "type" INTEGER);
CREATE TABLE "base_box_score_shop" ("id" INTEGER, "name" TEXT, "award" TEXT, "quality" INTEGER, "info" TEXT);
CREATE TABLE "base_buyback" ("id" INTEGER PRIMARY KEY, "type" INTEGER, "content" TEXT, "award" TEXT, "cost" TEXT);
CREATE TABLE "base_cardshow" ("id" INTEGER PRIMARY KEY, "pid" INTEGER);
CREATE TABLE "base_chest" ("id" INTEGER PRIMARY KEY, "name" TEXT, "appear" INTEGER, "small" INTEGER, "middle" INTEGER, "monster" INTEGER, "integral" INTEGER, "saward" TEXT, "maward" TEXT, "monsterAward" TEXT, "fight" TEXT);
CREATE TABLE "base_composite" ("id" INTEGER PRIMARY KEY, "type" INTEGER, "need_q" INTEGER, "generate_q" TEXT, "need_gold" INTEGER, "need_item" TEXT, "materialNum" INTEGER, "rate" INTEGER, "randprize" TEXT);
CREATE TABLE "base_copy" ("id" INTEGER PRIMARY KEY, "name" TEXT, "chapterName" TEXT, "conditionInfo" TEXT, "type" INTEGER, "part" INTEGER, "pass" INTEGER, "nextPass" INTEGER, "isBoss" INTEGER, "cityID" INTEGER, "openLv" INTEGER, "fightAdvice" INTEGER, "fightID" INTEGER, "starMission" TEXT, "needAction" INTEGER, "expTeam" REAL, "expHero" REAL, "gold" REAL, "num" INTEGER, "awardShow" TEXT, "scene" TEXT, "info" TEXT, "raidscost" TEXT);
CREATE TABLE "base_copy_mission" ("id" INTEGER PRIMARY KEY, "info" TEXT);
CREATE TABLE "base_copyactivity" ("id" INTEGER PRIMARY KEY, "name" TEXT, "chapterName" TEXT, "conditionInfo" TEXT, "type" INTEGER, "part" INTEGER, "pass" INTEGER, "nextPass" INTEGER, "isBoss" INTEGER, "cityID" INTEGER, "openLv" INTEGER, "fightAdvice" INTEGER, "fightID" INTEGER, "starMission" TEXT, "needAction" INTEGER, "expTeam" REAL, "expHero" REAL, "gold" REAL, "num" INTEGER, "awardShow" TEXT, "scene" TEXT, "info" TEXT, "param" TEXT, "urlPic" TEXT);
CREATE TABLE "base_copyactivity_despair" ("id" INTEGER PRIMARY KEY, "name" TEXT, "part" INTEGER, "layer" INTEGER, "openLv" INTEGER, "fightAdvice" INTEGER, "fightID" INTEGER, "free" INTEGER, "cost" TEXT, "cost1" TEXT, "num" INTEGER, "first_award_show" TEXT, "awardShow" TEXT, "scene" TEXT, "info" TEXT, "limitFight" INTEGER, "blackFight" INTEGER);
CREATE TABLE "base_copyactivity_tower" ("id" INTEGER PRIMARY KEY, "name" TEXT, "part" INTEGER, "layer" INTEGER, "isBoss" INTEGER, "openLv" INTEGER, "fightAdvice" INTEGER, "fightID" INTEGER, "first_award" TEXT, "awardShow" TEXT, "sweep" TEXT, "halfway" TEXT, "settlement" TEXT, "intervalAward" TEXT, "openRide" TEXT, "scene" TEXT);
CREATE TABLE "base_copyactivitydig" ("id" INTEGER PRIMARY KEY, "name" TEXT, "conditionInfo" TEXT, "openLv" INTEGER, "fightAdvice" INTEGER, "fightID" INTEGER, "fightBossID" INTEGER, "needAction" INTEGER, "expTeam" REAL, "expHero" REAL, "gold" REAL, "awardShow" TEXT, "award" TEXT, "award_Boss" TEXT, "award_Gem" TEXT, "award_Box" TEXT, "scene" TEXT, "info" TEXT, "param" TEXT, "costDig" INTEGER, "costRefresh" INTEGER, "costChange" INTEGER);
CREATE TABLE "base_copyactnum" ("id" INTEGER PRIMARY KEY, "chapter" TEXT, "name" TEXT, "num" INTEGER);
CREATE TABLE "base_corner" ("id" INTEGER PRIMARY KEY, "name" TEXT, "prizes" TEXT, "ratio" TEXT, "max" INTEGER);
CREATE TABLE "base_cost_get" ("id" INTEGER PRIMARY KEY, "type" INTEGER, "num" INTEGER, "cost" INTEGER, "get" INTEGER);
CREATE TABLE "base_dress" ("id" INTEGER PRIMARY KEY, "suitId" INTEGER, "name" TEXT, "quality" INTEGER, "part" INTEGER, "career" INTEGER, "sex" INTEGER, "property" TEXT, "shopId" INTEGER, "achvId" INTEGER, "activityId" INTEGER, "info" TEXT, "urlPic" TEXT, "urlSwf" TEXT, "vip" INTEGER, "isOpen" INTEGER, "isPokedex" INTEGER, "isPlan" INTEGER, "propertyPlan" TEXT);
CREATE TABLE "base_dress_suit" ("id" INTEGER PRIMARY KEY, "name" TEXT, "career" TEXT, "upRate" REAL);
CREATE TABLE "base_embrave" ("id" INTEGER PRIMARY KEY, "buff" TEXT, "cost" INTEGER);
CREATE TABLE "base_enemy" ("id" INTEGER PRIMARY KEY, "name" TEXT, "carrer" INTEGER, "quality" INTEGER, "hp" REAL, "attack" REAL, "pDef" REAL, "mDef" REAL, "hpAdvanceRate" REAL, "attackAdvanceRate" REAL, "pDefAdvanceRate" REAL, "mDefAdvanceRate" REAL, "critRate" REAL, "hitRate" REAL, "missRate" REAL, "physical" REAL, "hitRecover" REAL, "hitRecoverT" REAL, "critDamageRate" REAL, "critReductionRate" REAL, "mov" REAL, "viewDis" REAL, "focusDis" REAL, "info" TEXT, "urlSwf" TEXT, "urlPic" TEXT, "status" INTEGER, "drawnRatio" INTEGER, "attacks" TEXT, "skill" TEXT);
CREATE TABLE "base_equip" ("id" INTEGER PRIMARY KEY, "name" TEXT, "quality" INTEGER, "strength" INTEGER, "career" INTEGER, "showType" TEXT, "type" INTEGER, "property" TEXT, "propertyUp" TEXT, "info" TEXT, "urlPic" TEXT, "isBox" INTEGER, "compose" TEXT, "grade" INTEGER, "exp" INTEGER);
CREATE TABLE "base_equip_exp" ("lv" INTEGER, "exp" INTEGER, "gold" INTEGER);
CREATE TABLE "base_equip_lv" ("id" INTEGER PRIMARY KEY, "quality" INTEGER, "coin" INTEGER, "stone" INTEGER, "coe" REAL, "levelDown" INTEGER, "levelMax" INTEGER, "slot" INTEGER);
CREATE TABLE "base_equip_master" ("id" INTEGER, "type" INTEGER, "career" INTEGER, "quality" INTEGER, "property" TEXT, "level" INTEGER, "minLevel" INTEGER, "maxLevel" INTEGER, "prevId" INTEGER);
CREATE TABLE "base_equip_refine" ("id" INTEGER PRIMARY KEY, "quality" INTEGER, "rank" INTEGER, "exp" INTEGER, "exp2" INTEGER, "coe" TEXT, "prob" REAL, "coin" INTEGER, "type" INTEGER, "property" TEXT);
CREATE TABLE "base_equip_rise" ("lv" INTEGER, "name" INTEGER, "quality" INTEGER, "strength" INTEGER, "max" INTEGER, "props" TEXT, "urlPic" TEXT, "gold" INTEGER, "roleLv" INTEGER);
CREATE TABLE "base_equippet" ("id" INTEGER PRIMARY KEY, "name" TEXT, "quality" INTEGER, "career" INTEGER, "gem_num" INTEGER, "petid" TEXT, "info" TEXT, "urlPic" TEXT, "isShow" INTEGER, "lvmax" INTEGER);
CREATE TABLE "base_equippet_hole" ("id" INTEGER, "name" TEXT, "shortName" TEXT, "gemtype" TEXT, "info" TEXT);
CREATE TABLE "base_equippet_refresh" ("property" TEXT, "min" TEXT, "max" TEXT, "rate" INTEGER);
CREATE TABLE "base_equippet_resolve" ("quality" INTEGER, "lv" INTEGER, "back" TEXT, "cost" TEXT);
CREATE TABLE "base_equippet_skill" ("id" INTEGER, "name" TEXT, "property" TEXT, "info" TEXT, "infoproperty" TEXT);
CREATE TABLE "base_equippet_upgrade" ("eid" INTEGER, "lv" INTEGER, "property" TEXT, "skill" TEXT, "epsid" TEXT, "repskill" TEXT, "cost" TEXT, "spoint" REAL);
CREATE TABLE "base_exp" ("id" INTEGER PRIMARY KEY, "lv" INTEGER, "exp" INTEGER, "exp2" INTEGER, "pexp" INTEGER, "pexp2" INTEGER, "fexp" INTEGER, "fexp2" INTEGER, "addAction" INTEGER, "reviveOp" TEXT, "cost" TEXT);
CREATE TABLE "base_explain" ("id" INTEGER, "zoneid" INTEGER, "eid" INTEGER, "name" TEXT, "content" TEXT);
CREATE TABLE "base_fetters" ("id" INTEGER PRIMARY KEY, "name" TEXT, "prop" TEXT, "prop_up" TEXT, "lvup" TEXT, "hero" TEXT);
CREATE TABLE "base_fetters_restraint" ("id" INTEGER PRIMARY KEY, "name" TEXT, "type" INTEGER, "type2" INTEGER, "prop" TEXT, "pid" TEXT, "info" TEXT);
CREATE TABLE "base_fight" ("id" INTEGER PRIMARY KEY, "data" TEXT);
CREATE TABLE "base_flower_ranking" ("id" INTEGER PRIMARY KEY, "min" INTEGER, "max" INTEGER, "award" TEXT);
CREATE TABLE "base_forgecompose_setting" ("id" INTEGER, "quality" INTEGER, "name" TEXT, "need" INTEGER, "cost" INTEGER);
CREATE TABLE "base_game_data" ("id" INTEGER, "name" TEXT, "keyValue" TEXT, "data" TEXT, "dataFormat" TEXT, "info" TEXT);
CREATE TABLE "base_gem" ("id" INTEGER, "name" TEXT, "quality" INTEGER, "property" TEXT, "type" INTEGER, "prevStoneID" INTEGER, "nextStoneID" INTEGER, "lv" INTEGER, "info" TEXT, "urlPic" TEXT);
CREATE TABLE "base_gmdata" ("id" INTEGER PRIMARY KEY, "content" TEXT, "type" INTEGER, "param" TEXT, "value" TEXT);
CREATE TABLE "base_god" ("id" INTEGER PRIMARY KEY, "name" TEXT, "gem" TEXT, "info" TEXT, "openNeed" TEXT);
CREATE TABLE "base_god_grade" ("lv" INTEGER PRIMARY KEY, "petLv" INTEGER, "isUpdate" INTEGER, "needGold" INTEGER, "upGradeItem" TEXT, "failedMinAdd" REAL, "failedMaxAdd" REAL, "successChance" REAL, "heartPro" TEXT, "bodyPro" TEXT, "spritePro" TEXT, "eyePro" TEXT, "reviveOp" TEXT);
CREATE TABLE "base_grow" ("id" INTEGER PRIMARY KEY, "grow" INTEGER, "star" INTEGER, "star_type" INTEGER, "phase" INTEGER, "lvLimit" INTEGER, "material" TEXT, "growUp" REAL, "phaseUp" REAL, "advanceRate" REAL);
CREATE TABLE "base_guide_grade" ("lv" INTEGER, "strengthen" INTEGER, "roleStarUpgrade" TEXT, "equipStrengthen" TEXT, "equipRefine" TEXT, "roleSkill" TEXT, "heroLevelUpgrade" TEXT, "heroRune" TEXT, "heroStarUpgrade" TEXT, "heroSkill" TEXT, "heroGod" TEXT, "roleGem" TEXT, "heroGem" TEXT, "ride" TEXT, "maid" TEXT);
CREATE TABLE "base_guild" ("lv" INTEGER PRIMARY KEY, "exp" INTEGER, "max" INTEGER, "elders" INTEGER, "open" INTEGER, "todayExp" INTEGER);
CREATE TABLE "base_guild_active" ("id" INTEGER PRIMARY KEY, "name" TEXT, "type" TEXT, "sort" INTEGER, "num" INTEGER);
CREATE TABLE "base_guild_craps" ("type" TEXT, "value" TEXT, "info" TEXT);
CREATE TABLE "base_guild_fight" ("id" INTEGER, "team" TEXT, "award1" TEXT, "award2" TEXT);
CREATE TABLE "base_guild_fight_award" ("minlv" INTEGER, "maxlv" INTEGER, "award" TEXT, "awardShow" TEXT);
CREATE TABLE "base_guild_icon" ("id" INTEGER PRIMARY KEY, "quality" INTEGER, "type" INTEGER, "lv" INTEGER, "info" TEXT, "urlPic" TEXT);
CREATE TABLE "base_guild_manito" ("type" TEXT PRIMARY KEY, "value" TEXT);
CREATE TABLE "base_guild_science" ("id" INTEGER, "name" TEXT, "type" TEXT, "info" TEXT, "nextInfo" TEXT, "urlPic" TEXT, "sort" INTEGER, "cost" TEXT, "exp" TEXT, "guildLv" TEXT, "count" TEXT, "quality" TEXT);
CREATE TABLE "base_guild_sign" ("lv" INTEGER PRIMARY KEY, "signAward" TEXT, "signNum" TEXT, "award" TEXT);
CREATE TABLE "base_item" ("id" INTEGER PRIMARY KEY, "career" INTEGER, "name" TEXT, "type" INTEGER, "quality" INTEGER, "property" TEXT, "maxInBag" INTEGER, "info" TEXT, "source" TEXT, "urlPic" TEXT, "reviveCost" REAL, "code" TEXT, "quick_get" TEXT);
CREATE TABLE "base_ladder_awards" ("limitUp" INTEGER PRIMARY KEY, "limitDown" INTEGER, "pk" TEXT, "count" TEXT, "day" TEXT);
CREATE TABLE "base_loadinfo" ("id" INTEGER PRIMARY KEY, "info" TEXT, "openLv" INTEGER);
CREATE TABLE "base_maid" ("id" INTEGER PRIMARY KEY, "name" TEXT, "preid" INTEGER, "nextid" INTEGER, "max" INTEGER, "openGift" INTEGER, "giftNum" INTEGER, "spar" INTEGER, "highSpar" INTEGER, "conSpar" INTEGER, "exp" INTEGER, "talk1" TEXT, "pic1" TEXT, "talk2" TEXT, "pic2" TEXT, "resName" TEXT);
CREATE TABLE "base_maid_exp" ("id" INTEGER PRIMARY KEY, "mid" INTEGER, "lv" INTEGER, "exp" INTEGER, "proRole" TEXT, "proPet" TEXT, "talentlv" INTEGER, "info" TEXT, "boxlv" INTEGER, "giftlv" INTEGER, "goldlv" INTEGER);
CREATE TABLE "base_maid_other" ("id" INTEGER PRIMARY KEY, "speedup" REAL, "openHigh" INTEGER, "openCon" INTEGER);
CREATE TABLE "base_maid_talent" ("id" INTEGER PRIMARY KEY, "lv" INTEGER, "gold" INTEGER, "gift" INTEGER, "box" INTEGER, "award" TEXT);
CREATE TABLE "base_mission" ("id" INTEGER PRIMARY KEY, "name" TEXT, "isMain" INTEGER, "type" INTEGER, "pre_mission" INTEGER, "open_mission" INTEGER, "lv" INTEGER, "c_id" INTEGER, "c_num" INTEGER, "property" TEXT, "jump" TEXT, "open" TEXT, "npc" INTEGER, "talk" TEXT, "npcEnd" INTEGER, "talkEnd" TEXT, "info" TEXT, "award_gold" INTEGER, "award_exp" INTEGER, "award" TEXT, "isShow" INTEGER);
CREATE TABLE "base_mission_daily" ("id" INTEGER PRIMARY KEY, "sort" INTEGER, "name" TEXT, "c_id" INTEGER, "lv" INTEGER, "num" INTEGER, "jump" TEXT, "award" TEXT, "isShow" INTEGER, "info" TEXT);
CREATE TABLE "base_mission_lively" ("id" INTEGER PRIMARY KEY, "sort" INTEGER, "lively" INTEGER, "award" TEXT);
CREATE TABLE "base_monster" ("id" INTEGER PRIMARY KEY, "name" TEXT, "quality" INTEGER, "untie" INTEGER, "card" INTEGER, "chapter" INTEGER, "price" INTEGER, "groupid" INTEGER, "info" TEXT, "urlPic" TEXT);
CREATE TABLE "base_monster_collect" ("lv" INTEGER PRIMARY KEY, "maxNum" INTEGER, "time" INTEGER);
CREATE TABLE "base_monster_copy" ("id" INTEGER PRIMARY KEY, "name" TEXT, "chapterName" TEXT, "conditionInfo" TEXT, "type" INTEGER, "part" INTEGER, "pass" INTEGER, "nextPass" INTEGER, "isBoss" INTEGER, "cityID" INTEGER, "openLv" INTEGER, "fightAdvice" INTEGER, "fightID" INTEGER, "ratio" TEXT, "starMission" TEXT, "needAction" INTEGER, "expTeam" REAL, "expHero" REAL, "gold" REAL, "num" INTEGER, "awardShow" TEXT, "scene" TEXT, "info" TEXT);
CREATE TABLE "base_monster_copy_pro" ("id" INTEGER PRIMARY KEY, "chapter" INTEGER, "groupNum" INTEGER, "maxNum" INTEGER, "openRaids" TEXT, "property" TEXT);
CREATE TABLE "base_monster_group" ("id" INTEGER PRIMARY KEY, "name" TEXT, "chapter" INTEGER, "type" INTEGER, "lv" INTEGER, "istop" INTEGER, "monster" TEXT, "proRole" TEXT, "proPet" TEXT, "property" TEXT, "prop_type" INTEGER, "isRole" INTEGER);
CREATE TABLE "base_name" ("id" INTEGER PRIMARY KEY, "name1" TEXT, "name2" TEXT, "name3" TEXT);
CREATE TABLE "base_name_filter" ("id" INTEGER PRIMARY KEY, "fname" TEXT);
CREATE TABLE "base_newranking_award" ("rmin" INTEGER PRIMARY KEY, "rmax" INTEGER, "type" INTEGER, "name" TEXT, "award" TEXT);
CREATE TABLE "base_npc" ("id" INTEGER PRIMARY KEY, "name" TEXT, "scene" INTEGER, "nid" INTEGER, "talkBtnName" TEXT, "talkInfo" TEXT, "viewName" TEXT, "openType" INTEGER, "openNeed" TEXT);
CREATE TABLE "base_openfunc" ("id" INTEGER PRIMARY KEY, "typeID" INTEGER, "name" TEXT, "name2" TEXT, "openType" INTEGER, "mid" INTEGER, "lv" INTEGER, "vipLv" INTEGER, "tip" INTEGER, "tipNext" INTEGER, "weakTip" INTEGER, "beforState" INTEGER, "enterType" INTEGER, "tipico" INTEGER, "lockico" INTEGER, "tweenTo" TEXT, "viewName" TEXT, "ico" TEXT, "info" TEXT);
CREATE TABLE "base_peak_athletic" ("id" INTEGER PRIMARY KEY, "aid" INTEGER, "rank_s" INTEGER, "rank_e" INTEGER, "award" TEXT, "info" TEXT);
CREATE TABLE "base_pet" ("id" INTEGER PRIMARY KEY, "quality" INTEGER, "career" INTEGER, "name" TEXT, "lead" INTEGER, "hp" REAL, "attack" REAL, "pDef" REAL, "mDef" REAL, "hpAdvanceRate" REAL, "attackAdvanceRate" REAL, "pDefAdvanceRate" REAL, "mDefAdvanceRate" REAL, "hitRate" REAL, "missRate" REAL, "critRate" REAL, "physical" REAL, "hitRecover" REAL, "hitRecoverT" REAL, "critDamageRate" REAL, "critReductionRate" REAL, "hitAdvanceRate" REAL, "missAdvanceRate" REAL, "critAdvanceRate" REAL, "critDamageAdvanceRate" REAL, "critReductionAdvanceRate" REAL, "drawnRatio" REAL, "skill" TEXT, "attacks" TEXT, "mov" REAL, "viewDis" REAL, "focusDis" REAL, "need" INTEGER, "ai" INTEGER, "info" TEXT, "urlPic" TEXT, "urlSwf" TEXT, "status" INTEGER, "card" INTEGER, "type" INTEGER, "source" TEXT, "sourceJump" TEXT, "sortId" INTEGER, "fettersid" TEXT, "restraintid" TEXT, "runeChane" TEXT, "property_up" TEXT, "isshow" INTEGER, "p_id" INTEGER, "star" INTEGER);
CREATE TABLE "base_plan_egg_item" ("id" INTEGER, "name" TEXT, "type" INTEGER, "quality" INTEGER, "info" TEXT, "price" TEXT, "source" TEXT, "urlPic" TEXT);
CREATE TABLE "base_plan_treasure" ("num" INTEGER PRIMARY KEY, "cost" INTEGER, "obtain" INTEGER, "pid" INTEGER, "totalspar" INTEGER);
CREATE TABLE "base_point_exchange" ("id" INTEGER, "type" INTEGER, "num" INTEGER, "exchange" INTEGER);
CREATE TABLE "base_point_shop" ("id" INTEGER, "award" TEXT, "payType" INTEGER, "price" INTEGER, "hot" INTEGER, "isShow" INTEGER);
CREATE TABLE "base_power_award" ("lv" INTEGER, "fight" INTEGER, "award" TEXT);
CREATE TABLE "base_prize_rank" ("id" INTEGER PRIMARY KEY, "o" INTEGER, "s" INTEGER, "e" INTEGER, "name" TEXT, "type" INTEGER, "award" TEXT, "info" TEXT, "isShow" INTEGER);
CREATE TABLE "base_puzzle" ("id" INTEGER PRIMARY KEY, "type" INTEGER, "open" TEXT, "param" TEXT, "award" TEXT, "sort" INTEGER);
CREATE TABLE "base_revive" ("id" INTEGER, "param" TEXT, "instr" INTEGER);
CREATE TABLE "base_ride" ("id" INTEGER PRIMARY KEY, "name" TEXT, "groupId" INTEGER, "group_index" INTEGER, "quality" INTEGER, "lvMax" INTEGER, "exId" INTEGER, "nextId" INTEGER, "skillId" INTEGER, "property" TEXT, "propertyUp" TEXT, "shopId" INTEGER, "achvId" INTEGER, "activityId" INTEGER, "info" TEXT, "urlPic" TEXT, "urlSwf" TEXT, "coin" REAL, "stone" INTEGER, "showMan" INTEGER, "sound" TEXT, "vip" INTEGER, "signId" INTEGER, "firstRecharge" INTEGER, "tower" INTEGER, "food" REAL, "evo_cost" TEXT, "isPokedex" INTEGER, "price" TEXT, "isHatch" INTEGER, "hatch_time" INTEGER, "cost" TEXT);
CREATE TABLE "base_ride_group" ("id" INTEGER PRIMARY KEY, "sort" INTEGER);
CREATE TABLE "base_rune" ("id" INTEGER PRIMARY KEY, "name" TEXT, "quality" INTEGER, "lv" INTEGER, "type" INTEGER, "property" TEXT, "info" TEXT, "urlPic" TEXT, "isBox" INTEGER, "compose" TEXT, "reviveCost" REAL);
CREATE TABLE "base_rune_grade" ("id" INTEGER PRIMARY KEY, "name" TEXT, "quality" INTEGER, "grow" INTEGER, "type" INTEGER, "gradeRune" TEXT, "runeNum" TEXT);
CREATE TABLE "base_science_person" ("id" INTEGER, "name" TEXT, "type" INTEGER, "sort" INTEGER, "target" TEXT, "info" TEXT, "urlPic" TEXT, "career" INTEGER, "sortp" INTEGER);
CREATE TABLE "base_science_person_lv" ("id" INTEGER, "lv" INTEGER, "type" INTEGER, "guildLv" INTEGER, "rolelv" INTEGER, "cost" TEXT, "property" TEXT, "property2" TEXT);
CREATE TABLE "base_shop" ("id" INTEGER PRIMARY KEY, "type" INTEGER, "award" TEXT, "price" INTEGER, "payType" TEXT, "hot" INTEGER, "isShow" INTEGER);
CREATE TABLE "base_sign" ("id" INTEGER PRIMARY KEY, "name" TEXT, "day" INTEGER, "type" INTEGER, "prize" TEXT, "property" TEXT, "month" INTEGER);
CREATE TABLE "base_sign_price" ("id" INTEGER PRIMARY KEY, "num" INTEGER, "spar" INTEGER);
CREATE TABLE "base_skill" ("id" INTEGER PRIMARY KEY, "name" TEXT, "state" TEXT, "buffIds" TEXT, "atk" REAL, "atkUp" REAL, "atk2" REAL, "atkType" INTEGER, "hurts" TEXT, "hurtType" INTEGER, "type" INTEGER, "property" TEXT, "property2" TEXT, "sproperty" TEXT, "priority" INTEGER, "cd" INTEGER, "roleType" INTEGER, "distance" REAL, "toDistance" INTEGER, "urlPic" TEXT, "info" TEXT, "sort" INTEGER, "anger" INTEGER, "hitRecover" INTEGER, "hurtTotal" INTEGER);
CREATE TABLE "base_skill_buff" ("id" INTEGER PRIMARY KEY, "type" INTEGER, "trigger" TEXT, "data" TEXT, "time" REAL, "eff" TEXT, "eff2" TEXT, "content" TEXT, "ratio" REAL, "roleType" INTEGER, "atkType" INTEGER, "hurtType" INTEGER, "state" INTEGER);
CREATE TABLE "base_skill_bufftype" ("id" INTEGER PRIMARY KEY, "name" TEXT, "isSteel" INTEGER, "state" INTEGER);
CREATE TABLE "base_skill_lv" ("lv" INTEGER, "sort" INTEGER, "roleLv" INTEGER, "cost" TEXT);
CREATE TABLE "base_skill_lvup" ("lv" INTEGER, "career" INTEGER, "skillCost" TEXT, "cost" TEXT, "reviveOp" TEXT);
CREATE TABLE "base_skill_open" ("id" INTEGER PRIMARY KEY, "lv" INTEGER, "type" INTEGER, "num" INTEGER, "sort" INTEGER, "need" TEXT);
CREATE TABLE "base_title" ("id" INTEGER PRIMARY KEY, "sort" INTEGER, "name" TEXT, "type" INTEGER, "timeType" INTEGER, "genre" INTEGER, "info" TEXT, "property" TEXT, "condition" INTEGER, "num" INTEGER, "prevId" INTEGER, "nextId" INTEGER, "urlPic" TEXT, "orderfunc" INTEGER, "eff" TEXT);
CREATE TABLE "base_title_order" ("id" INTEGER, "genre" INTEGER, "orderfunc" INTEGER);
CREATE TABLE "base_tower" ("id" INTEGER PRIMARY KEY, "name" INTEGER, "price" INTEGER, "pro" INTEGER);
CREATE TABLE "base_tower_ranking" ("id" INTEGER PRIMARY KEY, "minRank" INTEGER, "maxRank" INTEGER, "box" INTEGER, "award" TEXT, "show" TEXT);
CREATE TABLE "base_towerdespair" ("id" INTEGER PRIMARY KEY, "name" TEXT, "part" INTEGER, "layer" INTEGER, "openLv" INTEGER, "fightAdvice" INTEGER, "fightID" INTEGER, "free" INTEGER, "cost" TEXT, "cost1" TEXT, "num" INTEGER, "first_award_show" TEXT, "awardShow" TEXT, "scene" TEXT, "info" TEXT, "limitFight" INTEGER, "blackFight" INTEGER, "type" INTEGER);
CREATE TABLE "base_vip" ("id" INTEGER PRIMARY KEY, "lv" INTEGER, "needRMB" REAL, "needspar" INTEGER, "goldenTotal" INTEGER, "buyPhyT" INTEGER, "addRingT" INTEGER, "resetEliteT" INTEGER, "addarea1" INTEGER, "addarea2" INTEGER, "addarea3" INTEGER, "dartsTimes" INTEGER, "shopTimes" INTEGER, "ordshopTimes" INTEGER, "challengerTimes" INTEGER, "explorerTimes" INTEGER, "guildTimes" INTEGER, "fsTimes" INTEGER, "raidsMaxNum" INTEGER, "friendLimit" INTEGER, "skillMaxTime" INTEGER, "headoff" INTEGER, "highLv" INTEGER, "conNum" INTEGER, "buyHeadOff" INTEGER, "touch" INTEGER, "pigClean" INTEGER, "chestTime" INTEGER, "signNum" INTEGER, "flowerNum" INTEGER, "flowerNum9" INTEGER, "crapsNum" INTEGER, "manitoNum" INTEGER, "raidsMonster" TEXT, "soulSP" INTEGER, "soulMax" INTEGER, "skillTimes" INTEGER, "goldBoxOpen" INTEGER, "thumbs" INTEGER, "openlimit" INTEGER, "art_cooldown" REAL, "wishtime" REAL, "gm_lv" INTEGER, "boxnum" INTEGER);
CREATE TABLE "base_vip_power" ("id" INTEGER PRIMARY KEY, "lv" INTEGER, "info" TEXT, "award" TEXT, "award2" TEXT);
CREATE TABLE "base_worldboss" ("id" INTEGER PRIMARY KEY, "type" INTEGER, "name" TEXT, "pet" TEXT, "award" TEXT, "fid" TEXT, "times" INTEGER, "invite" INTEGER);
CREATE TABLE "base_worldboss_award" ("id" INTEGER PRIMARY KEY, "start" INTEGER, "end" INTEGER, "award" TEXT);
-- LogoScript reads base_ai id 1 after the download to check that the database can be read; the roles' AI (Base_pet.AI) is its key.
INSERT INTO "base_ai" ("id", "key") VALUES (1, 'Common');
-- ValidationTool.IsOpen reads this switch on every check; "1" keeps the data checks on.
INSERT INTO "base_game_data" ("name", "data") VALUES ('vType', '1');
-- ChooseRoleController lists the choosable roles (BaseIDSet.MAIN_ROLE) with their model and text; PetPort keeps isshow rows.
-- The fight reads the main role's stats (hp, attack, defences, rates; grown per level by the advance rates), its speed and
-- ranges, its attacks and its skills (base_skill ids; the role's levels of them come with user_pet) and, in the data check before the end call, property_up against the row.
INSERT INTO "base_pet" ("id", "quality", "career", "name", "info", "urlSwf", "isshow", "ai", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "hitRate", "missRate", "critRate", "critDamageRate", "critReductionRate", "mov", "viewDis", "focusDis", "attacks", "skill", "property_up") VALUES (1001, 1, 1, 'Swordsman', 'A swordsman.', '1001', 1, 1, 1000, 100, 20, 20, 100, 10, 2, 2, 1, 0, 0.05, 1.5, 0, 4, 20, 10, '100101', '100102,100103', '{"hp":1000,"attack":100,"pDef":20,"mDef":20}');
INSERT INTO "base_pet" ("id", "career", "name", "info", "urlSwf", "isshow", "ai", "property_up") VALUES (3000, 3, 'Mage', 'A mage.', '3000', 1, 1, '{}');
-- Copy 1011, the first battle (ChooseRoleController, Cover for teachID <= 2): its star mission, its fight.
INSERT INTO "base_copy_mission" ("id", "info") VALUES (1, 'Win the battle');
-- FightStartCommon's default star missions "1#16#4:90".
INSERT INTO "base_copy_mission" ("id", "info") VALUES (4, 'Win within {0} seconds');
INSERT INTO "base_copy_mission" ("id", "info") VALUES (16, 'Lose no hero');
INSERT INTO "base_copy" ("id", "name", "type", "part", "pass", "nextPass", "fightAdvice", "fightID", "starMission", "scene") VALUES (1011, 'First battle', 1, 1, 1, 0, 0, 1011, '1', 'Scene_Fight_1');
INSERT INTO "base_fight" ("id", "data") VALUES (1011, '{"wave":[{"enemys":[{"eid":101,"isEnemy":1,"num":1,"delay":0,"pos":2}]},{"enemys":[{"eid":101,"isEnemy":1,"num":1,"delay":0,"pos":2}]}]}');
-- The enemy of copy 1011's two waves, coming in on the right.
INSERT INTO "base_enemy" ("id", "name", "carrer", "quality", "hp", "attack", "pDef", "mDef", "mov", "viewDis", "focusDis", "urlSwf", "attacks") VALUES (101, 'Slime', 1, 1, 500, 60, 10, 10, 2, 20, 10, '101', '10101');
-- The attacks of the fighters: the animation state that plays them, the attack ratio (atk, split over the hit segments of
-- hurts), the defence it meets (hurtType 1 physical, 2 magic), its reach and cooldown. SkillAtk divides the attacker's stat
-- of the attack type (attack, max hp, pDef, mDef) by its SKILL_ATK_TYPE divisor.
INSERT INTO "base_skill" ("id", "name", "state", "atk", "atkUp", "atk2", "atkType", "hurts", "hurtType", "type", "priority", "cd", "roleType", "distance", "sort", "anger", "hitRecover") VALUES (100101, 'Slash', 'Attack1', 1, 0, 0, 0, '100', 1, 1, 0, 1, 1, 2, 1, 0, 0);
INSERT INTO "base_skill" ("id", "name", "state", "atk", "atkUp", "atk2", "atkType", "hurts", "hurtType", "type", "priority", "cd", "roleType", "distance", "sort", "anger", "hitRecover") VALUES (100102, 'Cleave', 'Skill1', 2, 0, 0, 0, '100', 1, 2, 0, 5, 0, 2, 2, 0, 0);
INSERT INTO "base_skill" ("id", "name", "state", "atk", "atkUp", "atk2", "atkType", "hurts", "hurtType", "type", "priority", "cd", "roleType", "distance", "sort", "anger", "hitRecover") VALUES (100103, 'Dash strike', 'Skill2', 3, 0, 0, 0, '100', 1, 2, 0, 8, 0, 3, 3, 0, 0);
INSERT INTO "base_skill" ("id", "name", "state", "atk", "atkUp", "atk2", "atkType", "hurts", "hurtType", "type", "priority", "cd", "roleType", "distance", "sort", "anger", "hitRecover") VALUES (10101, 'Bite', 'Attack1', 1, 0, 0, 0, '100', 1, 1, 0, 1, 1, 1.5, 1, 0, 0);
INSERT INTO "base_game_data" ("name", "data") VALUES ('SKILL_ATK_TYPE', '1,1,1,1');
-- A learned skill's cooldown (Formula_CD): its base_skill cd divided by the first value, less the second per percent of level.
INSERT INTO "base_game_data" ("name", "data") VALUES ('RATIO_SKILL_CD', '1,0.001');
-- Its second attack value (Formula_ATK2): atk2 times the ratio at level 1, growing to atk2 at the skills' top level
-- (SKILL_LV_DATA: the levels' caps, the role's at 2, a hero's at 3).
INSERT INTO "base_game_data" ("name", "data") VALUES ('RATIO_ATK2', '1');
INSERT INTO "base_game_data" ("name", "data") VALUES ('SKILL_LV_DATA', '10,10,10,10');
-- The levels of the role (exp, exp2) and of heroes (pexp, pexp2): exp the experience from the level below to this one, exp2
-- the total to reach it. The fight shows the role's level and experience (PetPort.GetFormatPetExp, GetExpInfo), which also
-- read the row of the level cap (GameConfig.PET_LV_MAX, 90).
INSERT INTO "base_exp" ("id", "lv", "exp", "exp2", "pexp", "pexp2") VALUES (1, 1, 0, 0, 0, 0);
INSERT INTO "base_exp" ("id", "lv", "exp", "exp2", "pexp", "pexp2") VALUES (2, 2, 100, 100, 100, 100);
INSERT INTO "base_exp" ("id", "lv", "exp", "exp2", "pexp", "pexp2") VALUES (3, 3, 200, 300, 200, 300);
INSERT INTO "base_exp" ("id", "lv", "exp", "exp2", "pexp", "pexp2") VALUES (90, 90, 8900, 400500, 8900, 400500);
-- The grow step of a new hero (user_pet grow 0, User_pet.BGrow by grow): no star yet (StarImageV2, CommonCellData),
-- phase 1 (the art's and icon's suffix, HeroModel; the stars of the phase, GetMaxStarByGrow) and the growth ratios
-- (phaseUp, growUp) that the role's and the heroes' pages multiply the advance rates by.
INSERT INTO "base_grow" ("id", "grow", "star", "phase", "growUp", "phaseUp") VALUES (1, 0, 0, 1, 1, 1);
-- A hero's rebirth (ResetHero, its hero list TipSelectHero, the hero page's rebirth button): row 1 the share of
-- what a hero took that its rule one and rule two give back (rule one below 0.5, as the call's type reads it), row 2 the
-- price's factor by the hero's quality (green to red), row 4 the price's factor by the rule, row 5 the lowest hero level.
INSERT INTO "base_revive" ("id", "param") VALUES (1, '0.3,0.6');
INSERT INTO "base_revive" ("id", "param") VALUES (2, '1,2,3,4,5');
INSERT INTO "base_revive" ("id", "param") VALUES (4, '1,2');
INSERT INTO "base_revive" ("id", "param") VALUES (5, '10');
-- For the new player on the shipped data: the role's foster (HeroUpgradeFoster) shows the next grow
-- step of a new role (grow 1: a star, gold from level 1; without it the role counts as fully fostered); the equipment
-- page's master (EquipMaster, EquipStrengthenController) reads its tiers (EQUIP_MASTER_DATA: the strengthen's top tier and
-- its step of levels, the refine's top tier and its step) and each strengthen tier's property (base_equip_master type 0,
-- by the tier's level); the role's skill page reads the points' reset price in spar and the VIP level that buys points
-- (SKILL_RESET).
INSERT INTO "base_grow" ("id", "grow", "star", "phase", "lvLimit", "material", "growUp", "phaseUp") VALUES (2, 1, 1, 1, 1, 'gold:100', 1.1, 1);
INSERT INTO "base_game_data" ("name", "data") VALUES ('EQUIP_MASTER_DATA', '4,10,10,2');
INSERT INTO "base_equip_master" ("id", "type", "level", "property") VALUES (1, 0, 10, '{"attack":10}');
INSERT INTO "base_equip_master" ("id", "type", "level", "property") VALUES (2, 0, 20, '{"attack":20}');
INSERT INTO "base_equip_master" ("id", "type", "level", "property") VALUES (3, 0, 30, '{"attack":30}');
INSERT INTO "base_equip_master" ("id", "type", "level", "property") VALUES (4, 0, 40, '{"attack":40}');
INSERT INTO "base_game_data" ("name", "data") VALUES ('SKILL_RESET', '100,1');
-- The town's red dots as it loads (Port_RedMessage.UpdateAll): the VIP level 0 (VipPort), the liveness chest of the day
-- (Port_missionDaily.HasGetBox; the zone stand-in's settings count it as town.livelyBoxes), the monster book's sweeps
-- from level 1 (Port_monsterCard).
INSERT INTO "base_vip" ("id", "lv") VALUES (100, 0);
INSERT INTO "base_mission_lively" ("id", "sort", "lively") VALUES (100, 100, 30);
INSERT INTO "base_monster_collect" ("lv", "maxNum", "time") VALUES (1, 5, 3600);
-- A player of VIP level 0 may keep friends (SocialBLL.chkFriendMax refuses every friend request without friendLimit)
-- and worship three times a day (Manito_controller.playNum).
UPDATE "base_vip" SET "friendLimit" = 50, "manitoNum" = 3 WHERE "lv" = 0;
-- The VIP page (VipController): levels 1 to 3 and the spar spent in all that reaches each (needspar; the level
-- bar of VipLvView reads the next level's, the level page pages them all), each level's prizes taken once (award, the
-- level page) and the day's prize of each level from 0 (award2, the day page: the player's level and the next).
INSERT INTO "base_vip" ("id", "lv", "needspar") VALUES (101, 1, 100);
INSERT INTO "base_vip" ("id", "lv", "needspar") VALUES (102, 2, 500);
INSERT INTO "base_vip" ("id", "lv", "needspar") VALUES (103, 3, 1000);
INSERT INTO "base_vip_power" ("id", "lv", "award2") VALUES (100, 0, 'gold:1000');
INSERT INTO "base_vip_power" ("id", "lv", "award", "award2") VALUES (101, 1, 'i_1000:5,gold:10000', 'i_1000:1,gold:2000');
INSERT INTO "base_vip_power" ("id", "lv", "award", "award2") VALUES (102, 2, 'i_1001:5,spar:50', 'i_1001:1,gold:3000');
INSERT INTO "base_vip_power" ("id", "lv", "award", "award2") VALUES (103, 3, 'i_1002:5,spar:100', 'i_1002:1,gold:5000');
-- The town from the start.
-- The first main mission (Port_mission, by the zone's user_mission): its NPC in town 1 (nid 1, NPCCtrl of scene_1), one
-- line of talk (NpcMissionVO, "{npc}" the NPC's) and no jump after it is accepted. The talk names the lead roles
-- (NpcMissionVO's petA/petM: lead 1 by career), which the role choice's roles are.
INSERT INTO "base_npc" ("id", "name", "scene", "nid", "talkBtnName", "talkInfo", "viewName", "openType", "openNeed") VALUES (1, 'Elder', 1, 1, '', '', 'none', 0, '');
INSERT INTO "base_mission" ("id", "name", "isMain", "type", "pre_mission", "open_mission", "lv", "c_id", "c_num", "property", "jump", "open", "npc", "talk", "npcEnd", "talkEnd", "info", "award_gold", "award_exp", "award", "isShow") VALUES (1, 'The elder', 1, 1, 0, 0, 1, 1, 1, '', '', '', 1, '{npc}Welcome to the town, {user}.', 0, '', 'Talk to the elder.', 0, 0, '', 1);
UPDATE "base_pet" SET "lead" = 1 WHERE "id" IN (1001, 3000);
-- Stamina bought (TipBuyActionController, AddAction; the zone's Main.addAction): buys a day at VIP 0, and the spar and
-- stamina of each buy of the day.
UPDATE "base_vip" SET "buyPhyT" = 2 WHERE "lv" = 0;
INSERT INTO "base_cost_get" ("id", "type", "num", "cost", "get") VALUES (1, 1, 1, 50, 120);
INSERT INTO "base_cost_get" ("id", "type", "num", "cost", "get") VALUES (2, 1, 2, 100, 120);
-- The town's top bar (MainTop) shows the role's experience against the levels at the cap and below it.
INSERT INTO "base_exp" ("id", "lv", "exp", "exp2", "pexp", "pexp2") VALUES (89, 89, 8800, 391600, 8800, 391600);
-- The items that the code names by a fixed id (BaseIDSet): the money types, which an award shows as the item of its id
-- (CommonCellData.SystemType2Id: "gold:n" -> item 1 ...; the stamina that a buy or a window gives, "action:n" -> TipUp's
-- cell of item 5; "pool:20"/"pool:100" -> 17002/17001), and the exp bottles (ITEM_EXP_BOTTLE), whose empty slots on the hero
-- level page show their item and whose experience (property pexp, read by a bottle's use and by the rebirth's refund,
-- which divides by it) is 1; and the other items BaseIDSet names, by the constant's name: the sweep ticket, the weapon
-- summon's ticket (the login's pet_equip_one/ten) and the card tickets (pumpcost), which the top bar and the summon
-- pages sell (BoxBag.ClickBuyPump reads the price, property cost), the hero and mount stones, the refine dusts (their
-- experience, property exp, which the refine's fill and the decompose divide by), the lucky papers (the breakthrough's
-- chance, property prob), the skill scroll, the rename card, the rise stones (of type 5, the type the rise's stone cell
-- counts), the water and the equip balls (of type 6, as the bag gives the equip balls, and the equipment type they
-- feed, property type, which the strengthen's list reads; 0 for any).
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1, 'gold', 0, 1, 'gold');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (2, 'spar', 0, 1, 'spar');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (3, 'honor', 0, 1, 'honor');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (4, 'exp', 0, 1, 'exp');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (5, 'action', 0, 1, 'action');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (6, 'badge', 0, 1, 'badge');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (7, 'consCoin', 0, 1, 'consCoin');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (8, 'devote', 0, 1, 'devote');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (9, 'cristal', 0, 1, 'cristal');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (10, 'gift', 0, 1, 'gift');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (11, 'food', 0, 1, 'food');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (12, 'lively', 0, 1, 'lively');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (13, 'flower', 0, 1, 'flower');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (14, 'social', 0, 1, 'social');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (15, 'gexp', 0, 1, 'gexp');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (16, 'strength', 0, 1, 'strength');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (17, 'love', 0, 1, 'love');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (18, 'mof', 0, 1, 'mof');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (19, 'flock', 0, 1, 'flock');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (20, 'point', 0, 1, 'point');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (21, 'pumpScore', 0, 1, 'pumpScore');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (25, 'glabadge', 0, 1, 'glabadge');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (26, 'cbadge', 0, 1, 'cbadge');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (27, 'ebadge', 0, 1, 'ebadge');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (28, 'fsCoin', 0, 1, 'fsCoin');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1000, 'expBottle1', 0, 1, 'expBottle1', '{"pexp":1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1001, 'expBottle2', 0, 1, 'expBottle2', '{"pexp":1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1002, 'expBottle3', 0, 1, 'expBottle3', '{"pexp":1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1003, 'expBottle4', 0, 1, 'expBottle4', '{"pexp":1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1004, 'expBottle5', 0, 1, 'expBottle5', '{"pexp":1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1009, 'sweepTrick', 0, 1, 'sweepTrick', '{"cost":"spar:10"}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1010, 'heroStone', 0, 1, 'heroStone');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1011, 'rideStone', 0, 1, 'rideStone');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1012, 'equipRefineDust1', 0, 1, 'equipRefineDust1', '{"exp":1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1013, 'equipRefineDust2', 0, 1, 'equipRefineDust2', '{"exp":1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1014, 'equipRefineDust3', 0, 1, 'equipRefineDust3', '{"exp":1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1015, 'equipRefineDust4', 0, 1, 'equipRefineDust4', '{"exp":1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1016, 'equipRefineDust5', 0, 1, 'equipRefineDust5', '{"exp":1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1017, 'luckyPaper1', 0, 1, 'luckyPaper1', '{"prob":0.1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1018, 'luckyPaper2', 0, 1, 'luckyPaper2', '{"prob":0.1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1019, 'luckyPaper3', 0, 1, 'luckyPaper3', '{"prob":0.1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1020, 'luckyPaper4', 0, 1, 'luckyPaper4', '{"prob":0.1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1021, 'luckyPaper5', 0, 1, 'luckyPaper5', '{"prob":0.1}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1022, 'skillScroll', 0, 1, 'skillScroll');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1044, 'renameCard', 0, 1, 'renameCard');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1051, 'rasieStone1', 5, 1, 'rasieStone1');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1052, 'rasieStone2', 5, 1, 'rasieStone2');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1053, 'rasieStone3', 5, 1, 'rasieStone3');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1054, 'rasieStone4', 5, 1, 'rasieStone4');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1055, 'rasieStone5', 5, 1, 'rasieStone5');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1061, 'rasieStone6', 5, 1, 'rasieStone6');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1062, 'rasieStone7', 5, 1, 'rasieStone7');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1063, 'rasieStone8', 5, 1, 'rasieStone8');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1071, 'rasieStone9', 5, 1, 'rasieStone9');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1072, 'rasieStone10', 5, 1, 'rasieStone10');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (1090, 'water', 0, 1, 'water');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1091, 'equippetTrick', 0, 1, 'equippetTrick', '{"cost":"spar:10"}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1121, 'equipBall1', 6, 1, 'equipBall1', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1122, 'equipBall2', 6, 1, 'equipBall2', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1123, 'equipBall3', 6, 1, 'equipBall3', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1124, 'equipBall4', 6, 1, 'equipBall4', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1125, 'equipBall5', 6, 1, 'equipBall5', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1126, 'equipBall6', 6, 1, 'equipBall6', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1211, 'equipBall7', 6, 1, 'equipBall7', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1212, 'equipBall8', 6, 1, 'equipBall8', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1213, 'equipBall9', 6, 1, 'equipBall9', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1214, 'equipBall10', 6, 1, 'equipBall10', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1215, 'equipBall11', 6, 1, 'equipBall11', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1216, 'equipBall12', 6, 1, 'equipBall12', '{"type":0}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1218, 'cardTicketA', 0, 1, 'cardTicketA', '{"cost":"spar:10"}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic", "property") VALUES (1219, 'cardTicketB', 0, 1, 'cardTicketB', '{"cost":"spar:10"}');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (17001, 'pool100', 0, 1, 'pool100');
INSERT INTO "base_item" ("id", "name", "type", "quality", "urlPic") VALUES (17002, 'pool20', 0, 1, 'pool20');
-- The team's size (placed heroes, with the two added places), which the arena reads (LadderController,
-- GameConfigName.FORMATION_NUM); the strength ratio of a fight between players (GameInfo.RatioFightForAtk: teams
-- of equal strength keep their attack).
INSERT INTO "base_game_data" ("name", "data") VALUES ('FORMATION_NUM', '3,5');
INSERT INTO "base_game_data" ("name", "data") VALUES ('RATIO2_ATK_FIGHT', '2');
INSERT INTO "base_game_data" ("name", "data") VALUES ('RATIO_ATK_FIGHT', '1');
-- The extra share of hurt in a fight between players (FightFormula.GetHurt, GameConfigName.RATIO_ADD_PVP), none
-- added here.
INSERT INTO "base_game_data" ("name", "data") VALUES ('RATIO_ADD_PVP', '0');
-- Shops, gold pointing, guild for a new player: the gold pointing's spar exchanges a day (goldenTotal, the
-- page of GoldPointingView) and the likes of a guild war (thumbs, GuildFightPanelEnd) at each VIP level, the GM shop's
-- tiers (gm_lv above 0, GMShopController: a tab a tier up to the top one, a player's tier by his VIP level); the guild's
-- levels 1-3 (base_guild: the exp to the next, the members at most, the elders, the exp of a day), which its list,
-- members, information and sciences read by the guild's level; its five sciences (base_guild_science, ids by
-- GuildScienceType: a level's added count, the exp that reaches it, the guild level it asks, the donation's cost),
-- whose level each guild's slv holds; the sign-in's boxes (base_guild_sign: the signs of a day that open each box and
-- its award); the war's teams (base_guild_fight 1: the player levels that open a team each) and the war's entry of the
-- guild's activity menu below its level (base_openfunc, typeID 30029: greyed, its tap tells it is not open); the boss's
-- inspires (base_embrave: a hero each, up to three, the bonus it brings and its spar).
UPDATE "base_vip" SET "goldenTotal" = 2, "thumbs" = 3 WHERE "lv" = 0;
UPDATE "base_vip" SET "goldenTotal" = 4, "thumbs" = 4, "gm_lv" = 1 WHERE "lv" = 1;
UPDATE "base_vip" SET "goldenTotal" = 6, "thumbs" = 5, "gm_lv" = 2 WHERE "lv" = 2;
UPDATE "base_vip" SET "goldenTotal" = 8, "thumbs" = 6, "gm_lv" = 3 WHERE "lv" = 3;
INSERT INTO "base_guild" ("lv", "exp", "max", "elders", "todayExp") VALUES (1, 1000, 20, 2, 500);
INSERT INTO "base_guild" ("lv", "exp", "max", "elders", "todayExp") VALUES (2, 3000, 25, 3, 1000);
INSERT INTO "base_guild" ("lv", "exp", "max", "elders", "todayExp") VALUES (3, 6000, 30, 4, 1500);
INSERT INTO "base_guild_science" ("id", "name", "info", "nextInfo", "exp", "guildLv", "count", "cost", "quality") VALUES (1, 'Members', 'Members +{0}', 'Members +{0}', '0,100,300', '1,1,2', '0,5,10', 'consCoin:50', '1,1,1');
INSERT INTO "base_guild_science" ("id", "name", "info", "nextInfo", "exp", "guildLv", "count", "cost", "quality") VALUES (2, 'Attendance', 'Sign-ins +{0}', 'Sign-ins +{0}', '0,100,300', '1,1,2', '0,1,2', 'consCoin:50', '1,1,1');
INSERT INTO "base_guild_science" ("id", "name", "info", "nextInfo", "exp", "guildLv", "count", "cost", "quality") VALUES (3, 'Dice', 'Bets +{0}', 'Bets +{0}', '0,100,300', '1,1,2', '0,1,2', 'consCoin:50', '1,1,1');
INSERT INTO "base_guild_science" ("id", "name", "info", "nextInfo", "exp", "guildLv", "count", "cost", "quality") VALUES (4, 'Shop price', 'Price -{0}%', 'Price -{0}%', '0,100,300', '1,1,2', '0,5,10', 'consCoin:50', '1,1,1');
INSERT INTO "base_guild_science" ("id", "name", "info", "nextInfo", "exp", "guildLv", "count", "cost", "quality") VALUES (5, 'Courage', 'Inspire +{0}%', 'Inspire +{0}%', '0,100,300', '1,1,2', '0,5,10', 'consCoin:50', '1,1,1');
INSERT INTO "base_guild_sign" ("lv", "signNum", "award") VALUES (1, '5,10', 'gold:1000,gold:2000');
INSERT INTO "base_guild_fight" ("id", "team") VALUES (1, '1,20,40');
INSERT INTO "base_openfunc" ("id", "typeID", "enterType", "beforState", "openType", "lv") VALUES (30029, 30029, 1, 2, 1, 1);
INSERT INTO "base_embrave" ("id", "buff", "cost") VALUES (1, '0.1', 20);
INSERT INTO "base_embrave" ("id", "buff", "cost") VALUES (2, '0.2', 40);
INSERT INTO "base_embrave" ("id", "buff", "cost") VALUES (3, '0.3', 60);
-- The egg game's hammers (EggGameController's itemHammer, base_plan_egg_item of type 1), whose counts its
-- footer shows against the exchange's cost and whose icon its rules box looks up (an "ei_" cost).
INSERT INTO "base_plan_egg_item" ("id", "name", "type") VALUES (1301, 'Hammer', 1);
INSERT INTO "base_plan_egg_item" ("id", "name", "type") VALUES (1302, 'Gold hammer', 1);
-- The maid panel (MaidMain) and the start's town/personmaid bundle (Assets.Maids: a model for each resName).
-- One maid, Anna, of three levels: the experience of each level (PanelMaid's bar, CellMaidProperty's next level) and
-- the role's attack it adds (Base_maidExp.GetProperty reads proRole), the talents at level 0 (MaidTipOut, CellTipInfo),
-- a travel's speed-up price per minute (PanelMaidOut) and the snatches of a day at VIP level 0 (PanelMaidOut, MaidOutModel).
INSERT INTO "base_maid" ("id", "name", "max", "resName") VALUES (101, 'Anna', 3, 'anna');
INSERT INTO "base_maid_exp" ("id", "mid", "lv", "exp", "proRole") VALUES (1, 101, 1, 100, '{"attack":1}');
INSERT INTO "base_maid_exp" ("id", "mid", "lv", "exp", "proRole") VALUES (2, 101, 2, 100, '{"attack":1}');
INSERT INTO "base_maid_exp" ("id", "mid", "lv", "exp", "proRole") VALUES (3, 101, 3, 100, '{"attack":1}');
INSERT INTO "base_maid_talent" ("id", "lv", "gold", "gift", "box") VALUES (1, 0, 1, 1, 1);
INSERT INTO "base_maid_other" ("id", "speedup") VALUES (1, 1);
UPDATE "base_vip" SET "headoff" = 3 WHERE "lv" = 0;
-- The artifact page (SuperEquip, the town's first floor button): the four artifacts of its carousel (a slot each;
-- an owned one shows its name, an unowned one with status 1 its icon), each with its eight points' specs (base_artifact_spec
-- ids), the activation steps of its award ("points,percent|points,percent", ticked on the activation tab when reached) and
-- the links between its points (line, "a_b"); a point's spec: the role's property it adds and its open condition (none).
INSERT INTO "base_artifact" ("id", "name", "spec", "award", "status", "line") VALUES (1, 'Artifact 1', '1,2,3,1,2,3,1,2', '2,10|8,20', 1, '1_2,2_3,3_4,4_5,5_6,6_7,7_8');
INSERT INTO "base_artifact" ("id", "name", "spec", "award", "status", "line") VALUES (2, 'Artifact 2', '1,2,3,1,2,3,1,2', '2,10|8,20', 1, '1_2,2_3,3_4,4_5,5_6,6_7,7_8');
INSERT INTO "base_artifact" ("id", "name", "spec", "award", "status", "line") VALUES (3, 'Artifact 3', '1,2,3,1,2,3,1,2', '2,10|8,20', 1, '1_2,2_3,3_4,4_5,5_6,6_7,7_8');
INSERT INTO "base_artifact" ("id", "name", "spec", "award", "status", "line") VALUES (4, 'Artifact 4', '1,2,3,1,2,3,1,2', '2,10|8,20', 1, '1_2,2_3,3_4,4_5,5_6,6_7,7_8');
INSERT INTO "base_artifact_spec" ("id", "open", "spec_role") VALUES (1, '', '{"attack":5}');
INSERT INTO "base_artifact_spec" ("id", "open", "spec_role") VALUES (2, '', '{"hp":50}');
INSERT INTO "base_artifact_spec" ("id", "open", "spec_role") VALUES (3, '', '{"pDef":5}');
-- Stages, sweep, event stages, wild boar, gem mine, tower, despair, treasure bay, world boss: what their panels
-- read for every player. Stage 1011 on the chapter map and its ready panel: the chapter's name, the recommended power
-- (info "power:n", which Panel_ReadyFight splits at the colon), the stamina a fight takes and the awards shown.
UPDATE "base_copy" SET "chapterName" = 'Chapter 1', "info" = 'power:100', "needAction" = 6, "awardShow" = 'gold:100' WHERE "id" = 1011;
-- The VIP levels' sweeps (Raids: its slider's most), the wild boar sweep from VIP 1 (Cell_CopyActiv_dig, which names
-- the lowest level with pigClean), the bay's big chest from VIP 1 (GulfTreasure: the lowest level with goldBoxOpen) and
-- the seconds the bay's chest takes to open (GulfTreasureChestContorller, 0 at once).
UPDATE "base_vip" SET "raidsMaxNum" = 10, "chestTime" = 3 WHERE "lv" = 0;
UPDATE "base_vip" SET "raidsMaxNum" = 20, "chestTime" = 2, "pigClean" = 1, "goldBoxOpen" = 1 WHERE "lv" = 1;
UPDATE "base_vip" SET "raidsMaxNum" = 30, "chestTime" = 1, "pigClean" = 1, "goldBoxOpen" = 1 WHERE "lv" = 2;
UPDATE "base_vip" SET "raidsMaxNum" = 40, "chestTime" = 0, "pigClean" = 1, "goldBoxOpen" = 1 WHERE "lv" = 3;
-- The first stage of the event stages' kinds 1-4 (Cell_ActivNormal reads a kind's pass 1 for its level; the wild boar is
-- kind 4, whose ready panel lists the heroes its param recommends: the swordsman), each fighting base_fight 1011.
INSERT INTO "base_copyactivity" ("id", "name", "part", "pass", "nextPass", "openLv", "needAction", "fightID", "starMission", "info", "awardShow", "scene") VALUES (101, 'Event 1-1', 1, 1, 0, 1, 6, 1011, '1', 'power:100', 'gold:100', 'Scene_Fight_1');
INSERT INTO "base_copyactivity" ("id", "name", "part", "pass", "nextPass", "openLv", "needAction", "fightID", "starMission", "info", "awardShow", "scene") VALUES (201, 'Event 2-1', 2, 1, 0, 1, 6, 1011, '1', 'power:100', 'gold:100', 'Scene_Fight_1');
INSERT INTO "base_copyactivity" ("id", "name", "part", "pass", "nextPass", "openLv", "needAction", "fightID", "starMission", "info", "awardShow", "scene") VALUES (301, 'Event 3-1', 3, 1, 0, 1, 6, 1011, '1', 'power:100', 'gold:100', 'Scene_Fight_1');
INSERT INTO "base_copyactivity" ("id", "name", "part", "pass", "nextPass", "openLv", "needAction", "fightID", "starMission", "info", "awardShow", "scene", "param") VALUES (401, 'Event 4-1', 4, 1, 0, 1, 6, 1011, '1', 'power:100', 'gold:100', 'Scene_Fight_1', '1001');
-- The gem mine (CopyActivityDig.initCopyActivity's record, copyID 1; Panel_CopyActiv_dig: its name, price of a dig and of a refresh, the
-- awards shown and the boss box's award).
INSERT INTO "base_copyactivitydig" ("id", "name", "awardShow", "award_Box", "costDig", "costRefresh") VALUES (1, 'Mine', 'i_3:1', 'i_3:2', 10, 20);
-- The tower's layers 1-10, five a part (TowerPanel reads the player's layer and its part's first and last), each
-- fighting base_fight 1011, and its ranking's boxes (TipTowerRanking shows the first row's).
INSERT INTO "base_copyactivity_tower" ("id", "part", "layer", "fightID", "awardShow", "scene") WITH RECURSIVE "t"("layer") AS (SELECT 1 UNION ALL SELECT "layer" + 1 FROM "t" WHERE "layer" < 10) SELECT "layer", ("layer" + 4) / 5, "layer", 1011, 'gold:100', 'Scene_Fight_1' FROM "t";
INSERT INTO "base_tower_ranking" ("id", "minRank", "maxRank", "box", "show") VALUES (1, 1, 10, 1, 'i_1:10');
-- The land of despair's chapters 1 and 2 (TowerD_LayerView lists a chapter by its layer 1; the reached one opens on its
-- stages), two stages in the first, each fighting base_fight 1011 with three free plays.
INSERT INTO "base_copyactivity_despair" ("id", "name", "part", "layer", "fightID", "free", "num", "first_award_show", "awardShow", "cost", "cost1", "scene") VALUES (11, 'Despair 1-1', 1, 1, 1011, 3, 3, 'i_3:1', 'i_3:1', '', '', 'Scene_Fight_1');
INSERT INTO "base_copyactivity_despair" ("id", "name", "part", "layer", "fightID", "free", "num", "first_award_show", "awardShow", "cost", "cost1", "scene") VALUES (12, 'Despair 1-2', 1, 2, 1011, 3, 3, 'i_3:1', 'i_3:1', '', '', 'Scene_Fight_1');
INSERT INTO "base_copyactivity_despair" ("id", "name", "part", "layer", "fightID", "free", "num", "first_award_show", "awardShow", "cost", "cost1", "scene") VALUES (21, 'Despair 2-1', 2, 1, 1011, 3, 3, 'i_3:1', 'i_3:1', '', '', 'Scene_Fight_1');
-- The world boss of the day (WorldBoss.init's user_worldboss_boss 1; WorldBossController, WorldBossReadyFight): its
-- kind, fights and invites a day, its fight (base_fight 1011), its award and no heroes of its own.
-- The treasure bay's title (61), which its ranking's first wears (GulfTreasureRankCell).
INSERT INTO "base_title" ("id", "name", "urlPic") VALUES (61, 'Bay king', 'title61');
INSERT INTO "base_worldboss" ("id", "type", "name", "pet", "award", "fid", "times", "invite") VALUES (1, 1, 'Dragon', '', 'gold:1000', '1011', 3, 5);
-- The arena's rules (LadderInstruction): the day's award of each rank band ("spar:n,honor:n"; the player's band and a row a
-- band) and the rules' text (base_explain 13).
INSERT INTO "base_ladder_awards" ("limitUp", "limitDown", "day") VALUES (1, 1, 'spar:100,honor:500');
INSERT INTO "base_ladder_awards" ("limitUp", "limitDown", "day") VALUES (2, 10, 'spar:50,honor:300');
INSERT INTO "base_ladder_awards" ("limitUp", "limitDown", "day") VALUES (11, 100, 'spar:20,honor:100');
INSERT INTO "base_ladder_awards" ("limitUp", "limitDown", "day") VALUES (101, 1000, 'spar:10,honor:50');
INSERT INTO "base_explain" ("eid", "content") VALUES (13, 'Challenge the players above you to take their rank. Each day the rank gives its award.');
-- Guide-strengthen: the team's recommended power at each player level 1-90 (the login's maxUserLv), 1000 a level.
-- At the day's first second the town's guide red note (Port_RedMessage) sets the formation's power against the row of the
-- player's own level (Port_guideStrengthen.GetRecommendGradePower: lv, strengthen).
INSERT INTO "base_guide_grade" ("lv", "strengthen") WITH RECURSIVE "level"("lv") AS (SELECT 1 UNION ALL SELECT "lv" + 1 FROM "level" WHERE "lv" < 90) SELECT "lv", 1000 * "lv" FROM "level";
-- Monster book: chapter 1's copy (base_monster_copy type 1, pass 1: the book's, the card list's and the exchange's
-- chapter name; the top panel's title and its fight: stage 1011's fight and scene, its enemies' ratios), its one group
-- (MonsterCard_Cell: its name, the monster it needs, the heroes' bonus it gives) and that monster (the card list's and
-- the exchange's cell: name, quality, the points it gives and costs).
INSERT INTO "base_monster_copy" ("id", "name", "chapterName", "type", "part", "pass", "fightID", "ratio", "scene") VALUES (1, 'Copy 1', 'Chapter 1', 1, 1, 1, 1011, '{"hpR":1,"atkR":1,"defWR":1,"defMR":1}', 'Scene_Fight_1');
INSERT INTO "base_monster_group" ("id", "name", "chapter", "type", "lv", "istop", "monster", "proPet") VALUES (101, 'Group 1', 1, 1, 1, 1, 'mo_1:1', '{"hp":10}');
INSERT INTO "base_monster" ("id", "name", "quality", "card", "chapter", "price", "urlPic") VALUES (1, 'Monster 1', 2, 10, 1, 100, 'monster1');
-- The activity panel's free stamina: the free stamina activity (8) whose windows of the day (seconds from the
-- day's start, as the login's actionPro) the town's red note reads against the login's user_activity_action
-- (Port_Activity.GetActionStatus, its property's "1").
INSERT INTO "base_activity" ("id", "name", "property") VALUES (8, 'Action', '{"1":{"0":{"timeS":43200,"timeE":50400},"1":{"timeS":64800,"timeE":72000}},"0":{}}');
-- The fight power's weights (Property.FightPower under roleFormulaType Version0, its formula Default): hp,
-- attack, pDef, mDef, hit, miss, crit, crit damage and crit reduction, each counted once (FightPowerNonPerson reads the first four).
INSERT INTO "base_game_data" ("name", "data") VALUES ('RATIO_FIGHTPOWER_PROPERTY', '1,1,1,1,1,1,1,1,1');
