/*
 * Wraps the socket layer for the game client and is the hook that applies server replies to client
 * state. The connect methods register local handlers and then pass the single SocketController
 * instance to SocketServer as its IAPIFlow. The api overloads add session fields to every request
 * before calling SocketServer. The before method takes a reply JsonData and handles error keys
 * first, returning early. Otherwise it loads each key it recognizes into the matching DataPort
 * store and refreshes red-dot markers by path. Static state is shared by all callers: stopAll
 * gates connecting and sending, getDbs queues table names for the next request, and loader is one
 * loading overlay reused across scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Server;
using DB;
using System;
using UnityEngine.UI;
using com.pelsalio.starutil;

/// <summary>
/// Only one instance exists, reached through getInstance, and it is what SocketServer receives in
/// setAPIFlow. The connection helpers, the loader and the load-tip helpers are all static, so Reset
/// and the static flags affect every caller at once.
/// </summary>
public class SocketController : IAPIFlow
{

    /// <summary>
    /// Holds the instantiated loading overlay once CreatLoader has run, and stays null until then.
    /// Because it is marked DontDestroyOnLoad, the same object is reused after scene changes such
    /// as the one QuitGame starts.
    /// </summary>
    private static GameObject loader;
    private Canvas canvas;
   
    /// <summary>
    /// While true, connectWorld, connectGame, api and api2 all return at once without sending
    /// anything or invoking any callback. Reset sets it back to false.
    /// </summary>
    private static bool stopAll = false;

    private static Queue sigQ = new Queue(20);

    /// <summary>
    /// Table names queued by AddGetDbData, with duplicates skipped. The next api call sends them
    /// all in its getDbs parameter and then empties the list, so each queued name goes out with
    /// exactly one request.
    /// </summary>
    private static List<string> getDbs = new List<string>();

    private static SocketController instance;

    /// <summary>
    /// When true, before still returns the failed result for err, err1 and syserr replies, but
    /// shows none of their dialogs.
    /// </summary>
    public static bool isServerMode { get; set; }

    /// <summary>
    /// While set, the next reply that has no newuser key is stored in updateData and none of its
    /// data is loaded. before clears the flag after storing that one reply, and a syserr reply also
    /// clears it.
    /// </summary>
    public bool isUpdateBlock;
    public JsonData updateData;

    /// <summary>
    /// The constructor is private, so the only way to get an instance is getInstance, which keeps a
    /// single shared instance.
    /// </summary>
    private SocketController() {}

    /// <summary>
    /// Clears stopAll so connecting and api calls work again, then resets SocketServer. The
    /// instance, loader, getDbs and cached load tips are left untouched.
    /// </summary>
    public static void Reset() {
        Debug.Log("Reset...");
        stopAll = false;
       SocketServer.Reset();
    }

    /// <summary>
    /// Creates the instance lazily on first use, with no locking around the null check.
    /// </summary>
    public static SocketController getInstance() {
        if (instance == null) {
            instance = new SocketController();
        }
        return instance;
    }

    public static void QuitGame()
    {
        // Starts loading the cover scene asynchronously rather than closing the application. The
        // loader overlay survives this scene change because it is DontDestroyOnLoad.
        Application.LoadLevelAsync(DataConfig.coverName);
    }

    private static List<Base_loadInfo> listLoadInfo = null;

   
    /// <summary>
    /// 处理一些全局数据
    /// </summary>
    /// <param name="data"></param>
    public Server.Result before(JsonData data)
    {
        // result starts out as a new Result. Every return path that follows sets success
        // explicitly: false for the three error keys, true otherwise.
        Server.Result result = new Server.Result();

        // The four global values below are applied before the error keys are checked, so they take
        // effect even when the same reply carries an error. int.Parse of the ToString text throws
        // if the value is not numeric text.
        if (data.Contains("timezone"))
        {
            GameConfig.TIMEZONE = int.Parse(data["timezone"].ToString());
        }

        if (data.Contains("serverTime"))
        {
            // Unlike the int.Parse lines around it, this uses LitJson's explicit int conversion,
            // so the serverTime value must already be a JSON integer rather than a numeric string.
            Singleton.Instance.curServerTime = (int)data["serverTime"];
        }
        if (data.Contains("dayZero"))
        {
            Singleton.Instance.dayZero = int.Parse(data["dayZero"].ToString());
        }

        if (data.Contains("bankfirsttime"))
        {
            // The stored bankTime is the sent value plus 86400. For example, "1000" gives 87400.
            DataPort.redMessage.bankTime = int.Parse(data["bankfirsttime"].ToString()) + 86400;
        }

        #region 处理错误
        // The error keys are checked in the order err, err1, syserr, and the first one present
        // wins. In each case nothing further is loaded, and the update-block check below is never
        // reached.
        if (data.Contains("err"))
        {
            result.error = data["err"].ToString();
            result.success = false;
            if (!SocketController.isServerMode)
            {
                DataPort.tip.ViewDialogTop(result.error);
            }
            return result;
        }
        // err1 differs from err only in how it is shown: it uses ViewSys with false instead of the
        // top dialog.
        if (data.Contains("err1"))
        {
            result.error = data["err1"].ToString();
            result.success = false;
            if (!SocketController.isServerMode)
            {
                DataPort.tip.ViewSys(result.error, false);
            }
            return result;
        }

        // A syserr reply also clears Cover.isStart and the shared update block, and then calls
        // Close. For zh_TW it shows a top dialog; for every other language it shows ViewSysErr
        // with Options.logOut as the callback.
        if (data.Contains("syserr"))
        {
            result.error = data["syserr"].ToString();
            result.success = false;
            Cover.isStart = false;
            SocketController.getInstance().isUpdateBlock = false;
            if (LanguageConfig.ID == VersionEnum.LanguageType.zh_TW)
            {
                if (!SocketController.isServerMode)
                {
                    DataPort.tip.ViewDialogTop(result.error);
                }
            }
            else
            {
                if (!SocketController.isServerMode)
                {
                    DataPort.tip.ViewSysErr(result.error, Options.logOut);
                }
            }
            Close();
            return result;
        }
        #endregion
        // A stored reply skips all loading below it, including baseInit, the pet keyword flush and
        // the kingOfBattle load, yet it still reports success. A reply that carries newuser is
        // processed normally and leaves the flag set for the next reply.
        if (this.isUpdateBlock && !data.Contains("newuser"))
        {
            this.isUpdateBlock = false;
            this.updateData = data;
            result.success = true;
            return result;
        }

        // BaseInit is built only while it is still null, so any later baseInit is ignored for as
        // long as the first one is kept.
        if (DataPort.BaseInit == null && data.Contains("baseInit"))
        {
            DataPort.BaseInit = new Base_init(data["baseInit"]);
        }

        //错误?
        if (data.Keys.Contains("tip"))
        {
            // The tip is shown, and processing continues; a tip does not make the reply fail.
            DataPort.tip.ViewSysError(data["tip"]);
        }

        if (data.Contains("base_openbtn"))
        {
            DataPort.OpenBtn.Load(data["base_openbtn"]);
        }

        //更新用户信息
        if (data.Contains("user"))
        {
            // user, updateUser and teachID all go through the same DataPort.user.Load. When
            // several are present, they are applied in that order, so teachID is loaded last.
            DataPort.user.Load(data["user"]);
        }

        // ###############装备################
        if (data.Contains("updateEquips"))
        {
            // AddKeyWord only records which pet-related category changed. The actual refresh
            // happens once, at the UpdateRolePet check after user_pet, so several categories in
            // one reply lead to a single UpdateRolePet call.
            DataPort.equip.Load(data["updateEquips"]);
            DataPort.pet.AddKeyWord("equip");
        }
        //用户更新信息
        if (data.Contains("updateUser"))
        {
            DataPort.user.Load(data["updateUser"]);
        }

        //充值可领取的礼包id
        bool limitGiftUpdate = false;
        if (data.Contains("cGift_ggid"))
        {
            // The three gift keys each set limitGiftUpdate, so a reply with any or all of them
            // triggers exactly one limitGift red-dot refresh after all three have been loaded.
            DataPort.limitGift.LoadOpen(data["cGift_ggid"]);
            limitGiftUpdate = true;
        }

        //充值礼包过期时间
        if (data.Contains("cGift_timeEnd"))
        {
            DataPort.limitGift.LoadTime(data["cGift_timeEnd"]);
            limitGiftUpdate = true;
        }

        //玩家充值人民币总额
        if (data.Contains("user_charge_gift"))
        {
            DataPort.limitGift.LoadUserData(data["user_charge_gift"]);
            limitGiftUpdate = true;
        }

        //充值礼包红点的计算
        if (limitGiftUpdate)
        {
            DataPort.redMessage.UpdateMessageByName("limitGift", null);
        }

        //教学关
        if (data.Contains("teachID"))
        {
            DataPort.user.Load(data["teachID"]);
        }

        //载入待强化的宝石
        if (data.Contains("user_gem"))
        {
            DataPort.gem.Load(data["user_gem"]);
            // A gem change refreshes the hero red dot here. It can be refreshed again at the pet
            // keyword flush or by user_rune in the same reply.
            DataPort.redMessage.UpdateMessageByName("hero", null);
        }

        //载入装备信息
        if (data.Contains("user_equip"))
        {
            // updateEquips and user_equip both load into the equip store. When both are present,
            // user_equip is applied second.
            DataPort.equip.Load(data["user_equip"]);
            DataPort.pet.AddKeyWord("equip");
        }
        //载入称号数据
        if (data.Contains("user_title"))
        {
            DataPort.title.Load(data["user_title"]);
            DataPort.pet.AddKeyWord("title");
        }
        //载入时装数据
        if (data.Contains("user_dress"))
        {
            DataPort.dress.Load(data["user_dress"]);
            DataPort.pet.AddKeyWord("dress");
        }
        //载入初始幻幻兽
        if (data.Contains("user_illusion"))
        {
            // user_illusion and user_ride both load into the ride store under the same ride
            // keyword. When both are present, user_ride is applied last.
            DataPort.ride.Load(data["user_illusion"]);
            DataPort.pet.AddKeyWord("ride");
        }
        //载入坐骑数据
        if (data.Contains("user_ride"))
        {
            DataPort.ride.Load(data["user_ride"]);
            DataPort.pet.AddKeyWord("ride");
        }

        //载入道具信息
        if (data.Contains("user_item"))
        {
            DataPort.item.Load(data["user_item"]);

            // Red dots are refreshed from the deepest path up to role, the child-before-parent
            // order used by every red-dot group in this method.
            DataPort.redMessage.UpdateMessageByName("role/bag/material", null);
            DataPort.redMessage.UpdateMessageByName("role/bag/card", null);
            DataPort.redMessage.UpdateMessageByName("role/bag", null);
            DataPort.redMessage.UpdateMessageByName("role", null);
        }

        //牵绊数据
        if (data.Contains("user_fetters"))
        {
            DataPort.fetter.Load(data["user_fetters"]);
            DataPort.pet.AddKeyWord("fetters");
        }

        //女仆来访结束后取消新请求列表佳音女仆数据
        if (data.Contains("user_maid_travelDel"))
        {
            // The deletions in user_maid_travelDel are applied before omaid, user_maid and
            // user_maid_travel are loaded later in this method.
            DataPort.maid.deleteTravel(data["user_maid_travelDel"]);
        }

        //新请求佳音女仆数据
        if (data.Contains("omaid"))
        {
            DataPort.maid.AddUserDataFriend(data["omaid"]);
        }

        //女仆信息
        if (data.Contains("user_maid"))
        {
            // After the maid data loads, six maid-related red-dot paths are refreshed, ending with
            // the menu and role entries that contain them.
            DataPort.maid.Load(data["user_maid"]);

            DataPort.redMessage.UpdateMessageByName("maid/forGift", null);
            DataPort.redMessage.UpdateMessageByName("maid/freeHighGift", null);
            DataPort.redMessage.UpdateMessageByName("maid/freeSuperGift", null);
            DataPort.redMessage.UpdateMessageByName("maid/new", null);
            DataPort.redMessage.UpdateMessageByName("menu/maid", null);
            DataPort.redMessage.UpdateMessageByName("role/maid", null);
        }

        //女仆旅行
        if (data.Contains("user_maid_travel"))
        {
            DataPort.maid.LoadTravel(data["user_maid_travel"]);
        }

        //女仆抢劫历史
        if (data.Contains("user_maid_snatch_log"))
        {
            DataPort.maid.LoadLog(data["user_maid_snatch_log"]);
        }

        #region 怪物秘境

        //怪物秘境数据,怪物数据
        if (data.Contains("user_monster"))
        {
            DataPort.monsterC.LoadMonster(data["user_monster"]);
        }

        //挑战次数
        if (data.Contains("user_monster_info"))
        {
            DataPort.monsterC.LoadUserInfo(data["user_monster_info"]);
        }


        //怪物碎片
        if (data.Contains("user_monster_copy"))
        {
            // Of the three monster keys, only the monster copy data adds a pet keyword. Monster
            // info and challenge counts do not trigger UpdateRolePet.
            DataPort.monsterC.LoadUserCopy(data["user_monster_copy"]);
            DataPort.pet.AddKeyWord("monster");
        }
        #endregion

        //载入神器数据心愿神器数据
        if (data.Contains("user_artifact_wish"))
        {
            // The wish and wish-log data add no pet keyword; only the main user_artifact load
            // does.
            DataPort.artifact.LoadUserArtifactWish(data["user_artifact_wish"]);

        }

        //载入神器心愿兑换记录
        if (data.Contains("user_artifact_wish_log"))
        {
            DataPort.artifact.LoadUserArtifactWishLog(data["user_artifact_wish_log"]);

        }

        //载入神器数据
        if (data.Contains("user_artifact"))
        {
            DataPort.artifact.Load(data["user_artifact"]);
            DataPort.pet.AddKeyWord("artifact");
        }

        if (data.Contains("remove_eids"))
        {
            // remove_eids is handled before user_equippet, so deletions are applied first and a
            // full reload in the same reply comes after them.
            DataPort.equippet.DeleteEquipPet(data["remove_eids"]);
            DataPort.pet.AddKeyWord("equippet");
        }

        if (data.Contains("user_equippet"))
        {
            DataPort.equippet.Load(data["user_equippet"]);
            DataPort.pet.AddKeyWord("equippet");
        }

        if (data.Contains("user_pet"))
        {
            // user_pet is loaded before the keyword flush, so UpdateRolePet works on the newly
            // loaded pets. If only user_pet is present and no keyword was added, UpdateRolePet is
            // not called.
            DataPort.pet.Load(data["user_pet"]);
        }

        // This flush runs after every AddKeyWord call in the method. The keyword list is cleared
        // only at the very end, just before success is returned.
        if (DataPort.pet.UpdateKeyWord.Count > 0)
        {
            DataPort.pet.UpdateRolePet(DataPort.pet.UpdateKeyWord);
            DataPort.redMessage.UpdateMessageByName("hero", null);
        }

        if (data.Keys.Contains("user_copyactivity_show"))
        {
            DataPort.copyAct.LoadShowTime(data["user_copyactivity_show"]);
        }

        if (data.Contains("user_copy"))
        {
            DataPort.copy.Load(data["user_copy"]);
        }

        if (data.Contains("user_copyActivity"))
        {
            DataPort.copyAct.Load(data["user_copyActivity"]);
        }

        if (data.Contains("user_copyActNum"))
        {
            DataPort.copyAct.LoadNum(data["user_copyActNum"]);
        }

        if (data.Contains("user_options"))
        {
            DataPort.option.Load(data["user_options"]);
        }
        //邮箱
        if (data.Contains("mailInfo"))
        {
            // The mail callback is given null as its second argument. Afterwards the mail red dot
            // is refreshed, followed by the menu red dot that contains it.
            DataPort.mail.GetMails_cb(data["mailInfo"], null);
            DataPort.redMessage.UpdateMessageByName("menu/mail", null);
            DataPort.redMessage.UpdateMessageByName("menu", null);
        }

        //任务数据
        if (data.Contains("user_mission"))
        {
            // user_mission and updateMission both load into the mission store and refresh the same
            // two red dots.
            DataPort.mission.Load(data["user_mission"]);

            DataPort.redMessage.UpdateMessageByName("mission/normal", null);
            DataPort.redMessage.UpdateMessageByName("mission", null);
        }

        //任务更新数据
        if (data.Contains("updateMission"))
        {
            DataPort.mission.Load(data["updateMission"]);
            DataPort.redMessage.UpdateMessageByName("mission/normal", null);
            DataPort.redMessage.UpdateMessageByName("mission", null);
        }

        //日常任务
        if (data.Contains("user_mission_daily"))
        {
            DataPort.missionDaily.Load(data["user_mission_daily"]);
            DataPort.redMessage.UpdateMessageByName("mission/today", null);
            DataPort.redMessage.UpdateMessageByName("mission", null);
        }

        //行动力获得记录
        if (data.Contains("user_action_get"))
        {
            DataPort.actionGet.LoadActionGet(data["user_action_get"]);
            DataPort.redMessage.UpdateMessageByName("actionGet", null);
        }
        //任务更新数据
        if (data.Contains("updateMissionDaily"))
        {
            // updateMissionDaily comes after user_action_get but loads into the same store as
            // user_mission_daily, and refreshes the same red dots.
            DataPort.missionDaily.Load(data["updateMissionDaily"]);
            DataPort.redMessage.UpdateMessageByName("mission/today", null);
            DataPort.redMessage.UpdateMessageByName("mission", null);
        }

        //任务宝箱
        if (data.Contains("user_mission_box"))
        {
            DataPort.missionDaily.LoadBox(data["user_mission_box"]);
        }

        //激活码
        if (data.Contains("activeCodeInfo"))
        {
            DataPort.note.AddNote(data["activeCodeInfo"]);
        }

        if (data.Contains("user_raids"))
        {
            DataPort.raids.Load(data["user_raids"]);
        }

        //扫荡任务
        if (data.Contains("delectMissions"))
        {
            // The value is read with LitJson's int conversion, so it must be a JSON integer. That
            // single id is removed, and the today, normal and mission red dots are all refreshed
            // because the removal can affect either list.
            DataPort.mission.RemoveUserMission((int)data["delectMissions"]);
            DataPort.redMessage.UpdateMessageByName("mission/today", null);
            DataPort.redMessage.UpdateMessageByName("mission/normal", null);
            DataPort.redMessage.UpdateMessageByName("mission", null);
        }

        //成就
        if (data.Contains("user_achieve"))
        {
            DataPort.achieve.Load(data["user_achieve"]);
            DataPort.redMessage.UpdateMessageByName("activity/new/limitTimeActivity", null);
            DataPort.redMessage.UpdateMessageByName("activity/new", null);
            DataPort.redMessage.UpdateMessageByName("activity", null);
        }

        //签到
        if (data.Contains("user_sign"))
        {
            DataPort.sign.Load(data["user_sign"]);
            DataPort.redMessage.UpdateMessageByName("activity/plan/daySign", null);
            DataPort.redMessage.UpdateMessageByName("activity/new/serverSign", null);
            DataPort.redMessage.UpdateMessageByName("activity/new", null);
            DataPort.redMessage.UpdateMessageByName("activity", null);
        }
        if (data.Contains("banktime"))
        {
            // banktime sets the activity store's bankTime with no offset, unlike bankfirsttime at
            // the top of the method, which goes to redMessage with 86400 added.
            DataPort.activity.bankTime = int.Parse(data["banktime"].ToString());
        }

        //用户活动
        if (data.Contains("user_activity"))
        {
            DataPort.activity.Load(data["user_activity"]);
            DataPort.redMessage.UpdateMessageByName("activity/new/limitTimeActivity", null);
            DataPort.redMessage.UpdateMessageByName("activity/new", null);
            DataPort.redMessage.UpdateMessageByName("activity", null);
        }

        //夺宝
        if (data.Contains("user_activity_snatch"))
        {
            DataPort.activitySnatch.Load(data["user_activity_snatch"]);
        }

        //冲榜排名
        if (data.Contains("base_newranking"))
        {
            // Ranking base data is loaded into the activity store rather than into a separate
            // port.
            DataPort.activity.LoadNewServerRank(data["base_newranking"]);
        }

        //夺宝记录
        if (data.Contains("user_activity_snatch_log"))
        {
            DataPort.activitySnatchLog.Load(data["user_activity_snatch_log"]);
        }

        //我的夺宝记录
        if (data.Contains("my_activity_snatch_log"))
        {
            DataPort.activitySnatchLog.LoadMy(data["my_activity_snatch_log"]);
        }

        //奇珍
        if (data.Contains("user_activity_treasure"))
        {
            DataPort.activityTreasure.Load(data["user_activity_treasure"]);
        }

        //奇珍记录
        if (data.Contains("user_activity_treasure_log"))
        {
            // user_activity_treasure_log and activity_treasure_log both load into
            // activityTreasureLog. When both are present, activity_treasure_log is applied last.
            DataPort.activityTreasureLog.Load(data["user_activity_treasure_log"]);
        }

        //活动中奖记录
        if (data.Contains("activity_treasure_log"))
        {
            DataPort.activityTreasureLog.Load(data["activity_treasure_log"]);
        }

        //活动商店
        if (data.Contains("base_activity_shop"))
        {
            DataPort.activity.LoadShopBase(data["base_activity_shop"]);
        }

        //活动商店记录
        if (data.Contains("user_activity_shop"))
        {
            DataPort.activity.LoadActivityShop(data["user_activity_shop"]);
        }

        if (data.Contains("user_plan"))
        {
            DataPort.activity.LoadUserPlan(data["user_plan"]);
        }

        //看广告
        if (data.Contains("user_ads"))
        {
            DataPort.ads.Load(data["user_ads"]);
        }

        //新狂欢
        if (data.Contains("user_activity_bank"))
        {
            DataPort.activity.LoadUserBank(data["user_activity_bank"]);
            DataPort.redMessage.UpdateMessageByName("activity/new/luckMoney", null);
            DataPort.redMessage.UpdateMessageByName("activity/new", null);
            DataPort.redMessage.UpdateMessageByName("activity", null);

        }

        if (data.Contains("user_activity_action"))
        {
            DataPort.activity.LoadUserActivityAction(data["user_activity_action"]);
            DataPort.redMessage.UpdateMessageByName("activity/new/powerGift", null);
            DataPort.redMessage.UpdateMessageByName("activity/new", null);
            DataPort.redMessage.UpdateMessageByName("activity", null);
        }

        if (data.Contains("newActivityDays"))
        {
            // The days value is parsed from text here and passed to a setter, rather than assigned
            // to a field.
            DataPort.activity.setNewActivDays(int.Parse(data["newActivityDays"].ToString()));
        }

        //基础活动数据
        if (data.Contains("base_activity"))
        {
            DataPort.activity.LoadBaseList(data["base_activity"]);
        }

        //载入投注记录
        if (data.Contains("user_plan_betting"))
        {
            DataPort.planBetting.Load(data["user_plan_betting"]);
        }

        //触发新的神秘转盘出现
        if (data.Contains("user_plan_secret_turntable"))
        {
            DataPort.planBetting.LoadNew(data["user_plan_secret_turntable"]);
        }

        //载入宝箱数据
        if (data.Contains("user_star_box"))
        {
            DataPort.starBox.Load(data["user_star_box"]);
        }
        //礼包
        if (data.Contains("user_gift"))
        {
            DataPort.gift.Load(data["user_gift"]);
        }
        //公告
        if (data.Contains("notice"))
        {
            DataPort.notice.Load(data["notice"]);
        }
        //vip
        if (data.Contains("user_vip"))
        {
            DataPort.vip.Load(data["user_vip"]);
            DataPort.redMessage.UpdateMessageByName("vip", null);
        }

        //月卡
        if (data.Contains("user_charge_card"))
        {
            DataPort.chargeCard.Load(data["user_charge_card"]);
        }

        //至尊月卡
        if (data.Contains("user_gold_pointing"))
        {
            DataPort.goldPointting.Load(data["user_gold_pointing"]);
        }

        //(新)宝箱
        if (data.Contains("user_box"))
        {
            DataPort.box.Load(data["user_box"]);
        }
        if (data.Contains("inBoxLimitShop"))
        {
            DataPort.box.LoadInBoxLimitShop(data["inBoxLimitShop"]);
        }
        //(新)宝箱 召唤
        if (data.Contains("user_box_pump"))
        {
            DataPort.box.LoadTW(data["user_box_pump"]);
        }
        if (data.Contains("user_box_show"))
        {
            DataPort.box.LoadBoxShowTW(data["user_box_show"]);
        }
        if (data.Contains("user_box_points"))
        {
            DataPort.box.LoadPointsTW(data["user_box_points"]);
        }
        if (data.Contains("user_box_points_shop"))
        {
            DataPort.box.LoadPointsShopTW(data["user_box_points_shop"]);
        }
        //资源来源
        if (data.Contains("getWays"))
        {
            // getWay.Load receives the whole reply, not just the getWays entry, so it reads
            // whatever keys it needs from the full data.
            DataPort.getWay.Load(data);
        }

        //庄园
        if (data.Contains("user_farm"))
        {
            DataPort.farm.Load(data["user_farm"]);
            DataPort.redMessage.UpdateMessageByName("farm", null);
        }

        //好友庄园
        if (data.Contains("friend_farm"))
        {
            DataPort.farm.LoadFriendFarm(data["friend_farm"]);
        }



        //神树许愿数据
        if (data.Contains("user_wish"))
        {
            DataPort.farm.LoadWish(data["user_wish"]);
        }

        //我的好友列表
        if (data.Contains("friend"))
        {
            // The friend list is loaded into the farm store.
            DataPort.farm.LoadFriend(data["friend"]);
        }

        //精彩活动红点那儿需要的开服时间
        if (data.Contains("openServerTime"))
        {
            // openServerTime is parsed from text and stored directly on DataPort.
            DataPort.openServerTime = int.Parse(data["openServerTime"].ToString());
        }

        //社区今日访问数
        if (data.Contains("user_social_visit"))
        {
            DataPort.farm.LoadSocialVisit(data["user_social_visit"]);
        }

        //社区
        if (data.Contains("user_social"))

        {
            DataPort.social.LoadUserSocial(data["user_social"]);
        }

        //五界数
        if (data.Contains("addWards"))
        {
        }

        //启动天梯赛
        if (data.Keys.Contains("user_ladder_show"))
        {
            // The ladder time from user_ladder_show is loaded before user_ladder, so both are in
            // place when the ladder data is applied.
            DataPort.ladder.LoadLadderTime(data["user_ladder_show"]);
        }

        //天梯赛
        if (data.Contains("user_ladder"))
        {
            DataPort.ladder.Load(data["user_ladder"]);
        }

        //首冲
        if (DataPort.firstCharge == null && data.Contains("firstCharge"))
        {
            // Like BaseInit, the first-charge award is built only once, and it is built from the
            // JSON text of the entry rather than the JsonData itself.
            DataPort.firstCharge = new PortFirstChargeAward(data["firstCharge"].ToString());
        }

        //激活码
        if (data.Contains("user_note"))
        {
            DataPort.note.Load(data["user_note"]);
        }

        //绝望之塔
        if (data.Contains("user_copyactivity_despair"))
        {
            DataPort.towerDespair.Load(data["user_copyactivity_despair"]);
        }

        // 爬塔历史组队最高记录
        if (data.Keys.Contains("user_tower_fight"))
        {
            // Within the tower keys, user_tower_fight is applied first, then
            // user_copyActivity_tower, then user_tower.
            DataPort.tower.LoadUserTowerFight(data["user_tower_fight"]);
        }

        //副本活动
        if (data.Contains("user_copyActivity_tower"))
        {
            DataPort.tower.Load(data["user_copyActivity_tower"]);
        }

        //巴别塔
        if (data.Contains("user_tower"))
        {
            DataPort.tower.LoadTower(data["user_tower"]);
        }

        //神秘信
        if (data.Contains("user_puzzle"))
        {
            DataPort.puzzle.Load(data["user_puzzle"]);
        }

        //回购商品
        if (data.Contains("user_buyback"))
        {
            DataPort.bugBack.Load(data["user_buyback"]);
        }


        //公会信息 player勇士徽章(唯一，告示板设置)  PlayerProffer勇士的贡献（唯一，贡献值）,GuildHas占领公会的标志（有就占领）
        if (data.Contains("user_guild"))
        {
            // Guild membership, applications, the guild list and logs each have their own key, so
            // a reply can update any subset of them.
            DataPort.guild.LoadUserGuild(data["user_guild"]);
        }

        //有加入入会申请的公会数据
        if (data.Contains("user_guild_member"))
        {
            DataPort.guild.LoadUserMember(data["user_guild_member"]);
        }
        //公会列表
        if (data.Contains("guildlist"))
        {
            DataPort.guild.LoadGuildList(data["guildlist"]);
        }
        //玩家申请加入公会的列表
        if (data.Contains("user_guild_apply"))
        {
            DataPort.guild.LoadUserApply(data["user_guild_apply"]);
        }
        //公会日志
        if (data.Contains("user_guild_log"))
        {
            DataPort.guild.LoadUserGuildLog(data["user_guild_log"]);
        }
        //玩家的对应的目标信息
        if (data.Contains("user_guild_manito"))
        {
            DataPort.manito.LoadManitoUser(data["user_guild_manito"]);
        }
        //玩家的公会目标
        if (data.Contains("manitoList"))
        {
            DataPort.manito.LoadManitoList(data["manitoList"]);
        }
        //玩家的火拼资源数据
        if (data.Contains("user_guild_mercenary"))
        {
            DataPort.guild.LoadMercenary(data["user_guild_mercenary"]);
        }

        //公告
        if (data.Contains("user_noticeAct"))
        {
            DataPort.noticeAct.LoadNoticeActUser(data["user_noticeAct"]);
        }

        if (data.Contains("NoticeActList"))
        {
            DataPort.noticeAct.LoadNoticeActList(data["NoticeActList"]);
        }

		if (data.Contains("user_rune"))
        {
            // Rune changes refresh the hero red dot, as gem changes and the pet keyword flush do.
            DataPort.rune.Load(data["user_rune"]);
            DataPort.redMessage.UpdateMessageByName("hero", null);
        }




        if (data.Keys.Contains("user_chest_show"))
        {
            // The chest show data from user_chest_show is loaded before the user_chest data.
            DataPort.chest.LoadUserChestShow(data["user_chest_show"]);
        }

        if (data.Contains("user_chest"))
        {
            DataPort.chest.LoadUserChest(data["user_chest"]);
        }

        //公会boss 用户数据
        if (data.Contains("uboss"))
        {
            DataPort.guild.LoadUserGuildBoss(data["uboss"]);
        }
        //已击杀公会boss开始于结束
        if (data.Contains("guildbosslist"))
        {

            DataPort.guild.LoadUserGuildBossList(data["guildbosslist"]);
        }
        if (data.Contains("user_craps"))
        {
            DataPort.guessGame.Load(data["user_craps"]);
        }
        if (data.Contains("user_mission_addup"))
        {
            DataPort.artifact.LoadAddup(data["user_mission_addup"]);
        }
        if (data.Contains("user_snatch"))
        {
            DataPort.activityYY.planSnatch.LoadUserSnatch(data["user_snatch"]);
        }
        if (data.Contains("user_plan_snatch"))
        {
            DataPort.activityYY.planSnatch.Load(data["user_plan_snatch"]);
        }
        if (data.Contains("user_plan_snatch_log"))
        {
            DataPort.activityYY.planSnatchLog.Load(data["user_plan_snatch_log"]);
        }
        if (data.Contains("my_plan_snatch_log"))
        {
            DataPort.activityYY.planSnatchLog.LoadMy(data["my_plan_snatch_log"]);
        }
        if (data.Contains("base_plan_shop"))
        {
            DataPort.activityYY.planShop.LoadShopBase(data["base_plan_shop"]);
        }
        if (data.Contains("user_plan_shop"))
        {
            DataPort.activityYY.planShop.LoadActivityShop(data["user_plan_shop"]);
        }
        if (data.Keys.Contains("inSignActivity"))
        {
            // inSignActivity is only ever set to true here; the value sent with the key is
            // ignored, and a reply without the key leaves the flag as it was.
            DataPort.activity.inSignActivity = true;
        }
        if (data.Contains("base_charge"))
        {
            DataPort.charge.Load(data["base_charge"]);
            // getSku is called after the charge table has been loaded, and only on replies that
            // include base_charge.
            VelvaRaSDK.Instance.getSku();
        }
        if (data.Contains("base_seven"))
        {
            DataPort.seven.LoadBaseSeven(data["base_seven"]);
        }
        if (data.Contains("user_seven"))
        {
            DataPort.seven.Load(data["user_seven"]);
        }
        if (data.Contains("user_seven_games_shop"))
        {
            DataPort.seven.LoadShop(data["user_seven_games_shop"]);
        }
        if (data.Contains("sevenActEndTime"))
        {
            // Both seven-activity times are parsed from text, so non-numeric values throw.
            DataPort.seven.sevenActEndTime = int.Parse(data["sevenActEndTime"].ToString());
        }
        if (data.Contains("sevenActAwardTime"))
        {
            DataPort.seven.sevenActAwardTime = int.Parse(data["sevenActAwardTime"].ToString());
        }
        if (data.Contains("user_newRank"))
        {
            DataPort.newRank.Load(data["user_newRank"]);
        }
        if (data.Contains("user_plan_treasure"))
        {
            DataPort.activityYY.planTreasure.Load(data["user_plan_treasure"]);
        }
        if (data.Contains("user_plan_treasure_log"))
        {
            DataPort.activityYY.planTreasureLog.Load(data["user_plan_treasure_log"]);
        }
        if (data.Contains("EggFreshTime"))
        {
            // The egg refresh time and base data are loaded before the user egg items and user egg
            // data in the same reply.
            DataPort.activityYY.gameEgg.LoadRefreshTime(data["EggFreshTime"]);
        }
        if (data.Contains("base_plan_egg"))
        {
            DataPort.activityYY.gameEgg.LoadBaseData(data["base_plan_egg"]);
        }
        if (data.Contains("user_plan_egg_item"))
        {
            DataPort.activityYY.gameEgg.LoadUserEggItem(data["user_plan_egg_item"]);
        }
        if (data.Contains("user_plan_egg"))
        {
            DataPort.activityYY.gameEgg.LoadUserData(data["user_plan_egg"]);
        }

        if (data.Contains("user_chat_guild"))
        {
            DataPort.chat.LoadGuildChatData(data["user_chat_guild"]);
        }

        if (data.Contains("user_worldboss"))
        {
            DataPort.worldBoss.LoadLog(data["user_worldboss"]);
        }
        if (data.Contains("user_worldboss_ranking"))
        {
            DataPort.worldBoss.LoadUser(data["user_worldboss_ranking"]);
        }
        if (data.Contains("user_worldboss_ranking_list"))
        {
            DataPort.worldBoss.Load(data["user_worldboss_ranking_list"]);
        }
        if (data.Contains("user_worldboss_invite"))
        {
            DataPort.worldBoss.LoadInviteLog(data["user_worldboss_invite"]);
        }
        if (data.Contains("user_worldboss_boss"))
        {
            // The boss id is parsed from the entry's text before it is passed on.
            DataPort.worldBoss.LoadBossToday((int.Parse(data["user_worldboss_boss"].ToString())));
        }
        if (data.Contains("base_shop_gm"))
        {
            DataPort.exchange.shopGM.LoadBaseData(data["base_shop_gm"]);
        }

        if (data.Contains("user_shop_gm"))
        {
            DataPort.exchange.shopGM.Load(data["user_shop_gm"]);
        }
        if (data.Contains("exchangeItem"))
        {
            // exchangeItem is loaded into the exchange store after both shopGM keys.
            DataPort.exchange.LoadExchangeItem(data["exchangeItem"]);
        }

        if (data.Contains("user7thData"))
        {
            DataPort.activityCrazy.Load7th(data["user7thData"]);
        }
        if (data.Contains("PAData"))
        {
            DataPort.activityCrazy.LoadPAData(data["PAData"]);
        }
        if (data.Contains("tipModule"))
        {
            DataPort.tipModule.Load(data["tipModule"]);
        }
        if (data.Contains("user_composite"))
        {
            DataPort.compositeP.Load(data["user_composite"]);
        }
        // kingOfBattle.Load receives the whole reply, and unlike the loads above it is called on
        // every reply that gets past the error and update-block checks.
        DataPort.kingOfBattle.Load(data);
        // Clearing the keywords here means the next reply starts with an empty keyword list, even
        // if this reply added keywords but none reached UpdateRolePet.
        DataPort.pet.KeyWordClear();
        // Reaching this point counts as success whatever keys were present, including a reply that
        // matched none of them.
        result.success = true;
        return result;
    }

    public static void Close()
    {
    }

    public void onAPIErr()
    {

    }

    /// <summary>
    /// after ignores the data and always returns true.
    /// </summary>
    public bool after(JsonData data)
    {
        //访问结束后的处理
        return true;
    }
    #region 隔离 connect & api



    /// <summary>
    /// The zh_TW language gets the LoaderHant prefab, and every other language gets the default
    /// Loader prefab. The loader field first holds the prefab and is then replaced by its instance.
    /// The instance is told to show after a delay and is kept across scene loads.
    /// </summary>
    private static void CreatLoader()
    {
        if (LanguageConfig.ID == VersionEnum.LanguageType.zh_CN)
        {
            loader = Resources.Load<GameObject>("Load/Loader");
        }
        else if (LanguageConfig.ID == VersionEnum.LanguageType.zh_TW)
        {
            loader = Resources.Load<GameObject>("Load/LoaderHant");
        }
        else
        {
            loader = Resources.Load<GameObject>("Load/Loader");
        }
        loader = GameObject.Instantiate(loader) as GameObject;
        loader.GetComponent<Loader>().setAfterTimeShow();
        GameObject.DontDestroyOnLoad(loader);
    }

    /**
     * 与服务器连接
     * */
    public static void connect(System.Action<JsonData> onConnect)
    {
        // The not-connected and timeout signals are both routed to handlers that call
        // ReConnect(false). connect differs from connectWorld only in that it logs and ignores
        // stopAll.
        SocketServer.AddHandleOnce("local_notconnect", SendNoConnect);
        SocketServer.AddHandleOnce("local_timeout", SendTimeout);
        Debug.Log("SocketServer.connect ");
        SocketServer.Init();
        SocketServer.setAPIFlow(SocketController.getInstance());
        SocketServer.Connect(GameVO.WorldIP, GameVO.WorldPort, onConnect);
    }

    public static void ensureHost(string ip, int port)
    {
        SocketServer.ensureHost(ip, port);
    }

    /**
     * 连接世界服
     * */
    public static void connectWorld(System.Action<JsonData> onConnect)
    {
        // While stopAll is set, this returns before any handler is registered, so onConnect is
        // never called.
        if (stopAll)
        {
            return;
        }
        SocketServer.AddHandleOnce("local_notconnect", SendNoConnect);
        SocketServer.AddHandleOnce("local_timeout", SendTimeout);
        SocketServer.Init();
        SocketServer.setAPIFlow(SocketController.getInstance());
        SocketServer.Connect(GameVO.WorldIP, GameVO.WorldPort, onConnect);
    }

    public static void RemoveHandle(string sig, Action<JsonData> cb)
    {
        SocketServer.RemoveHandle(sig, cb);
    }

    /**
     * 连接游戏服
     * */
    public static void connectGame(System.Action<JsonData> onConnect)
    {
        if (stopAll)
        {
            return;
        }

        // Only the game connection registers sig_boUser, so the pushed messages handled in
        // SendBoUser are set up here and not in connect or connectWorld.
        SocketServer.AddHandleOnce("sig_boUser", SendBoUser);
        SocketServer.AddHandleOnce("local_notconnect", SendNoConnect);
        SocketServer.AddHandleOnce("local_timeout", SendTimeout);
        SocketServer.Init();
        SocketServer.setAPIFlow(SocketController.getInstance());
        // If the game port equals the world port, no connection is made. A top dialog is shown
        // instead, with its cancel button hidden, an empty confirm action and back-click closing
        // turned off, and the address is logged. onConnect is never called in that branch.
        if (GameVO.Port == ServerConfig.WORLD_PORT)
        {
            //访问世界服
            TipDialogVo vo = new TipDialogVo();
            vo.content = LanguageCoverData.GetCover(115);
            vo.isAnswer = true;
            vo.enterBtnName = LanguageCoverData.GetCover(94);
            vo.isClickBackClose = false;
            vo.onEnter = () =>
            {
            };
            vo.isHidCancel = true;
            DataPort.tip.ViewDialogTop(vo);

            Debug.LogError("<color=red>Connect to :" + GameVO.IP + ":" + GameVO.Port + "</color>");
        }
        else
        {
            // Only this branch connects to the game server, using GameVO.IP and GameVO.Port rather
            // than the world address.
            SocketServer.Connect(GameVO.IP, GameVO.Port, onConnect);
        }
    }

    private static void OnConnect(JsonData jsondata)
    {
        // Deactivates the loader object directly and ignores the reply. This differs from
        // hideLoading, which hands hiding over to the Loader component.
        if (loader != null)
        {
            loader.SetActive(false);
        }
    }


    public static void showLoading()
    {
        // The first call creates the overlay. Later calls reactivate the same object and restart
        // its delayed show.
        if (loader == null)
        {
            CreatLoader();
        }
        else
        {
            // If the Loader component is missing, the exception from setAfterTimeShow is
            // swallowed, and the object has already been activated by then.
            try
            {
                loader.SetActive(true);
                loader.GetComponent<Loader>().setAfterTimeShow();
            }
            catch (Exception)
            {
            }
        }
    }


    public static void hideLoading()
    {
        // Before the first showLoading call this does nothing. Afterwards it leaves hiding to the
        // Loader component rather than deactivating the object.
        if (loader != null)
        {
            loader.GetComponent<Loader>().setLoaderHide();
        }
    }

    /**
     * 获取loading 状态，是否正在加载
     * */
    public static bool loadingStatus()
    {
        // showLoading must have run at least once before this is called, because loader is only
        // created there.
        return loader.GetComponent<Loader>().isloading;
    }

    /// <summary>
    /// 添加需要返回的dataTable
    /// </summary>
    /// <param name="db"></param>
    public static void AddGetDbData(string db)
    {
        // Names already queued are skipped, so queuing the same table twice before a request sends
        // it only once.
        if (!getDbs.Contains(db))
        {
            getDbs.Add(db);
        }
    }

    public static void AddGetDbData(List<string> dbs)
    {
        // Each entry goes through the single-name overload, so duplicates inside the list and
        // names already queued are both skipped.
        for (int i = 0, max = dbs.Count; i < max; i++)
        {
            AddGetDbData(dbs[i]);
        }
    }
    public static void AddGetDbData(string[] dbs)
    {
        for (int i = 0, max = dbs.Length; i < max; i++)
        {
            // Each entry goes through the single-name overload, so duplicates are skipped here
            // too.
            AddGetDbData(dbs[i]);
        }
    }
    /**
     * 对外提供的调用服务器api
     * */
    public static void api(APICallType callType, string api, JsonData parms, System.Action<JsonData> callback, bool show = true)
    {
        // Forwards to the string overload, passing show through as showload.
        SocketController.api(api, parms, callback, show);
    }

    public static void api(string api, JsonData parms, System.Action<JsonData> callback = null, bool showload = true)
    {
        // Forwards with no error callback, so a network failure reaches only SocketServer's own
        // handling.
        SocketController.api(api, parms, callback, null, showload);
    }
    /// <param name="api">api</param>
    /// <param name="parms">参数</param>
    /// <param name="callback">成功回调</param>
    /// <param name="errorCallBack">网络不通回调</param>
    /// <param name="show">是否显示转圈圈</param>
    public static void api(string api, JsonData parms, System.Action<JsonData> callback, System.Action<JsonData, string> errorCallBack, bool show = true)
    {
        // While stopAll is set, the call is dropped silently, neither callback runs, and any
        // queued getDbs names stay queued.
        if (stopAll)
        {
            return;
        }

        if (parms == null)
        {
            // A null parms becomes a new JsonData. A non-null parms is the caller's own object, so
            // the fields added below also appear on it.
            parms = new JsonData();
        }

        //参数示例
        parms["lang"] = (int)VersionInit.Instance.versionVo.languageType;
        // These session and client fields are written on every call and overwrite any keys of the
        // same name the caller set.
        parms["uid"] = UserVO.uid.ToString();
        parms["openid"] = UserVO.openid;
        parms["channelid"] = UserVO.channelid;
        parms["sessionkey"] = UserVO.sessionkey;
        parms["zoneid"] = UserVO.zoneid;
        parms["dsessionkey"] = UserVO.dsessionkey;
        parms["RSize"] = TimerGlobal.SEVER_TIME;
        parms["acid"] = VelvaRaSDK.SDKConnect.ACID;
        parms["channelChildid"] = VelvaRaSDK.Instance.channelChildid;
        parms["clientVersion"] = GameStartConfig.Instance.GameVersion;
        parms["currency"] = StarUtil.GetLocaleCoinMark();
        if (getDbs.Count > 0)
        {
            // The queued names are turned into one string using "," as the ToString argument, and
            // the list is emptied at once. If the call then fails, the names are not queued again.
            parms["getDbs"] = getDbs.ToArray().ToString(",");
            getDbs.Clear();
        }
        if (api == "Main.test")
        {
            // Only Main.test is signed. The signed text is uid, openid and RSize joined with no
            // separator; for example, uid 5, openid "ab" and RSize 100 give "5ab100". Both
            // signatures use that same text.
            string signStr = parms["uid"].ToString() + parms["openid"].ToString() + parms["RSize"].ToString();
            parms["_sign"] = StarUtil.Sign(signStr);
            parms["_sign2"] = StarUtil.Sign2(signStr);
        }
        SocketServer.Call(api, parms, callback, errorCallBack);

    }


    //无connect而直接发送协议
    public static void api2(string api, JsonData parms, System.Action<JsonData> callback, bool show = true)
    {   
        if (stopAll)
        {
            return;
        }
        if (parms == null)
        {
            parms = new JsonData();
        }
        // api2 adds only the "1" field. None of the session fields that api adds are sent, and it
        // goes through Call2 with no error callback.
        parms["1"] = 1;

        SocketServer.Call2(api, parms, callback);
    }

    private static void SendBoUser(JsonData jsondata)
    {
        // Pushed messages without sigType are ignored. A sigType not matched by any case below
        // falls through the switch with no effect.
        if (!jsondata.Contains("sigType"))
            return;

        switch (jsondata["sigType"].ToString())
        {
            case "Chat":
                // ChatType goes through LitJson's explicit string cast, so it must be a JSON
                // string. A chat message can also carry activeCodeInfo, which is added as a note
                // the same way it is in before.
                DataPort.chat.Received((string)jsondata["ChatType"], jsondata);
                if (jsondata.Contains("activeCodeInfo"))
                {
                    DataPort.note.AddNote(jsondata["activeCodeInfo"]);
                }
                break;
            case "evict":  //被踢出占领行动
                // The guild store is given null, which is how an eviction is applied.
                DataPort.guild.LoadOutGuild(null);//被踢了
                break;
            case "GuildFight":
                DataPort.guildFight.LoadRadioData(jsondata);
                break;
            case "remindBoss":
                // remindBoss only refreshes the user data from the updateUser entry it carries.
                DataPort.user.Load(jsondata["updateUser"]);
                break;
            case "Wheel":
                // The wheel log entry is inserted with true and LuckGameLogType.ALL.
                DataPort.activityYY.planLuckGameLog.InsertData(jsondata["wheel_log"], true, LuckGameLogType.ALL);
                break;
            case "flower999":
                DataPort.social.CreateFlower999Tip(jsondata);
                break;
            case "syserr":
                // A pushed syserr and an unline message both show a system error whose confirm
                // quits the application. This differs from a syserr inside an API reply, which
                // uses Options.logOut.
                DataPort.tip.ViewSysErr(jsondata["syserr"].ToString(), () =>
                {

                    Application.Quit();
                });
                break;
            case "unline":
                DataPort.tip.ViewSysErr(jsondata["info"].ToString(), () =>
                {
                    Application.Quit();
                });
                break;
        }
    }

    private static void SendNoConnect(JsonData jsondata)
    {
        // Not-connected and timeout signals are handled the same way, with ReConnect(false).
        SocketServer.ReConnect(false);
    }

    private static void SendTimeout(JsonData jsondata)
    {
        SocketServer.ReConnect(false);
    }

    /// <summary>
    /// 提示当前网络走丢了
    /// </summary>
    public static void showNetError()
    {
        // Shows nothing itself; it only starts the same ReConnect(false) used for the
        // not-connected and timeout signals.
        SocketServer.ReConnect(false);
    }

    public static bool connected()
    {
        return SocketServer.connected;
    }

    private static void Reconnect()
    {
        // Only resets SocketServer; unlike Reset it does not clear stopAll.
        SocketServer.Reset();
    }
    #endregion

    #region 随机加载的tip内容
    public static void ClearLoadInfo()
    {
        // Dropping the cached list makes the next initLoadTip query the base_loadInfo table again.
        listLoadInfo = null;
    }
    public static void initLoadTip()
    {
        // The table is read once and cached, so level changes take effect on later calls without
        // another query.
        if (listLoadInfo == null)
            listLoadInfo = DBManager.I.DBH.SelectDB<Base_loadInfo>("base_loadInfo", "1", string.Empty);
        List<string> infoList = new List<string>();
        int length = listLoadInfo.Count;
        // Before user data exists, the level counts as 1, so only tips with an openLv of 1 or
        // lower are included.
        int level = DataPort.user.data != null ? DataPort.user.data.lv : 1;
        for (int i = 0; i < length; i++)
        {
            if (level >= listLoadInfo[i].openLv)
            {
                // Tips that contain this fixed phrase have it removed, and the rest of the tip
                // text is kept.
                if (listLoadInfo[i].info.Contains("来到圣剑守护的世界"))
                    infoList.Add(listLoadInfo[i].info.Replace("来到圣剑守护的世界", string.Empty));
                else
                    infoList.Add(listLoadInfo[i].info);
            }
		}
        // The tip array is replaced as a whole on each call. If no tip qualifies, it becomes an
        // empty array.
        LoadProgressUI.loadTip = infoList.ToArray();
	}
	#endregion

}
