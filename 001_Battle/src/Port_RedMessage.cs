/*
 * Computes and broadcasts red-dot badge states for UI nodes named by slash-separated paths such as
 * "menu/social/flowerRecord/page1". Each node has an updater that derives its state from game
 * data, from server flags (GetRedStatus over the user's ListReds) or from sticky inputs in
 * dicOneHasRed. The updater stores the state in dicHasRed through HandlerNewDic and invokes the
 * matching delegate on the RedMessageAction, which views join or leave through
 * HandlerNodeListener. Parent nodes aggregate by scanning dicHasRed for keys that contain their
 * own path plus "/", so callers refresh children before parents, as UpdateAll and the event
 * handlers do. Some flags persist per user in PlayerPrefs under "uid:type:data" keys, and per-day
 * entries use dayZero as the data part. The constructor hooks data-port events, init() loads
 * stored flags and starts the timer once a user exists, UpdateMessageByName refreshes single
 * nodes, and Destroy unhooks and clears the state.
 */
using GM;
using DB;
using LitJson;
using SimpleSQL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Implements the port lifecycle: Pause and Resume bracket a suspension, and Destroy tears the
/// instance down. The constructor alone does not make the badges live, because UpdateMessageByName
/// does nothing until init() has completed.
/// </summary>
public class Port_RedMessage : IPort
{

    /// <summary>
    /// Master switch checked by UpdateMessageByName and UpdateAll, both of which return without
    /// touching state when it is false. Updater methods called directly, such as from the timer
    /// callbacks, do not consult it.
    /// </summary>
    public bool isOpen = true;

    public static int i = -1;

    public Dictionary<string, Dictionary<string, int>> dicTotal;
    /// <summary>
    /// Computed state per node key, written by the updaters through HandlerNewDic with type 0. Only
    /// the value 1 (RED_HAS) counts as red. Some updaters store 0 and others store -1 for "not
    /// red", so code reading this map must compare with RED_HAS and must not test for nonzero.
    /// </summary>
    public Dictionary<string, int> dicHasRed = new Dictionary<string, int>();
    /// <summary>
    /// Sticky inputs that outlive a single recompute: server pushes, click handlers and values
    /// loaded from PlayerPrefs in init() land here, and updaters such as the chat, shop, guide and
    /// limit-gift ones read them to decide their dicHasRed value. Written through HandlerNewDic
    /// with type 1, SetPointerDownActive and SetDicOneHasRed.
    /// </summary>
    public Dictionary<string, int> dicOneHasRed = new Dictionary<string, int>();

    public List<ReadMessageNode> listReadMessageNode = new List<ReadMessageNode>();


    /// <summary>
    /// Badge value meaning "show the dot"; comparisons throughout the class test equality with this
    /// constant, so any other stored value, including -1, reads as not red.
    /// </summary>
    public const int RED_HAS = 1;
    public const int RED_NON_HAS = 0;

    /// <summary>
    /// Set at the very end of init(); it stops init() from running twice and keeps
    /// UpdateMessageByName inert until setup finishes. Destroy does not reset it, so a destroyed
    /// instance never re-runs init().
    /// </summary>
    bool isInit;
    /// <summary>
    /// Holds one Action&lt;bool, int&gt; delegate per node; updaters invoke them with the red state
    /// and -1, and HandlerNodeListener adds or removes view callbacks on them.
    /// </summary>
    RedMessageAction rma;
    /// <summary>
    /// Offsets from dayZero, in the same units as curServerTime. The silver-shop updater marks the
    /// shop as refreshed when the current offset lies within 1 of an entry.
    /// </summary>
    int[] SilverRefresh = new int[] { 32400, 43200, 54000, 64800, 75600 };
    /// <summary>
    /// Same offsets, used by the ladder-shop updater with the same within-1 test.
    /// </summary>
    int[] LadderRefresh = new int[] { 32400, 43200, 54000, 64800, 75600 };
    int[] ActivityCopyRefresh = new int[] { 1 };
    int[] ActivityActionRefresh = new int[] { 1 };
    int[] maidRefresh = new int[] { 1 };
    int[] rideRefresh = new int[] { 1 };
    /// <summary>
    /// Schedule for the shared "RedMessage_Total" timer. With the single offset 1,
    /// GetLeasetTargetTime always aims the next run at 1 unit past the next dayZero.
    /// </summary>
    int[] totalRefresh = new int[] { 1 };
    /// <summary>
    /// Offset list for the rank-list updater; the single entry 1 matches the moment the total timer
    /// is aimed at, and the updater tests it with the same within-1 window.
    /// </summary>
    int[] activityNewRankListRefresh = new int[] { 1 };
    /// <summary>
    /// Offset list for the guide-strengthen updater, tested the same way as
    /// activityNewRankListRefresh.
    /// </summary>
    int[] strengthenRefresh = new int[] { 1 };
    /// <summary>
    /// Scratch list reused by UpdateRoleEquipStoneRedMessage and cleared before each fill, so it
    /// only holds the gem types of the equipment being checked.
    /// </summary>
    List<int> checkType = new List<int>();
    /// <summary>
    /// Scratch list of gem types already socketed in one god slot, cleared and refilled by each
    /// call to the string overload of CheckForHeroGemRedMessage.
    /// </summary>
    List<int> heroType = new List<int>();
    bool isListener;
    /// <summary>
    /// Snapshot values written by Pause. BeforeFightGameTime is the server time and
    /// BeforeDayZeroTime the day start at the moment of pausing, so their difference is the time of
    /// day of the pause.
    /// </summary>
    int BeforeDayZeroTime = -1;
    int BeforeFightGameTime = -1;
    int BeforeNextDayZeroTime = -1;

    int[] worldBoss = new int[2];

    public bool firstWorldBossInit = false;
    public bool firstWorldBossHasData = false;

    bool roleCanStudy = false;
    bool roleAllSkillTop = false;
    int overTime = -1;

    int[] equipLvRange = new int[] { 20, 30, 40, GameConfig.PET_LV_MAX };
    int[] equipNeedRange = new int[] { 6, 12, 18, 24 };

    /// <summary>
    /// Timestamp for the luck-money node. The values -1 and 0 mean no pending time; any other value
    /// turns the node red once curServerTime reaches it. Destroy resets it to -1.
    /// </summary>
    public int bankTime = -1;

    public Port_RedMessage()
    {
        // Init must run before initAction so that the delegate holder exists when view callbacks
        // or updaters reach rma. Event ports that are still null at construction time are simply
        // not hooked.
        rma = new RedMessageAction();
        rma.Init();
        initAction();
    }

    public void Pause()
    {
        // Snapshot used by the resume logic; the next day start is derived by adding 86400, one
        // day in seconds, the same span GetLeasetTargetTime writes as 1 * 24 * 60 * 60.
        BeforeFightGameTime = Singleton.Instance.curServerTime;
        BeforeDayZeroTime = Singleton.Instance.dayZero;
        BeforeNextDayZeroTime = BeforeDayZeroTime + 86400;
    }

    public void Resume()
    {
        // isListener is private and only ever set to true, so after the first Resume the check is
        // a no-op; ResuemListener runs on every Resume.
        if (!isListener)
        {
            isListener = true;
        }
        ResuemListener();
    }

    private void ResuemListener()
    {
        int curTime = Singleton.Instance.curServerTime;
        int leastTime = curTime - BeforeFightGameTime;
        //处理监视刷新
        {
            int refreshShopSilver = -1;
            for (int i = 0; i < SilverRefresh.Length; ++i)
            {
                if (SilverRefresh[i] >= (BeforeFightGameTime - BeforeDayZeroTime))
                {
                    refreshShopSilver = SilverRefresh[i];
                    break;
                }
            }
            if (leastTime >= refreshShopSilver)
            {
            }
        }

    }

    /// <summary>
    /// Hooks data-port events to the handlers below. Each port is null-checked, so a port created
    /// after this constructor runs receives no subscription from here. Destroy removes these
    /// handlers again, checking each event before removing.
    /// </summary>
    private void initAction()
    {
        if (DataPort.chat != null)
        {
            DataPort.chat.MyReceived += onRecieveChatNotice;
        }
        if (DataPort.title != null)
        {
            DataPort.title.OnReceiveTitle += onUpdateTitleRec;
        }

        if (DataPort.mail != null)
        {
            DataPort.mail.actionGetMailPrize += OnRecieveMail;
        }
        if (DataPort.equip != null)
        {
            DataPort.equip.OnValueChange += onUpdateEquip;
        }
        if (DataPort.pet != null)
        {
            DataPort.pet.onValueChanged += OnUpdateRole;
            DataPort.pet.onUpdateUserFightPower += onUpdateUserFightPower;
        }
        if (DataPort.chat != null)
        {
            DataPort.chat.onReceivedFlower += onUpdateReceiveFlower;
        }
        // The private chat subscription is guarded on the chat port like the others.
        if (DataPort.chat != null)
        {
            DataPort.chat.onReceivedPrivate += onUpdateReceiveChatPrivte;
        }
        if (DataPort.user != null)
        {
            DataPort.user.onValueChanged += onUpdateChatGuild;
        }
        if (DataPort.newRank != null)
        {
            DataPort.newRank.OnValueChange += OnUpdateNewRank;
        }
    }

    /// <summary>
    /// A rank change refreshes the rank-list node first and then its ancestors, so each parent's
    /// prefix scan sees the child's new value.
    /// </summary>
    private void OnUpdateNewRank(User_newRank obj)
    {
        UpdateMessageByName("activity/new/rankList");
        UpdateMessageByName("activity/new");
        UpdateMessageByName("activity");
    }

    /// <summary>
    /// Any fight-power change re-evaluates the strengthen guide badge; the heavy lifting happens in
    /// UpdateGuideStrengthenRedMessage.
    /// </summary>
    private void onUpdateUserFightPower()
    {
        UpdateMessageByName("guideStrengthen");
    }

    /// <summary>
    /// Hooked in init() on the user object's daily-mission event; refreshes today's missions, then
    /// the mission aggregate.
    /// </summary>
    private void OnUpdateMissionDaily()
    {
        UpdateMessageByName("mission/today");
        UpdateMessageByName("mission");
    }

    /// <summary>
    /// Any user value change re-reads the guild-boss flag (user.hitBoss) and then the chat
    /// aggregate that includes it.
    /// </summary>
    private void onUpdateChatGuild(User obj)
    {
        UpdateMessageByName("chat/guildBoss");
        UpdateMessageByName("chat");
    }

    /// <summary>
    /// Only the payloads "1" and "99" act: each sets the sticky flag for its flower-record page and
    /// refreshes the record list, social and menu aggregates in child-to-parent order. Any other
    /// payload is ignored.
    /// </summary>
    private void onUpdateReceiveFlower(string value)
    {
        if (value == "1")
        {
            HandlerNewDic("menu/social/flowerRecord/page1", 1, 1);
            UpdateMessageByName("menu/social/flowerRecord");
            UpdateMessageByName("menu/social");
            UpdateMessageByName("menu");
        }
        else if (value == "99")
        {
            HandlerNewDic("menu/social/flowerRecord/page99", 1, 1);
            UpdateMessageByName("menu/social/flowerRecord");
            UpdateMessageByName("menu/social");
            UpdateMessageByName("menu");
        }
    }

    /// <summary>
    /// Only changes to the player's own role pet matter; heroes are ignored. The role subtree is
    /// refreshed leaf by leaf, and "role" comes last because its aggregate scans every "role/" key.
    /// </summary>
    private void OnUpdateRole(User_pet up)
    {
        if (up.IsRole())
        {
            UpdateMessageByName("role/property/title");
            UpdateMessageByName("role/upgradeSkill/study");
            UpdateMessageByName("role/upgradeSkill/time");
            UpdateMessageByName("role/upgradeSkill");
            UpdateMessageByName("role/property/grow");
            UpdateMessageByName("role/property");

            UpdateMessageByName("role/equip");
            UpdateMessageByName("role/equip/strengthen");
            UpdateMessageByName("role/equip/refine");
            UpdateMessageByName("role/equip/stone");
            UpdateMessageByName("role");
        }
    }

    /// <summary>
    /// Public entry for skill changes: recomputes the two skill leaves, the skill aggregate and
    /// then the role aggregate.
    /// </summary>
    public void OnSkillUpdate()
    {
        UpdateMessageByName("role/upgradeSkill/study");
        UpdateMessageByName("role/upgradeSkill/time");
        UpdateMessageByName("role/upgradeSkill");
        UpdateMessageByName("role");
    }

    /// <summary>
    /// Refreshes the mail node and the menu aggregate after a mail prize is taken.
    /// </summary>
    private void OnRecieveMail()
    {
        UpdateMessageByName("menu/mail");
        UpdateMessageByName("menu");
    }

    /// <summary>
    /// Persists a title badge keyed by the title id. Type 1 titles go under "role/property/title"
    /// and type 2 under "menu/title/flower"; other types and unknown ids write nothing. Example:
    /// uid 42 and id 7 give the PlayerPrefs key "42:role/property/title:7". It does not refresh any
    /// node.
    /// </summary>
    public void onUpdateTitle(int id, int value = 0)
    {
        Base_title bt = DataPort.title.GetBaseTitle.Find(d => d.id == id);
        if (bt != null)
        {
            if (bt.type == 1)
            {
                int uid = DataPort.user.GetUser().uid;
                SaveRedRecord(uid.ToString(), "role/property/title", id.ToString(), value);
            }
            else if (bt.type == 2)
            {
                int uid = DataPort.user.GetUser().uid;
                SaveRedRecord(uid.ToString(), "menu/title/flower", id.ToString(), value);
            }
        }
    }

    /// <summary>
    /// Stores the title badge under the key with empty data, for example "42:role/property/title:".
    /// UpdateRoleTitleReadMessage and UpdateMenuTitleFlowerRedMessage read that key, so a value of
    /// 1 shows the dot on their next run and 0 clears it. The display is not refreshed here.
    /// </summary>
    public void onUpdateTitleRec(string type = "role/property/title", int value = 0)
    {
        int uid = DataPort.user.GetUser().uid;
        SaveRedRecord(uid.ToString(), type, string.Empty, value);
    }

    /// <summary>
    /// For system or private messages, SetPointerDownActive fires the child delegate with true and
    /// stores a sticky 1. The child updater then copies that into dicHasRed, and the chat aggregate
    /// runs last for every notice type.
    /// </summary>
    private void onRecieveChatNotice(string type)
    {
        if (type == "sysChat")
        {
            SetPointerDownActive("chat/sys", true);
            UpdateChatSysRedMessage();
        }
        else if (type == "privateChat")
        {
            SetPointerDownActive("chat/private", true);
            UpdateChatPrivateRedMessage();
        }
        UpdateChatReadMessage();
    }

    /// <summary>
    /// Mirrors the sticky "chat/private" flag into dicHasRed. Any positive value counts as red. The
    /// callback receives the computed flag and does not re-read the map.
    /// </summary>
    private void UpdateChatPrivateRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.l聊天))
        {
            return;
        }
        string key = "chat/private";
        bool isRed = false;
        if (dicOneHasRed.ContainsKey(key) && dicOneHasRed[key] > 0)
        {
            isRed = true;
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onChatPrivateNew != null)
        {
            rma.onChatPrivateNew(isRed, -1);
        }
    }

    /// <summary>
    /// Unlike the private-chat updater, this one requires the sticky value to equal RED_HAS
    /// exactly, so a stored 2 would not show the system-chat dot.
    /// </summary>
    private void UpdateChatSysRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.l聊天))
        {
            return;
        }
        int result = -1;
        string keyName = "chat/sys";
        if (dicOneHasRed.ContainsKey(keyName) && dicOneHasRed[keyName] == RED_HAS)
        {
            result = 1;
        }
        HandlerNewDic(keyName, result != -1 ? 1 : 0);
        if (rma.onChatSysNew != null)
        {
            rma.onChatSysNew(dicHasRed[keyName] == RED_HAS ? true : false, -1);
        }
    }


    /// <summary>
    /// Pushes v straight to the node's delegate without recomputing, then records v as the node's
    /// sticky flag. Updaters that read dicOneHasRed for that node will therefore agree with what
    /// was just shown.
    /// </summary>
    public void SetPointerDownActive(string name, bool v)
    {
        switch (name)
        {
            case "menu/mail":
                if (rma.onMailNew != null)
                {
                    rma.onMailNew(v, -1);
                }
                break;
            case "card/equip":
                if (rma.onCardEquipNew != null)
                {
                    rma.onCardEquipNew(v, -1);
                }
                break;
            case "card/hero":
                if (rma.onCardHeroNew != null)
                {
                    rma.onCardHeroNew(v, -1);
                }
                break;
            case "ladder/record":
                if (rma.onLadderRecordNew != null)
                {
                    rma.onLadderRecordNew(v, -1);
                }
                break;
            case "activity/new/luckMoney":
                if (rma.onActivityNewLuckMoneyNew != null)
                {
                    rma.onActivityNewLuckMoneyNew(v, -1);
                }
                break;
            case "chat/sys":
                if (rma.onChatSysNew != null)
                {
                    rma.onChatSysNew(v, -1);
                }
                break;
            case "chat/private":
                if (rma.onChatPrivateNew != null)
                {
                    rma.onChatPrivateNew(v, -1);
                }
                break;
            case "activity/new/powerGift":
                if (rma.onActivityNewPowerGiftNew != null)
                {
                    rma.onActivityNewPowerGiftNew(v, -1);
                }
                break;
            case "maid/out/record":
                if (rma.onMaidOutRecordNew != null)
                {
                    rma.onMaidOutRecordNew(v, -1);
                }
                break;
            case "menu/social/flowerRecord/page99":
                if (rma.onMenuSoicalFlowerRecordPage99New != null)
                {
                    rma.onMenuSoicalFlowerRecordPage99New(v, -1);
                }
                break;
            case "guild/game/guess":
                if (rma.onGuildGameGuessNew != null)
                {
                    rma.onGuildGameGuessNew(v, -1);
                }
                break;
            case "activity/new/rankList":
                if (rma.onActivityNewLimitTimeActivityNew != null)
                {
                }
                break;
        }

        // Runs for every name, including names with no case above, and the indexer adds the key if
        // it is missing.
        dicOneHasRed[name] = v ? RED_HAS : RED_NON_HAS;
    }

    /// <summary>
    /// Refreshes the activity leaves first, then "activity/new", then the plan children and
    /// "activity/plan", and finally "activity". The calls go through DataPort.redMessage, not
    /// directly through this instance.
    /// </summary>
    internal void UpdateActivityPanel()
    {

        DataPort.redMessage.UpdateMessageByName("activity/new/limitTimeActivity");
        DataPort.redMessage.UpdateMessageByName("activity/new/serverSign");
        DataPort.redMessage.UpdateMessageByName("activity/new/addCharge");
        DataPort.redMessage.UpdateMessageByName("activity/new/addCost");
        DataPort.redMessage.UpdateMessageByName("activity/new/luckMoney");
        DataPort.redMessage.UpdateMessageByName("activity/new/powerGift");

        DataPort.redMessage.UpdateMessageByName("activity/new/limitBuy");
        DataPort.redMessage.UpdateMessageByName("activity/new/onePieceBuy");
        DataPort.redMessage.UpdateMessageByName("activity/new/moneyBowl");

        DataPort.redMessage.UpdateMessageByName("activity/new");

        DataPort.redMessage.UpdateMessageByName("activity/plan/daySign");
        DataPort.redMessage.UpdateMessageByName("activity/new/rankList");
        DataPort.redMessage.UpdateMessageByName("activity/new/puzzle");
        DataPort.redMessage.UpdateMessageByName("activity/plan");
        DataPort.redMessage.UpdateMessageByName("activity");
    }

    /// <summary>
    /// Only overwrites keys that already exist; a name never registered is ignored. HandlerNewDic,
    /// by contrast, adds missing keys.
    /// </summary>
    public void SetDicOneHasRed(string name, int value)
    {
        if (dicOneHasRed.ContainsKey(name))
        {
            dicOneHasRed[name] = value;
        }
    }

    /// <summary>
    /// Fires the node's delegate with v. For most cases it also resets the persisted record with
    /// empty data to 0; "menu/title/flower" is the exception. Example: after this runs for
    /// "shop/silver", the next init() reads 0, GetRed gives 0, and the shop starts unmarked.
    /// </summary>
    public void SetPointerDownOneActive(string name, bool v)
    {
        switch (name)
        {
            case "shop/ladder":
                if (rma.onShopLadderNew != null)
                {
                    rma.onShopLadderNew(v, -1);
                }
                SaveRedRecord(DataPort.user.GetUser().uid.ToString(), "shop/ladder", string.Empty, 0);
                break;
            case "shop/silver":
                if (rma.onShopSilverNew != null)
                {
                    rma.onShopSilverNew(v, -1);
                }
                SaveRedRecord(DataPort.user.GetUser().uid.ToString(), "shop/silver", string.Empty, 0);
                break;
            case "activity/new/powerGift":
                if (rma.onActivityNewPowerGiftNew != null)
                {
                    rma.onActivityNewPowerGiftNew(v, -1);
                }
                SaveRedRecord(DataPort.user.GetUser().uid.ToString(), "activity/new/powerGift", string.Empty, 0);
                break;
            case "copyAct":
                if (rma.onCopyActNew != null)
                {
                    rma.onCopyActNew(v, -1);
                }
                SaveRedRecord(DataPort.user.GetUser().uid.ToString(), "copyAct", string.Empty, 0);
                break;
            case "menu/title/flower":
                if (rma.onMenuTitleFlowerNew != null)
                {
                    rma.onMenuTitleFlowerNew(v, -1);
                }
                break;
            case "firstCharge":
                if (rma.onActivityNewNew != null)
                {
                    rma.onActivityNewNew(v, -1);
                }
                SaveRedRecord(DataPort.user.GetUser().uid.ToString(), "firstCharge", string.Empty, 0);
                break;
            case "actSeven":
                if (rma.OnActSevenNew != null)
                {
                    rma.OnActSevenNew(v, -1);
                }
                SaveRedRecord(DataPort.user.GetUser().uid.ToString(), "actSeven", string.Empty, 0);
                break;
            case "guideStrengthen":
                if (rma.onGuideStrengthenNew != null)
                {
                    rma.onGuideStrengthenNew(v, -1);
                }
                SaveRedRecord(DataPort.user.GetUser().uid.ToString(), "guideStrengthen", string.Empty, 0);
                break;
        }

        // Writes the computed map directly for any name, but refreshes no parent; aggregates pick
        // the change up on their next recompute.
        dicHasRed[name] = v ? RED_HAS : RED_NON_HAS;

    }

    /// <summary>
    /// Handles a tap on a badge. Daily nodes save 0 under today's dayZero key, so they stay clear
    /// until dayZero changes and init() seeds a fresh 1. Guild-chat aliases, world-boss entries and
    /// the limit gift clear their flags and refresh their chains. Names without a case do nothing.
    /// </summary>
    public void OnRedNodeClick(string name, string data = "")
    {
        switch (name)
        {
            case "firstCharge":
                SaveRedRecord(DataPort.user.GetUser().uid.ToString(), "firstCharge", Singleton.Instance.dayZero.ToString(), 0);
                UpdateMessageByName("firstCharge");
                break;
            case "actSeven":
                SaveRedRecord(DataPort.user.GetUser().uid.ToString(), "actSeven", Singleton.Instance.dayZero.ToString(), 0);
                UpdateMessageByName("actSeven");
                break;
            // The three aliases share one behaviour: both sticky chat flags are cleared before the
            // leaf, the two chat aggregates and the guild aggregate are recomputed.
            case "guild/chat":
            case "chat/guild":
            case "guild/chat/gline":
                HandlerNewDic("guild/chat/gline", 0, 1);
                HandlerNewDic("chat/guild", 0, 1);
                UpdateMessageByName("guild/chat/gline");
                UpdateMessageByName("chat");
                UpdateMessageByName("guild/chat");
                UpdateMessageByName("guild");
                break;
            case "mission/buyBack":
                SaveRedRecord(DataPort.user.GetUser().uid.ToString(), "mission/buyBack", Singleton.Instance.dayZero.ToString(), 0);
                UpdateMessageByName("mission/buyBack");
                UpdateMessageByName("mission");
                break;
            case "copyAct/worldBoss/apply/battle":
            case "copyAct/worldBoss/apply/record":
                // Clears the matching worldBoss entry, then refreshes the tapped leaf and every
                // ancestor up to "copyAct".
                if (name == "copyAct/worldBoss/apply/battle")
                {
                    worldBoss[0] = 0;
                }
                else if (name == "copyAct/worldBoss/apply/record")
                {
                    worldBoss[1] = 0;
                }
                UpdateMessageByName(name);
                UpdateMessageByName("copyAct/worldBoss/apply");
                UpdateMessageByName("copyAct/worldBoss/times");
                UpdateMessageByName("copyAct/worldBoss");
                UpdateMessageByName("copyAct");
                break;
            case "limitGift":
                HandlerNewDic("limitGift", 0, 1);
                UpdateMessageByName("limitGift");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Requires DataPort.user to hold a user, because uid is read without a null check. Stored
    /// records are loaded into sticky flags for open features and today's daily records are seeded.
    /// It then starts the timer, subscribes to user, chat and limit-gift events and applies the
    /// server flag list.
    /// </summary>
    public void init()
    {
        if (!isInit)
        {
            #region 读取不依赖于服务器的红点信息

            int uid = DataPort.user.GetUser().uid;
            int rs = 0;
            if (IsEnoughLvOpen(BtnFuncCellType.j竞技商店))
            {
                // Converts the stored value through GetRed. Example: a stored 1 makes the sticky
                // flag 1, so the ladder-shop updater shows red; a missing record reads -1, maps to
                // 0, and leaves the shop unmarked.
                rs = ReadRedRecord(uid.ToString(), "shop/ladder", string.Empty);
                HandlerNewDic("shop/ladder", GetRed(rs), 1);
            }


            if (IsEnoughLvOpen(BtnFuncCellType.j晶石商店))
            {
                rs = ReadRedRecord(uid.ToString(), "shop/silver", string.Empty);
                HandlerNewDic("shop/silver", GetRed(rs), 1);
            }

            if (IsEnoughLvOpen(BtnFuncCellType.s首充))
            {
                // Per-day seed: the record key includes today's dayZero, so the first init() of a
                // new day finds -1 and writes 1, which the first-charge updater reads as red until
                // OnRedNodeClick stores 0 under the same key.
                rs = ReadRedRecord(uid.ToString(), "firstCharge", Singleton.Instance.dayZero.ToString());
                if (rs == -1)
                {
                    SaveRedRecord(uid.ToString(), "firstCharge", Singleton.Instance.dayZero.ToString(), 1);
                }
            }

            // The buy-back record is seeded the same way, with no feature check;
            // UpdateMissionReBuyReadMessage also requires a buy-back to exist before it shows red.
            rs = ReadRedRecord(uid.ToString(), "mission/buyBack", Singleton.Instance.dayZero.ToString());
            if (rs == -1)
            {
                SaveRedRecord(uid.ToString(), "mission/buyBack", Singleton.Instance.dayZero.ToString(), 1);
            }
            rs = ReadRedRecord(uid.ToString(), "actSeven", Singleton.Instance.dayZero.ToString());
            if (rs == -1)
            {
                SaveRedRecord(uid.ToString(), "actSeven", Singleton.Instance.dayZero.ToString(), 1);
            }
            // The copyAct record is read regardless of the feature, but only stored as a sticky
            // flag when the feature is open.
            rs = ReadRedRecord(uid.ToString(), "copyAct", string.Empty);
            if (IsEnoughLvOpen(BtnFuncCellType.t特惠))
            {
                HandlerNewDic("copyAct", GetRed(rs), 1);
            }
            if (IsEnoughLvOpen(BtnFuncCellType.b变强指南))
            {
                rs = ReadRedRecord(uid.ToString(), "guideStrengthen", string.Empty);
                HandlerNewDic("guideStrengthen", GetRed(rs), 1);
            }
            // 定时
            initAllUpdateTimerData(null, null);

            // Title record: 1 marks the node red in dicHasRed (HandlerNewDic defaults to type 0).
            // -1 means never saved, and 0 is written so later reads are explicit. An existing 0 is
            // left alone.
            rs = ReadRedRecord(uid.ToString(), "role/property/title", string.Empty);
            if (rs == 1)
            {
                if (IsEnoughLvOpen(BtnFuncCellType.c称号))
                {
                    HandlerNewDic("role/property/title", GetRed(rs));
                }
            }
            else if (rs == -1)
            {
                if (IsEnoughLvOpen(BtnFuncCellType.c称号))
                {
                    SaveRedRecord(uid.ToString(), "role/property/title", string.Empty, 0);
                }
            }
            // Same three-way handling for the flower title record.
            rs = ReadRedRecord(uid.ToString(), "menu/title/flower", string.Empty);
            if (rs == 1)
            {
                if (IsEnoughLvOpen(BtnFuncCellType.c称号))
                {
                    HandlerNewDic("menu/title/flower", GetRed(rs));
                }
            }
            else if (rs == -1)
            {
                if (IsEnoughLvOpen(BtnFuncCellType.c称号))
                {
                    SaveRedRecord(uid.ToString(), "menu/title/flower", string.Empty, 0);
                }

            }

            //每次刷新客户端的时候检查公会聊天是否有数据
            if (IsEnoughLvOpen(BtnFuncCellType.g公会) && DataPort.chat.guildChat != null && DataPort.chat.guildChat.Count > 0)
            {
                // Existing guild chat messages at startup raise the sticky guild-line flag, so the
                // guild chat badge shows until the user opens it.
                HandlerNewDic("guild/chat/gline", 1, 1);
            }
            // Any pending login entries for the limit gift raise its sticky flag.
            if (DataPort.limitGift.loginRed.Count > 0)
            {
                HandlerNewDic("limitGift", 1, 1);
            }
            #endregion END
            // These events belong to the user object returned now. Destroy unsubscribes from
            // whatever user object GetUser returns at that time.
            DataPort.user.GetUser().OnRedDataNew += SetFirstRedActiveDic;
            DataPort.user.GetUser().OnMissionDailyNew += OnUpdateMissionDaily;
            DataPort.user.GetUser().OnRMBNew += OnUserRMBNew;

            DataPort.chat.onReceivedGuild += onReceiveGuild;
            DataPort.limitGift.OnNewChargeCallBack += OnLimitGiftNew;

            // Applies the server flag list; because isInit is still false, the node refreshes
            // inside SetFirstActive return early and only the sticky flags stored there take
            // effect.
            FirstRequest();

            // Set last so that a failure earlier in the method leaves init() runnable again.
            isInit = true;
        }
    }

    /// <summary>
    /// Keys use the same index scheme as the server list handled by SetRed. A value of 1 means red,
    /// and any other value clears. Indices without a case in SetRed are ignored.
    /// </summary>
    private void SetFirstRedActiveDic(Dictionary<int, int> obj)
    {
        foreach (int key in obj.Keys)
        {
            SetRed(key, obj[key] == 1 ? true : false);
        }
    }

    /// <summary>
    /// A new charge callback raises the sticky limit-gift flag and recomputes the node at once.
    /// </summary>
    private void OnLimitGiftNew()
    {
        HandlerNewDic("limitGift", 1, 1);
        UpdateMessageByName("limitGift");
    }

    /// <summary>
    /// The message arguments are ignored; any guild message raises the sticky guild-line flag and
    /// refreshes the leaf, both guild and chat aliases and their aggregates.
    /// </summary>
    private void onReceiveGuild(string v1, string v2, int v3)
    {
        HandlerNewDic("guild/chat/gline", 1, 1);
        UpdateMessageByName("guild/chat/gline");
        UpdateMessageByName("guild/chat");
        UpdateMessageByName("chat/guild");
        UpdateMessageByName("chat");
        UpdateMessageByName("guild");
    }

    /// <summary>
    /// A currency or charge change can flip the first-charge badge, so it is recomputed.
    /// </summary>
    private void OnUserRMBNew()
    {
        UpdateMessageByName("firstCharge");
    }

    private void FirstRequest()
    {
        if (DataPort.user.GetUser() != null)
        {
            // ListReds is the same server flag list GetRedStatus indexes into; each entry is
            // applied through SetRed by position.
            SetFirstRedActive(DataPort.user.GetUser().ListReds);
        }
    }

    /// <summary>
    /// Maid leaves are recomputed first, then the maid aggregate, which writes "role/maid" and
    /// "menu/maid"; the role and menu aggregates run last so they see those two keys.
    /// </summary>
    private void TimerUpdateMaid(float obj)
    {
        UpdateMaidOutGetAwardsRedMessage();
        UpdateMaidOutOneKeyRedMessage();
        UpdateMaidOutRedMessage();
        UpdateMaidReadMessage();
        UpdateRoleReadMessage();
        UpdateMenuReadMessage();
    }

    /// <summary>
    /// Maps a stored record to a badge value. 0 and -1 (missing) give 0, 1 gives 1, and any other
    /// value keeps the default 1. Example: a stored 2 yields 1.
    /// </summary>
    private int GetRed(int value)
    {
        int result = 1;
        switch (value)
        {
            case 0:
                result = 0;
                break;
            case 1:
                result = 1;
                break;
            case -1:
                result = 0;
                break;
        }
        return result;
    }


    /// <summary>
    /// 读取Red记录char
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="type"></param>
    public int ReadRedRecord(string uid, string type, string data)
    {
        // Key layout is uid, type and data joined with ":". Example: uid 42, "shop/ladder" and
        // empty data give "42:shop/ladder:". The default -1 lets callers tell a record that was
        // never saved from a saved 0.
        return PlayerPrefs.GetInt(uid + ":" + type + ":" + data, -1);
    }

    /// <summary>
    /// 保存Red记录
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public void SaveRedRecord(string uid, string type, string data, int value)
    {
        // Writes to PlayerPrefs under the same key layout as ReadRedRecord; Unity holds the value
        // in memory until preferences are saved, on quit or through PlayerPrefs.Save.
        PlayerPrefs.SetInt(uid + ":" + type + ":" + data, value);
    }

    private void TimerUpdateRide(float time)
    {
        // Ride badges are refreshed through UpdateMessageByName, so they only change once init()
        // has finished.
        UpdateMessageByName("menu/ride/hatch");
        UpdateMessageByName("menu/ride");
        UpdateMessageByName("menu");
    }

    /// <summary>
    /// Refreshes everything the timer covers at once, then asks the global timer to call
    /// TimerUpdateAll after the delay to the next totalRefresh offset. When AddTimer reports false,
    /// this handler is removed and added again on the existing timer's end event, so at most one
    /// copy stays attached. When that event fires, this method runs again and reschedules.
    /// </summary>
    private void initAllUpdateTimerData(System.Object sender, System.Object e)
    {
        string key = "RedMessage_Total";
        TimerUpdateAll(0, key);
        int minTime = GetLeasetTargetTime(totalRefresh);
        bool status = Singleton.Instance.globalTimer.AddTimer(key, minTime, new Action<float, string>(TimerUpdateAll));
        if (!status)
        {
            Singleton.Instance.globalTimer.GetTimer(key).TimeAfterEndEvent -= initAllUpdateTimerData;
            Singleton.Instance.globalTimer.GetTimer(key).TimeAfterEndEvent += initAllUpdateTimerData;
        }
    }

    /// <summary>
    /// The key argument is the timer name. Ride, activity and guide refreshes pass through
    /// UpdateMessageByName and are gated by isInit and isOpen, while the copy and maid refreshes
    /// call their updaters directly.
    /// </summary>
    private void TimerUpdateAll(float time, string key)
    {
        TimerUpdateRide(time);
        TimerUpdateCopy(time);
        TimerUpdateActivity(time);
        TimerUpdateMaid(time);
        TimeerUpdateGuideStrengthen(time);
    }

    private void TimeerUpdateGuideStrengthen(float time)
    {
        UpdateMessageByName("guideStrengthen");
    }

    private void TimerUpdateSkill(float obj)
    {
        OnSkillUpdate();
    }

    /// <summary>
    /// Returns the delay from now until the next offset in times, all measured from dayZero.
    /// Example with SilverRefresh and a current offset of 50000: entries 32400 and 43200 are
    /// passed, 54000 is next, so the result is 4000. Past the last entry it wraps to the next day.
    /// </summary>
    private int GetLeasetTargetTime(int[] times)
    {
        int dayZero = Singleton.Instance.dayZero;
        int lastTime = 1 * 24 * 60 * 60;
        int curSeverTime = Singleton.Instance.curServerTime;
        int j = 0;
        for (int i = 0; i < times.Length; ++i)
        {
            int diff = curSeverTime - dayZero;
            if (diff < times[i])
            {
                j = times[i] - diff;
                break;
            }

            // Wrap case: the delay is what remains of the day after the last entry plus the first
            // offset. Example with totalRefresh {1} at offset 3600: 1 + 86400 - 1 - 3599 = 82801,
            // which lands 1 past the next dayZero.
            if (diff > times[times.Length - 1])
            {
                int neldTime = System.Math.Abs(times[times.Length - 1] - (curSeverTime - dayZero));
                j = times[0] + lastTime - times[times.Length - 1] - neldTime;
                break;
            }
        }
        // If the current offset equals the last entry exactly, neither branch fires and the result
        // stays 0.
        return j;
    }

    private void TimerUpdateShop(float obj)
    {
        // Shop leaves come before the "shop/" aggregate so the scan sees their fresh values.
        UpdateShopLadderReadMessage(false);
        UpdateShopSilverReadMessage();
        UpdateShopReadMessage();
    }



    private void TimerUpdateActivity(float obj)
    {
        // Luck money depends on bankTime, so it is re-checked on each timer run along with its two
        // ancestors.
        DataPort.redMessage.UpdateMessageByName("activity/new/luckMoney");
        DataPort.redMessage.UpdateMessageByName("activity/new");
        DataPort.redMessage.UpdateMessageByName("activity");
    }

    private void TimerUpdateCopy(float obj)
    {
        // Re-fires the copyAct aggregate from the current map without recomputing its children.
        UpdateCopyActReadMessage();
    }

    #region 首次红点的外部设置

    /// <summary>
    /// Applies one server-pushed flag by node name; v2 is its 0/1 form. Cases that call
    /// HandlerNewDic with type 1 store a sticky flag for updaters that read dicOneHasRed. The other
    /// cases only refresh nodes whose updaters read GetRedStatus. Names without a case do nothing.
    /// </summary>
    public void SetFirstActive(string name, bool v)
    {
        int v2 = v ? 1 : 0;
        switch (name)
        {
            case "actionGet":
                UpdateMessageByName("actionGet");
                break;
            case "menu/mail":  //邮箱
                UpdateMessageByName("menu/mail");
                UpdateMessageByName("menu");
                break;
            case "menu/social/makeFriend":  //好友申请
                UpdateMessageByName("menu/social");
                UpdateMessageByName("menu");
                break;
            case "menu/social/oneKeySend":  //好友赠送
                UpdateMessageByName("menu/social");
                UpdateMessageByName("menu");
                break;
            case "menu/social/request":  //好友请求
                UpdateMessageByName("menu/social/request");
                UpdateMessageByName("menu/social");
                UpdateMessageByName("menu");
                break;
            case "menu/social/num":
                UpdateMessageByName("menu/social");
                UpdateMessageByName("menu");
                break;
            case "ladder/record":  //竞技日志
                // The ladder record flag is kept as a sticky value; the ladder aggregate refreshed
                // afterwards is "copyAct/ladder".
                HandlerNewDic("ladder/record", v2, 1);
                UpdateMessageByName("ladder/record");
                UpdateMessageByName("copyAct/ladder");
                break;
            case "activity/new/addCharge":  //充值活动
                HandlerNewDic("activity/new/addCharge", v2, 1);
                UpdateMessageByName("activity/new/addCharge");
                UpdateMessageByName("activity/new");
                UpdateMessageByName("activity");
                break;
            case "activity/new/addCost":  //消耗活动
                HandlerNewDic("activity/new/addCost", v2, 1);
                UpdateMessageByName("activity/new/addCost");
                UpdateMessageByName("activity/new");
                UpdateMessageByName("activity");
                break;
            case "activity/new/serverSign":  //开服签到
                HandlerNewDic("activity/new/serverSign", v2, 1);
                UpdateMessageByName("activity/new/serverSign");
                UpdateMessageByName("activity/new");
                UpdateMessageByName("activity");
                break;
            case "activity/plan/daySign":  //每日签到
                UpdateMessageByName("activity/plan/daySign");
                UpdateMessageByName("activity/plan");
                UpdateMessageByName("activity");
                break;
            case "activity/new/luckMoney":
                HandlerNewDic("activity/new/luckMoney", v2, 1);
                UpdateMessageByName("activity/new/luckMoney");
                UpdateMessageByName("activity/new");
                UpdateMessageByName("activity");
                break;
            case "maid/out/record":  //女仆出游事件日志
                HandlerNewDic("maid/out/record", v2, 1);
                UpdateMessageByName("maid/out/record");
                UpdateMessageByName("maid/out");
                UpdateMessageByName("menu/maid");
                break;
            case "menu/social/flowerRecord/page1":  //送花日志
                HandlerNewDic("menu/social/flowerRecord/page1", v2, 1);
                UpdateMessageByName("menu/social/flowerRecord/page1");
                UpdateMessageByName("menu/social/flowerRecord");
                UpdateMessageByName("menu/social");
                UpdateMessageByName("menu");
                break;
            case "menu/social/flowerRecord/page99":  //送99日志
                HandlerNewDic("menu/social/flowerRecord/page99", v2, 1);
                UpdateMessageByName("menu/social/flowerRecord/page99");
                UpdateMessageByName("menu/social/flowerRecord");
                UpdateMessageByName("menu/social");
                UpdateMessageByName("menu");
                break;
            case "guild/game/guess":  //公会竞猜
                UpdateMessageByName("guild/game/guess");
                UpdateMessageByName("guild/game");
                UpdateMessageByName("guild");
                break;
            case "guild/game/mantio":  //公会膜拜
                UpdateMessageByName("guild/game/mantio");
                UpdateMessageByName("guild/game");
                UpdateMessageByName("guild");
                break;
            case "guild/game/worldBoss":  //公会BOSS
                UpdateMessageByName("guild/game/worldBoss");
                UpdateMessageByName("guild/game");
                UpdateMessageByName("guild");
                break;
            case "guild/info/box":
                UpdateMessageByName("guild/info/box");
                UpdateMessageByName("guild/info");
                UpdateMessageByName("guild");
                break;
            case "guild/info/sign":
                HandlerNewDic("guild/info/sign", v2, 1);
                UpdateMessageByName("guild/info/sign");
                UpdateMessageByName("guild/info");
                UpdateMessageByName("guild");
                break;
            case "guild/member/apply":  //公会申请
                HandlerNewDic("guild/member/apply", v2, 1);
                UpdateMessageByName("guild/member/apply");
                UpdateMessageByName("guild/member");
                UpdateMessageByName("guild");
                break;
            // The guild flag is stored as a sticky value and the guild node recomputed;
            // UpdateGuildRedMessage itself decides from the server flag and from its children.
            case "guild":  //公会
                HandlerNewDic("guild", v2, 1);
                UpdateMessageByName("guild");
                break;
            case "guild/science":  //公会
                UpdateMessageByName("guild/science");
                UpdateMessageByName("guild");
                break;
            case "activity/plan":  //运营计划
                UpdateMessageByName("activity/plan");
                UpdateMessageByName("activity");
                break;
            case "actSeven":
                UpdateMessageByName("actSeven");
                break;
            case "copyAct/worldBoss/times":
                UpdateMessageByName("copyAct/worldBoss/times");
                UpdateMessageByName("copyAct/worldBoss");
                UpdateMessageByName("copyAct");
                break;
            case "copyAct/worldBoss/apply/battle":
                // Keeps the pushed world-boss invite flag in worldBoss[0]; OnRedNodeClick zeroes
                // the same entry.
                worldBoss[0] = v2;
                UpdateMessageByName("copyAct/worldBoss/apply/battle");
                UpdateMessageByName("copyAct/worldBoss/apply");
                UpdateMessageByName("copyAct/worldBoss/times");
                UpdateMessageByName("copyAct/worldBoss");
                UpdateMessageByName("copyAct");
                break;
            case "copyAct/worldBoss/apply/record":
                // Keeps the pushed world-boss record flag in worldBoss[1]; OnRedNodeClick zeroes
                // the same entry.
                worldBoss[1] = v2;
                UpdateMessageByName("copyAct/worldBoss/apply/record");
                UpdateMessageByName("copyAct/worldBoss/apply");
                UpdateMessageByName("copyAct/worldBoss/times");
                UpdateMessageByName("copyAct/worldBoss");
                UpdateMessageByName("copyAct");
                break;
            case "guild/game/battle/empty":
                UpdateMessageByName("guild/game/battle/empty");
                UpdateMessageByName("guild/game/battle");
                UpdateMessageByName("guild/game");
                UpdateMessageByName("guild");
                break;
            case "guild/game/battle/bating":
                UpdateMessageByName("guild/game/battle/bating");
                UpdateMessageByName("guild/game/battle");
                UpdateMessageByName("guild/game");
                UpdateMessageByName("guild");
                break;
            case "card/time":
                UpdateMessageByName("card/time");
                UpdateMessageByName("card");
                break;
        }
    }
    #endregion END

    /// <summary>
    /// listen is passed by ref because delegates are immutable: += and -= produce a new delegate,
    /// and only a ref lets that new value replace the field inside rma. An operatorNode of 1 adds,
    /// -1 removes, and any other value leaves the delegate unchanged.
    /// </summary>
    public void OperatorNode(ref Action<bool, int> listen, Action<bool, int> onNewUpdate, int operatorNode)
    {
        if (operatorNode == 1)
        {
            listen += onNewUpdate;
        }
        else if (operatorNode == -1)
        {
            listen -= onNewUpdate;
        }

    }
    /// <summary>
    /// Recomputes one node by name; empty names and calls before init() or while isOpen is false
    /// are ignored. Names without a case do nothing. Aggregates read the current map, so callers
    /// update a child before its parents. data is only used by "hero/rune".
    /// </summary>
    public void UpdateMessageByName(string noteName = "all", object data = null)
    {
        if (noteName == string.Empty || !isInit || !isOpen)
        {
            return;
        }
        switch (noteName)
        {
            case "menu":
                UpdateMenuReadMessage();
                break;
            case "menu/mail":
                UpdateMenuMailReadMessage();
                break;
            case "menu/ride":
                UpdateMenuRideReadMessage();
                break;
            case "menu/ride/hatch":
                UpdateMenuRideHatchReadMessage();
                break;
            case "vip":
                UpdateVipReadMessage();
                break;
            case "farm":
                UpdateFarmReadMessage();
                break;
            case "menu/social":
                UpdateMenuSocialReadMessage();
                break;
            case "menu/social/makeFriend":
                UpdateMenuSocialMakeFriendReadMessage();
                break;
            case "menu/social/oneKeySend":
                UpdateMenuSocialOneKeySendReadMessage();
                break;
            case "menu/social/request":
                UpdateMenuSocialRequestRedMessage();
                break;
            case "menu/social/num":
                UPdateMenuSocialNoticeNumReadMessage();
                break;
            case "menu/social/flowerRecord":
                UpdateMenuSocialFlowerRecord();
                break;
            case "menu/social/flowerRecord/page1":
                UpdateMenuSocialFlowerRecordPage1RedMessage();
                break;
            case "menu/social/flowerRecord/page99":
                UpdateMenuSocialFlowerRecordPage99RedMessage();
                break;
            case "menu/social/flowerRecord/weekAward":
                UpdateMenuSocialFlowerRecordWeekAwardRedMessage();
                break;
            case "menu/social/flowerRecord/weekAward/get":
                UpdateMenuSocialFlowerRecordWeekAwardGetRedMessage();
                break;
            case "copyAct/ladder":
                UpdateCopyActLadderReadMessage();
                break;
            case "copyAct/boar":
                UpdateCopyActBoarRedMessage();
                break;
            case "copyAct/goblin":
                UpdateCopyActGoblinRedMessage();
                break;
            case "copyAct":
                UpdateCopyActReadMessage();
                break;
            case "copyAct/moster":
                UpdateCopyActMosterRedMessage();
                break;
            case "copyAct/magic":
                UpdateCopyActMagicRedMessage();
                break;
            case "copyAct/tower":
                UpdateCopyActTowerReadMessage();
                break;
            case "copyAct/tower/sweep":
              UpdateCopyActTowerSweepReadMessage();
                break;
            case "copyAct/tower/getWeek":
                UpdateCopyActTowerGetWeeksReadMessage();
                break;
            case "copyAct/tower/getWeek/awards":
                UpdateCopyActTowerGetWeeksAwardsReadMessage();
                break;
            case "copyAct/chest":
                UpdateCopyActChestRedMessage();
                break;
            case "copyAct/therest":
                UpdateCopyActTherestRedMessage();
                break;
            case "ladder/record":
                UpdateCopyActLadderRecordReadMessage();
                break;
            case "mission":
                UpdateMissionReadMessage();
                break;
            case "mission/normal":
                UpdateMissionNormalReadMessage();
                break;
            case "mission/today":
                UpdateMissionTodayReadMessage();
                break;
            case "mission/buyBack":
                UpdateMissionReBuyReadMessage();
                break;
            case "card":
                UpdateCardsReadMessage();
                break;
            case "card/hero":
                UpdateCardHeroReadMessage();
                break;
            case "card/equip":
                UpdateCardEquipReadMessage();
                break;
            case "card/equippet":
                UpdateCardEquippetRedMessage();
                break;
            // "role/ride" runs the same updater as "menu/ride", which writes both keys.
            case "role/ride":
                UpdateMenuRideReadMessage();
                break;
            case "menu/ride/rise":
                UpdateRideCanRiseRedMessage();
                break;
            case "role":
                UpdateRoleReadMessage();
                break;
            case "role/upgradeSkill":
                UpdateRoleUpgradeSkillRedMessage();
                break;
            case "role/upgradeSkill/study":
                UpgradeRoleUpgradeSkillStudyRedMessage();
                break;
            case "role/upgradeSkill/time":
                UpdateRoleUpgradeSkillTimeRedMessage();
                break;
            case "role/property/grow":
                UpdateRolePropertyGrowRedMessage();
                break;
            case "role/equip":
                UpdateRoleEquipRedMessage();
                break;
            case "role/equip/strengthen":
                UpdateRoleEquipStrengthenRedMessage();
                break;
            case "role/equip/refine":
                UpdateRoleEquipRefineRedMessage();
                break;
            case "role/equip/stone":
                UpdateRoleEquipStoneRedMessage();
                break;
            case "role/oneEquip":
                UpdateRoleOneEquipsStrengRedMessage();
                break;
            case "role/oneStrengthen":
                UpdateRoleOneEquipReadMessage();
                break;
            case "role/property":
                UpdateRolePropertyRedMessage();
                break;
            case "activity":
                UpdateActivityRedMessage();
                break;
            case "activity/new/limitTimeActivity":
                UpdateActivityLimitTimeActivityReadMessage();
                break;
            case "activity/new/serverSign":
                UpdateActivityNewServerSignReadMessage();
                break;
            case "activity/plan/daySign":
                UpdateActivityMthSignReadMessage();
                break;
            case "activity/plan/egg":
                UpdateActivityPlanEggRedMessage();
                break;
            case "activity/new/addCharge":
                UpdateActivityNewAddChargeReadMessage();
                break;
            case "activity/new/addCost":
                UpdateActivityNewAddCostReadMessage();
                break;
            case "activity/new/luckMoney":
                UpdateActivityNewLuckMoneyReadMessage();
                break;
            case "activity/new/powerGift":
                UpdateActivityNewPowerGiftReadMessage();
                break;
            case "activity/new/limitBuy":
                UpdateActivityNewLimitBuyReadMessage();
                break;
            case "activity/new/onePieceBuy":
                UpdateActivityNewOnePieceBuyReadMessage();
                break;
            case "activity/new/moneyBowl":
                UpdateActivityNewMoneyBowlReadMessage();
                break;
            case "activity/new/rankList":
                UpdateActivityNewRankListRedMessage();
                break;
            case "activity/new/puzzle":
                UpdateActivityNewPuzzleRedMessage();
                break;
            case "role/bag":
                UpdateRoleBagReadMessage();
                break;
            case "role/bag/card":
                UpdateRoleBagCardReadMessage();
                break;
            case "role/bag/material":
                UpdateRoleBagMaterialReadMessage();
                break;
            case "menu/title/flower":
                UpdateMenuTitleFlowerRedMessage();
                break;
            case "role/property/title":
                UpdateRoleTitleReadMessage();
                break;
            case "menu/title":
                UpdateMenuTitleRedMessage();
                break;
            case "chat/private":
                UpdateChatPrivateRedMessage();
                break;
            case "chat/sys":
                UpdateChatSysRedMessage();
                break;
            case "chat/notice":
                UpdateChatNoticeReadMessage();
                break;
            case "chat":
                UpdateChatReadMessage();
                break;
            case "chat/guildBoss":
                UpdateChatGuildBossReadMessage();
                break;
            case "role/bag/card/call":
                UpdateBagCardCallReadMessage();
                break;
            case "all":
                // "all" is also the default argument, so a call with no name recomputes every node
                // through UpdateAll.
                UpdateAll();
                break;
            case "hero":  //英雄红点

                UpdateHeroRedMessage();
                break;
            case "hero/addFightPower":
                UpdateHeroAddFightPowerRedMessage();
                break;
            case "hero/rune":
                // data is cast with as, so any value that is not a User_pet arrives as null.
                UpdateHeroRuneRedMessage(data as User_pet);
                break;
            case "menu/maid":
            // Both aliases run the one maid aggregate, which writes both keys.
            case "role/maid":
                UpdateMaidReadMessage();
                break;
            case "maid/forGift":
                UpdateMaidFreeForGiftReadMessage();
                break;
            case "maid/out":
                UpdateMaidOutRedMessage();
                break;
            case "maid/out/record":
                UpdateMaidOutRecordRedMessage();
                break;
            case "maid/new":
                UpdateMaidNewRedMessage();
                break;
            case "maid/freeHighGift":
                UpdateMaidFreeHighGiftRedMessage();
                break;
            case "maid/freeSuperGift":
                UpdateMaidFreeSuperGiftRedMessage();
                break;
            case "maid/out/getAward":
                UpdateMaidOutGetAwardsRedMessage();
                break;
            case "maid/out/onekey":
                UpdateMaidOutOneKeyRedMessage();
                break;
            case "guild":
                UpdateGuildRedMessage();
                break;
            case "guild/game":
                UpdateGuildGameRedMessage();
                break;
            case "guild/game/guess":
                UpdateGuildGameGuessRedMessage();
                break;
            case "guild/game/mantio":
                UpdateGuildGameMonitoRedMessage();
                break;
            case "guild/game/worldBoss":
                UpdateGuildGameWorldBossRedMessage();
                break;
            case "guild/info/sign":
                UpdateGuildInfoSignRedMessage();
                break;
            case "guild/info/box":
                UpdateGuildInfoBoxRedMessage();
                break;
            case "guild/info":
                UpdateGuildInfoRedMessage();
                break;
            case "guild/member/apply":
                UpdateGuildMemberApplyRedMessage();
                break;
            case "guild/member":
                UpdateGuildMemberRedMessage();
                break;
            case "guild/chat/gline":
                UpdateGuildChatGLineRedMessage();
                break;
            case "guild/chat":
                UpdateGuildChatRedMessage();
                break;
            case "activity/plan":
                UpdateActivityPlanRedMessage();
                break;
            case "firstCharge":
                UpdateActivityFirstChargeRedMessage();
                break;
            case "actionGet":
                UpdateActionGiftRedMessage();
                break;
            case "activity/new":
                UpdateActivityNewNewRedMessage();
                break;
            case "artifact":
                UpdateArtifactRedMessage();
                break;
            case "artifact/active":
                UpdateArtifactActiveRedMessage();
                break;
            case "artifact/input":
                UpdateArtifactInputRedMessage();
                break;
            case "artifact/input/max":
                UpdateArtifactInputMaxRedMessage();
                break;
            case "artifact/input/buy":
                UpdateArtifactInputBuyRedMessage();
                break;
            case "artifact/wish":
                UpdateArtifactWishRedMessage();
                break;
            case "guideStrengthen":
                UpdateGuideStrengthenRedMessage();
                break;
            case "actSeven":
                UpdateActSevenRedMessage();
                break;
            case "card/draw":
                UpdateCardDrawRedMessage();
                break;
            case "artifact/upgrade":
                UpdateArtifactUpgradeRedMessage();
                break;
            case "copyAct/worldBoss":
                UpdateCopyActWorldBossRedMessage();
                break;
            case "copyAct/worldBoss/apply":
                UpdateCopyActWorldBossApplyRedMessage();
                break;
            case "copyAct/worldBoss/apply/battle":
                UpdateCopyActWorldBossApplyBattleRedMessage();
                break;
            case "copyAct/worldBoss/apply/record":
                UpdateCopyActWorldBossApplyRecordRedMessage();
                break;
            case "guild/game/battle":
                UpdateGuildGameBattleRedMessage();
                break;
            case "guild/game/battle/bating":
                UpdateGuildGameBattleBatingRedMessage();
                break;
            case "guild/game/battle/empty":
                UpdateGuildGameBattleEmptyRedMessage();
                break;
            case "copyAct/worldBoss/times":
                UpdateCopyActWorldBossTimesRedMessage();
                break;
            case "card/time":
                UpdateCardTimeRedMessage();
                break;
            case "limitGift":
                UpdateLimitGiftRedMessage();
                break;
            case "menu/monster":
                UpdateMenuMonsterRedMessage();
                break;
        }
    }

    /// <summary>
    /// Has no feature check. It mirrors the sticky "limitGift" flag into dicHasRed, and any
    /// positive value counts as red.
    /// </summary>
    private void UpdateLimitGiftRedMessage()
    {
        User user = DataPort.user.GetUser();
        string key = "limitGift";
        bool isRed = false;
        if (dicOneHasRed.ContainsKey(key) && dicOneHasRed[key] > 0)
        {
            isRed = true;
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.OnLimitGiftNew != null) rma.OnLimitGiftNew(dicHasRed[key] == RED_HAS, -1);
    }

    private void UpdateArtifactUpgradeRedMessage()
    {
        // The node stays untouched, keeping whatever value it had, while the artifact feature is
        // closed; the same pattern applies to every early return below.
        if (!OpenFunc.IsOpen(BtnFuncCellType.mis神器))
        {
            return;
        }
        string key = "artifact/upgrade";
        bool isRed = false;
        List<User_artifact> artifactList = DataPort.artifact.queueNotSort;
        // Stops at the first artifact whose disk is red; an empty queue leaves the node not red.
        for (int i = 0; i < artifactList.Count; i++)
        {
            if (DataPort.artifact.IsArtifactDiskRed(artifactList[i].aid))
            {
                isRed = true;
                break;
            }
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.OnArtifactUpgradeNew != null)
        {
            rma.OnArtifactUpgradeNew(dicHasRed[key] == RED_HAS ? true : false, -1);
        }
    }

    /// <summary>
    /// Red when the server flag is set, or when today's per-day record is 1, which init() seeds on
    /// the first run of each day and OnRedNodeClick clears.
    /// </summary>
    private void UpdateActSevenRedMessage()
    {
        string key = "actSeven";
        bool isred = GetRedStatus(RedType.SevenAct);
        if (!isred)
        {
            int uid = DataPort.user.GetUser().uid;
            int value = ReadRedRecord(uid.ToString(), "actSeven", Singleton.Instance.dayZero.ToString());
            if (value == 1)
            {
                isred = true;
            }
        }
        HandlerNewDic(key, isred ? 1 : 0);
        if (rma.OnActSevenNew != null) rma.OnActSevenNew(dicHasRed[key] == RED_HAS, -1);
    }

    /// <summary>
    /// Only evaluated while the rank-list activity exists. The node is red when its sticky flag is
    /// 1, or when the total timer fires within 1 of the daily offset, which raises and persists the
    /// sticky flag. It is also red when the user's rank status string holds a "0".
    /// </summary>
    private void UpdateActivityNewRankListRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new/rankList";
        bool isRed = false;

        Base_activity ba = DataPort.activity.baseActivList.Find(d => d.id == (int)ActivityType.RankList);
        if (ba != null)
        {
            int result = -1;
            if (dicOneHasRed.ContainsKey(key))
            {
                result = dicOneHasRed[key];
                if (result == 1)
                {
                    isRed = true;
                }
            }
            if (!isRed)
            {
                int value = -1;
                for (int i = 0; i < activityNewRankListRefresh.Length; ++i)
                {
                    int serverTime = Singleton.Instance.curServerTime;
                    int dayZero = Singleton.Instance.dayZero;
                    int strrefTime = activityNewRankListRefresh[i];
                    // Example: current offset 2 and refresh offset 1 give |2 - 1| = 1, which is
                    // inside the window; offset 3 gives 2, which is outside. A hit saves the
                    // record, raises the sticky flag and sets value, but isRed is decided by the
                    // status check below.
                    int nelTime = System.Math.Abs(serverTime - dayZero - strrefTime);
                    if (nelTime <= 1)
                    {
                        SaveRedRecord(DataPort.user.GetUser().uid.ToString(), key, string.Empty, 1);
                        value = 1;
                        HandlerNewDic(key, value, 1);
                    }
                }
            }

            if (!isRed)
            {
                User_newRank ur = DataPort.newRank.userNewRank;

                // Any "0" character anywhere in the status string makes the node red; a null rank
                // object or a status without "0" leaves it clear.
                if (ur != null && ur.status.IndexOf("0") != -1)
                {
                    isRed = true;
                }
            }
        }

        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.OnActivityNewRankListNew != null) rma.OnActivityNewRankListNew(dicHasRed[key] == RED_HAS, -1);
    }

    /// <summary>
    /// result starts from the sticky flag. A missing key leaves result 0 and skips the time check.
    /// A key holding 0 enables the check: within 1 of a strengthenRefresh offset, and unless the
    /// grade is already above 1, the record is saved and the sticky flag becomes 1.
    /// </summary>
    private void UpdateGuideStrengthenRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.b变强指南))
        {
            return;
        }
        string key = "guideStrengthen";
        int result = 0;
        bool isHasData = true;
        if (dicOneHasRed.ContainsKey(key))
        {
            result = dicOneHasRed[key];
            if (result == 0)
            {
                isHasData = false;
            }
        }
        if (!isHasData)
        {
            for (int i = 0; i < strengthenRefresh.Length; ++i)
            {
                int serverTime = Singleton.Instance.curServerTime;
                int dayZero = Singleton.Instance.dayZero;
                int strrefTime = strengthenRefresh[i];
                int nelTime = System.Math.Abs(serverTime - dayZero - strrefTime);
                if (nelTime <= 1)
                {
                    // The break leaves the offset loop without saving, so a grade above 1 keeps
                    // result at 0.
                    if (DataPort.guideStrengthen.GetGrade(GuideStrengthenType.strengthen, DataPort.user.data.lv) > 1)
                    {
                        break;
                    }
                    SaveRedRecord(DataPort.user.GetUser().uid.ToString(), key, string.Empty, 1);
                    result = 1;
                    HandlerNewDic(key, result, 1);
                }
            }
        }
        // The value is written as-is, so a sticky value other than 0 or 1 is copied into dicHasRed
        // and only 1 shows the dot.
        HandlerNewDic(key, result);
        if (rma.onGuideStrengthenNew != null) rma.onGuideStrengthenNew(dicHasRed[key] == RED_HAS, -1);
    }

    /// <summary>
    /// Aggregate for every "activity/new/" key; it is refreshed after its children so the scan sees
    /// their current values.
    /// </summary>
    private void UpdateActivityNewNewRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onActivityNewNew != null) rma.onActivityNewNew(dicHasRed[key] == RED_HAS, -1);
    }

    private void UpdateChatGuildBossReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "chat/guildBoss";
        // Driven directly by the user's hitBoss field; only the value 1 shows the dot.
        bool isRed = DataPort.user.GetUser().hitBoss == 1 ? true : false;
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onChatGuildBossNew != null) rma.onChatGuildBossNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateGuildInfoBoxRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild/info/box";
        // Reads the server flag for the guild sign box.
        bool isRed = GetRedStatus(RedType.GuildSignBox);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onGuildInfoBoxNew != null) rma.onGuildInfoBoxNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateGuildInfoSignRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild/info/sign";
        bool isRed = false;
        // Reads the server flag for guild sign-in.
        isRed = GetRedStatus(RedType.GuildSign);
        HandlerNewDic(key, isRed ? 1 : 0);

        if (rma.onGuildInfoSignNew != null) rma.onGuildInfoSignNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Red when the sticky "guild/info" flag is positive. Otherwise, and only while the user
    /// belongs to a guild, it is red when any "guild/info/" child is red.
    /// </summary>
    private void UpdateGuildInfoRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild/info";
        bool isRed = false;
        if (dicOneHasRed.ContainsKey(key))
        {
            isRed = dicOneHasRed[key] > 0 ? true : false;
        }
        if (!isRed) //如果公会界面没点击只能向下
        {
            if (DataPort.guild.userGuild != null)
            {
                isRed = IsDicValue(dicHasRed, key);
            }
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onGuildInfoNew != null) rma.onGuildInfoNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Guild applications come from the server flag list alone; the preceding isRed test always
    /// passes because isRed starts false.
    /// </summary>
    public void UpdateGuildMemberApplyRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild/member/apply";
        bool isRed = false;
        if (!isRed)
        {
            isRed = GetRedStatus(RedType.GuildApply);
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onGuildMemberApplyNew != null) rma.onGuildMemberApplyNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of "guild/member/" children.
    /// </summary>
    public void UpdateGuildMemberRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild/member";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onGuildMemberNew != null) rma.onGuildMemberNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateGuildGameBattleEmptyRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会战))
        {
            return;
        }
        string key = "guild/game/battle/empty";
        // Reads the server flag for the empty guild-fight team.
        bool isRed = GetRedStatus(RedType.GuildFightTeam);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onGuildGameBattleEmptyNew != null) rma.onGuildGameBattleEmptyNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateGuildGameBattleBatingRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会战))
        {
            return;
        }
        string key = "guild/game/battle/bating";
        // Reads the server flag for the ongoing guild fight.
        bool isRed = GetRedStatus(RedType.GuildFight);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onGuildGameBattleBatingNew != null) rma.onGuildGameBattleBatingNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of the two "guild/game/battle/" leaves.
    /// </summary>
    public void UpdateGuildGameBattleRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会战))
        {
            return;
        }
        string key = "guild/game/battle";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onGuildGameBattleNew != null) rma.onGuildGameBattleNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateMenuSocialFlowerRecordWeekAwardGetRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.h好友))
        {
            return;
        }
        string key = "menu/social/flowerRecord/weekAward/get";
        bool isRed = false;
        // Red when the player holds a weekly flower rank (rankid above 0) whose award has not been
        // collected.
        if (DataPort.social.uSocial.rankid > 0 && !DataPort.social.uSocial.isGet)
        {
            isRed = true;
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onMenuSoicalFlowerRecordWeekAwardGetNew != null) rma.onMenuSoicalFlowerRecordWeekAwardGetNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of the week-award leaf under "menu/social/flowerRecord/weekAward/".
    /// </summary>
    private void UpdateMenuSocialFlowerRecordWeekAwardRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.h好友))
        {
            return;
        }
        string key = "menu/social/flowerRecord/weekAward";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onMenuSoicalFlowerRecordWeekAwardNew != null) rma.onMenuSoicalFlowerRecordWeekAwardNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateMenuSocialFlowerRecordPage99RedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.h好友))
        {
            return;
        }
        string key = "menu/social/flowerRecord/page99";
        // Reads the server flag for the 99-flower record page.
        bool isRed = GetRedStatus(RedType.Flower99);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onMenuSoicalFlowerRecordPage99New != null) rma.onMenuSoicalFlowerRecordPage99New(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateMenuSocialFlowerRecordPage1RedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.h好友))
        {
            return;
        }
        string key = "menu/social/flowerRecord/page1";
        // Reads the server flag for the single-flower record page.
        bool isRed = GetRedStatus(RedType.Flower1);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onMenuSoicalFlowerRecordPage1New != null) rma.onMenuSoicalFlowerRecordPage1New(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate for the flower record pages and the week award, all of which share the
    /// "menu/social/flowerRecord/" prefix.
    /// </summary>
    private void UpdateMenuSocialFlowerRecord()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.h好友))
        {
            return;
        }
        string key = "menu/social/flowerRecord";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onMenuSoicalFlowerRecordNew != null) rma.onMenuSoicalFlowerRecordNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateMaidOutGetAwardsRedMessage()
    {
        // Passes unless both features are closed, and needs at least one maid before anything is
        // computed.
        if (!IsEnoughLvOpen(BtnFuncCellType.n女仆) && !OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游))
        {
            return;
        }
        string key = "maid/out/getAward";
        bool isRed = false;
        if (DataPort.maid.IsHasLeastOneMaid())
        {
            List<User_maidTravel> listUmt = DataPort.maid.GetDataAllTravel();
            User_maid curMaid = DataPort.maid.GetCurrMaid();

            // Returns without writing anything when there is no current maid, so the node keeps
            // its previous value.
            if (curMaid == null)
            {
                return;
            }
            // A travel slot takes TravelCostTime (2 hours, 7200 s, by default). Example: travelMaxNum 3
            // and 5000 s left give (21600 - 5000) / 7200 = 2 finished slots, and overTime 5000 % 7200 = 5000.
            int minTime = DataPort.maid.TravelCostTime;
            int leastTime = curMaid.ET - Singleton.Instance.curServerTime;
            if (leastTime > 0)
            {
                int curHasTimes = (minTime * DataPort.maid.travelMaxNum - leastTime) / minTime;
                overTime = leastTime % minTime;

                // The finished-slot count is handed to the maid port, and any positive return
                // makes the node red.
                int index = DataPort.maid.getNumTravelOver(curHasTimes);

                if (index > 0)
                {
                    isRed = true;
                }
                else
                {
                    isRed = false;
                }
            }
            else
            {
                // Once the travel end time has passed, the node is red whenever any travel entry
                // exists.
                overTime = -1;
                if (listUmt.Count > 0)
                {
                    isRed = true;
                }
                else
                {
                    isRed = false;
                }
            }
        }
        // Stores -1, not 0, for the clear state; readers compare with RED_HAS, so both mean not
        // red.
        HandlerNewDic(key, isRed ? 1 : -1);
        if (rma.onMaidOutGetAward != null) rma.onMaidOutGetAward(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Attaches or detaches a view callback on the delegate that belongs to noteName; operatortion
    /// 1 adds and -1 removes. Some names share a delegate ("role/maid" and "menu/maid",
    /// "guild/chat/gline" and "chat/guild", "menu/ride" and "role/ride"). Unknown names are
    /// ignored.
    /// </summary>
    public void HandlerNodeListener(string noteName, Action<bool, int> onNewUpdate, int operatortion = 1)
    {
        switch (noteName)
        {
            case "actionGet":
                OperatorNode(ref rma.onActionGetNew, onNewUpdate, operatortion);
                break;
            case "menu/mail":  //邮箱
                OperatorNode(ref rma.onMailNew, onNewUpdate, operatortion);
                break;
            case "menu":
                OperatorNode(ref rma.onMenuNew, onNewUpdate, operatortion);
                break;
            case "menu/title":
                OperatorNode(ref rma.onMenuTitleNew, onNewUpdate, operatortion);
                break;
            case "menu/title/flower":
                OperatorNode(ref rma.onMenuTitleFlowerNew, onNewUpdate, operatortion);
                break;
            case "farm":
                OperatorNode(ref rma.onFarmNew, onNewUpdate, operatortion);
                break;
            case "menu/social":
                OperatorNode(ref rma.onMenuSocialNew, onNewUpdate, operatortion);
                break;
            case "menu/social/makeFriend":
                OperatorNode(ref rma.onMenuSocialMakeFriendNew, onNewUpdate, operatortion);
                break;
            case "menu/social/oneKeySend":
                OperatorNode(ref rma.onMenuSocialOneKeySendNew, onNewUpdate, operatortion);
                break;
            case "menu/social/request":
                OperatorNode(ref rma.onMenuSocialRequestNew, onNewUpdate, operatortion);
                break;
            case "menu/social/num":
                OperatorNode(ref rma.onMenumSocialNumNew, onNewUpdate, operatortion);
                break;
            case "menu/social/flowerRecord":
                OperatorNode(ref rma.onMenuSoicalFlowerRecordNew, onNewUpdate, operatortion);
                break;
            case "menu/social/flowerRecord/page1":
                OperatorNode(ref rma.onMenuSoicalFlowerRecordPage1New, onNewUpdate, operatortion);
                break;
            case "menu/social/flowerRecord/page99":
                OperatorNode(ref rma.onMenuSoicalFlowerRecordPage99New, onNewUpdate, operatortion);
                break;
            case "menu/social/flowerRecord/weekAward":
                OperatorNode(ref rma.onMenuSoicalFlowerRecordWeekAwardNew, onNewUpdate, operatortion);
                break;
            case "menu/social/flowerRecord/weekAward/get":
                OperatorNode(ref rma.onMenuSoicalFlowerRecordWeekAwardGetNew, onNewUpdate, operatortion);
                break;
            case "menu/monster":
                OperatorNode(ref rma.onMenuMonsterNew, onNewUpdate, operatortion);
                break;

            case "vip":
                OperatorNode(ref rma.onVipNew, onNewUpdate, operatortion);
                break;
            case "mission":
                OperatorNode(ref rma.onMissionNew, onNewUpdate, operatortion);
                break;
            case "card":
                OperatorNode(ref rma.onCardsNew, onNewUpdate, operatortion);
                break;
            case "card/hero":
                OperatorNode(ref rma.onCardHeroNew, onNewUpdate, operatortion);
                break;
            case "card/equip":
                OperatorNode(ref rma.onCardEquipNew, onNewUpdate, operatortion);
                break;
            case "card/draw":
                OperatorNode(ref rma.onCardDrawNew, onNewUpdate, operatortion);
                break;
            case "card/equippet":
                OperatorNode(ref rma.onCardEquipPetNew, onNewUpdate, operatortion);
                break;
            case "card/time":
                OperatorNode(ref rma.onCardTimeNew, onNewUpdate, operatortion);
                break;
            case "ladder/record":
                OperatorNode(ref rma.onLadderRecordNew, onNewUpdate, operatortion);
                break;
            case "role":
                OperatorNode(ref rma.onRoleNew, onNewUpdate, operatortion);
                break;
            case "role/upgradeSkill":
                OperatorNode(ref rma.onRoleUpgradeSkillNew, onNewUpdate, operatortion);
                break;
            case "role/property":
                OperatorNode(ref rma.onRolePropertyNew, onNewUpdate, operatortion);
                break;
            case "role/property/grow":
                OperatorNode(ref rma.onRolePropertyGrowNew, onNewUpdate, operatortion);
                break;
            case "role/property/title":
                OperatorNode(ref rma.onRolePropertyTitleNew, onNewUpdate, operatortion);
                break;
            case "role/equip":
                OperatorNode(ref rma.onRoleEquipNew, onNewUpdate, operatortion);
                break;
            case "role/equip/strengthen":
                OperatorNode(ref rma.onRoleEquipStrengthenNew, onNewUpdate, operatortion);
                break;
            case "role/equip/refine":
                OperatorNode(ref rma.onRoleEquipRefineNew, onNewUpdate, operatortion);
                break;
            case "role/equip/stone":
                OperatorNode(ref rma.onRoleEquipStoneNew, onNewUpdate, operatortion);
                break;
            case "shop/ladder":
                OperatorNode(ref rma.onShopLadderNew, onNewUpdate, operatortion);
                break;
            case "shop":
                OperatorNode(ref rma.onShopNew, onNewUpdate, operatortion);
                break;
            case "shop/silver":
                OperatorNode(ref rma.onShopSilverNew, onNewUpdate, operatortion);
                break;
            case "mission/normal":
                OperatorNode(ref rma.onMissionNormalNew, onNewUpdate, operatortion);
                break;
            case "mission/today":
                OperatorNode(ref rma.onMissionTodayNew, onNewUpdate, operatortion);
                break;
            case "mission/buyBack":
                OperatorNode(ref rma.onMissionReBuyNew, onNewUpdate, operatortion);
                break;
            case "role/bag":
                OperatorNode(ref rma.onBagNew, onNewUpdate, operatortion);
                break;
            case "role/bag/card":
                OperatorNode(ref rma.onBagCardNew, onNewUpdate, operatortion);
                break;
            case "role/bag/material":
                OperatorNode(ref rma.onBagMaterialNew, onNewUpdate, operatortion);
                break;
            case "role/bag/card/call":
                OperatorNode(ref rma.onBagCardCallNew, onNewUpdate, operatortion);
                break;
            case "activity":
                OperatorNode(ref rma.onActivityNew, onNewUpdate, operatortion);
                break;
            case "activity/new/limitTimeActivity":
                OperatorNode(ref rma.onActivityNewLimitTimeActivityNew, onNewUpdate, operatortion);
                break;
            case "activity/new/serverSign":
                OperatorNode(ref rma.onActivityNewServerSignNew, onNewUpdate, operatortion);
                break;
            case "activity/plan/daySign":
                OperatorNode(ref rma.onActivityPlanDaySignNew, onNewUpdate, operatortion);
                break;
            case "activity/new/addCharge":
                OperatorNode(ref rma.onActivityNewAddChargeNew, onNewUpdate, operatortion);
                break;
            case "activity/new/addCost":
                OperatorNode(ref rma.onActivityNewAddCostNew, onNewUpdate, operatortion);
                break;
            case "activity/new/luckMoney":
                OperatorNode(ref rma.onActivityNewLuckMoneyNew, onNewUpdate, operatortion);
                break;
            case "activity/new/powerGift":
                OperatorNode(ref rma.onActivityNewPowerGiftNew, onNewUpdate, operatortion);
                break;
            case "activity/new/limitBuy":
                OperatorNode(ref rma.onActivityNewLimitBuyNew, onNewUpdate, operatortion);
                break;
            case "activity/new/onePieceBuy":
                OperatorNode(ref rma.onActivityNewOnePieceBuyNew, onNewUpdate, operatortion);
                break;
            case "activity/new/moneyBowl":
                OperatorNode(ref rma.onActivityNewMoneyBowlNew, onNewUpdate, operatortion);
                break;
            case "activity/new/rankList":
                OperatorNode(ref rma.OnActivityNewRankListNew, onNewUpdate, operatortion);
                break;
            case "activity/new/puzzle":
                OperatorNode(ref rma.OnActivityNewPuzzleNew, onNewUpdate, operatortion);
                break;
            case "copyAct":
                OperatorNode(ref rma.onCopyActNew, onNewUpdate, operatortion);
                break;
            case "copyAct/ladder":
                OperatorNode(ref rma.onCopyActLadderNew, onNewUpdate, operatortion);
                break;
            case "copyAct/goblin":
                OperatorNode(ref rma.onCopyActGoblinNew, onNewUpdate, operatortion);
                break;
            case "copyAct/magic":
                OperatorNode(ref rma.onCopyActMagicNew, onNewUpdate, operatortion);
                break;
            case "copyAct/therest":
                OperatorNode(ref rma.onCopyActTherestNew, onNewUpdate, operatortion);
                break;
            case "copyAct/boar":
                OperatorNode(ref rma.onCopyActBoarNew, onNewUpdate, operatortion);
                break;
            case "copyAct/chest":
                OperatorNode(ref rma.onCopyActChestNew, onNewUpdate, operatortion);
                break;
            case "copyAct/tower":
                OperatorNode(ref rma.onCopyActTowerNew, onNewUpdate, operatortion);
                break;
            case "copyAct/tower/getWeek":
                OperatorNode(ref rma.onCopyActTowerGetWeeksNew, onNewUpdate, operatortion);
                break;
            case "copyAct/tower/getWeek/awards":
                OperatorNode(ref rma.onCopyActTowerGetWeeksAwardsNew, onNewUpdate, operatortion);
                break;
            case "copyAct/tower/sweep":
                OperatorNode(ref rma.onCopyActTowerSweepNew, onNewUpdate, operatortion);
                break;
            case "chat":
                OperatorNode(ref rma.onChatNew, onNewUpdate, operatortion);
                break;
            case "chat/notice":
                OperatorNode(ref rma.onChatNoticeNew, onNewUpdate, operatortion);
                break;
            case "chat/private":
                OperatorNode(ref rma.onChatPrivateNew, onNewUpdate, operatortion);
                break;
            case "chat/sys":
                OperatorNode(ref rma.onChatSysNew, onNewUpdate, operatortion);
                break;
            case "chat/guildBoss":
                OperatorNode(ref rma.onChatGuildBossNew, onNewUpdate, operatortion);
                break;
            case "role/maid":
            case "menu/maid":
                OperatorNode(ref rma.onMaidNew, onNewUpdate, operatortion);
                break;
            case "maid/out":
                OperatorNode(ref rma.onMaidOutNew, onNewUpdate, operatortion);
                break;
            case "maid/out/record":
                OperatorNode(ref rma.onMaidOutRecordNew, onNewUpdate, operatortion);
                break;
            case "maid/forGift":
                OperatorNode(ref rma.onMaidFreeForGiftNew, onNewUpdate, operatortion);
                break;
            case "maid/freeHighGift":
                OperatorNode(ref rma.onMaidFreeHighGiftNew, onNewUpdate, operatortion);
                break;
            case "maid/freeSuperGift":
                OperatorNode(ref rma.onMaidFreeSuperGiftNew, onNewUpdate, operatortion);
                break;
            case "maid/new":
                OperatorNode(ref rma.onMaidNewNew, onNewUpdate, operatortion);
                break;
            case "maid/out/onekey":
                OperatorNode(ref rma.onMaidOutOneKeyNew, onNewUpdate, operatortion);
                break;
            case "maid/out/getAward":
                OperatorNode(ref rma.onMaidOutGetAward, onNewUpdate, operatortion);
                break;
            case "hero":
                OperatorNode(ref rma.onHeroNew, onNewUpdate, operatortion);
                break;
            case "hero/addFightPower":
                OperatorNode(ref rma.onHeroNew, onNewUpdate, operatortion);
                break;
            case "guild/game/battle/empty":
                OperatorNode(ref rma.onGuildGameBattleEmptyNew, onNewUpdate, operatortion);
                break;
            case "guild/game/battle":
                OperatorNode(ref rma.onGuildGameBattleNew, onNewUpdate, operatortion);
                break;
            case "guild/game/battle/bating":
                OperatorNode(ref rma.onGuildGameBattleBatingNew, onNewUpdate, operatortion);
                break;
            case "guild":
                OperatorNode(ref rma.onGuildNew, onNewUpdate, operatortion);
                break;
            case "guild/game":
                OperatorNode(ref rma.onGuildGameNew, onNewUpdate, operatortion);
                break;
            case "guild/game/guess":
                OperatorNode(ref rma.onGuildGameGuessNew, onNewUpdate, operatortion);
                break;
            case "guild/info":
                OperatorNode(ref rma.onGuildInfoNew, onNewUpdate, operatortion);
                break;
            case "guild/member/apply":
                OperatorNode(ref rma.onGuildMemberApplyNew, onNewUpdate, operatortion);
                break;
            case "guild/chat/gline":
            case "chat/guild":
                OperatorNode(ref rma.onGuildChatGLineNew, onNewUpdate, operatortion);
                break;
            case "guild/chat":
                OperatorNode(ref rma.onGuildChatNew, onNewUpdate, operatortion);
                break;
            case "guild/member":
                OperatorNode(ref rma.onGuildMemberNew, onNewUpdate, operatortion);
                break;
            case "guild/game/worldBoss":
                OperatorNode(ref rma.onGuildGameWorldBossNew, onNewUpdate, operatortion);
                break;
            case "guild/game/mantio":
                OperatorNode(ref rma.onGuildGameManitoNew, onNewUpdate, operatortion);
                break;
            case "guild/info/box":
                OperatorNode(ref rma.onGuildInfoBoxNew, onNewUpdate, operatortion);
                break;
            case "guild/info/sign":
                OperatorNode(ref rma.onGuildInfoSignNew, onNewUpdate, operatortion);
                break;
            case "guild/science":
                OperatorNode(ref rma.onGuildScienceNew, onNewUpdate, operatortion);
                break;
            case "activity/plan":
                OperatorNode(ref rma.onPlanNew, onNewUpdate, operatortion);
                break;
            case "activity/plan/egg":
                OperatorNode(ref rma.onActivityPlanEggNew, onNewUpdate, operatortion);
                break;
            case "menu/ride/rise":
                OperatorNode(ref rma.onMenuRideRiseNew, onNewUpdate, operatortion);
                break;
            case "menu/ride/hatch":
                OperatorNode(ref rma.onMenuRideHatchNew, onNewUpdate, operatortion);
                break;
            case "menu/ride":
            case "role/ride":
                OperatorNode(ref rma.onMenuRideNew, onNewUpdate, operatortion);
                break;
            case "firstCharge":
                OperatorNode(ref rma.onFirstChargeNew, onNewUpdate, operatortion);
                break;
            case "copyAct/moster":
                OperatorNode(ref rma.onCopyActMosterNew, onNewUpdate, operatortion);
                break;
            case "activity/new":
                OperatorNode(ref rma.onActivityNewNew, onNewUpdate, operatortion);
                break;
            case "artifact":
                OperatorNode(ref rma.onArtifactNew, onNewUpdate, operatortion);
                break;
            case "artifact/active":
                OperatorNode(ref rma.onArtifactActiveNew, onNewUpdate, operatortion);
                break;
            case "artifact/input":
                OperatorNode(ref rma.onArtifactInputNew, onNewUpdate, operatortion);
                break;
            case "artifact/input/max":
                OperatorNode(ref rma.onArtifactInputMaxNew, onNewUpdate, operatortion);
                break;
            case "artifact/input/buy":
                OperatorNode(ref rma.onArtifactInputBuyNew, onNewUpdate, operatortion);
                break;
            case "guideStrengthen":
                OperatorNode(ref rma.onGuideStrengthenNew, onNewUpdate, operatortion);
                break;
            case "actSeven":
                OperatorNode(ref rma.OnActSevenNew, onNewUpdate, operatortion);
                break;
            case "artifact/upgrade":
                OperatorNode(ref rma.OnArtifactUpgradeNew, onNewUpdate, operatortion);
                break;
            case "artifact/wish":
                OperatorNode(ref rma.OnArtifactWishNew, onNewUpdate, operatortion);
                break;
            case "copyAct/worldBoss/apply/battle":
                OperatorNode(ref rma.OnCopyActWorldBossApplyBattleNew, onNewUpdate, operatortion);
                break;
            case "copyAct/worldBoss/apply":
                OperatorNode(ref rma.OnCopyActWorldBossApplyNew, onNewUpdate, operatortion);
                break;
            case "copyAct/worldBoss":
                OperatorNode(ref rma.OnCopyActWorldBossNew, onNewUpdate, operatortion);
                break;
            case "copyAct/worldBoss/apply/record":
                OperatorNode(ref rma.OnCopyActWorldBossApplyRecordNew, onNewUpdate, operatortion);
                break;
            case "copyAct/worldBoss/times":
                OperatorNode(ref rma.OnCopyActWorldBossTimesNew, onNewUpdate, operatortion);
                break;
            case "limitGift":
                OperatorNode(ref rma.OnLimitGiftNew, onNewUpdate, operatortion);
                break;
        }
    }
    /// <summary>
    /// The list position selects the node through SetRed and an entry of 1 means red. Example: [1,
    /// 0, 1] marks mail red and clears the ladder record; index 2 has no case and is ignored.
    /// </summary>
    private void SetFirstRedActive(List<int> listRed)
    {
        for (int i = 0; i < listRed.Count; ++i)
        {
            SetRed(i, listRed[i] == 1 ? true : false);
        }
    }
    /// <summary>
    /// Indices without a case, such as 2, 7, 8, 14 and 21, are ignored.
    /// </summary>
    private void SetRed(int index, bool result)
    {
        switch (index)
        {
            case 0:
                SetFirstActive("menu/mail", result);
                break;
            case 1:
                SetFirstActive("ladder/record", result);
                break;
            case 10:
                SetFirstActive("menu/social/flowerRecord/page99", result);
                break;
            case 9:
                SetFirstActive("menu/social/flowerRecord/page1", result);
                break;
            case 6:
                SetFirstActive("menu/social/makeFriend", result);
                break;
            case 5:
                SetFirstActive("maid/out/record", result);
                break;
            case 12:
                SetFirstActive("activity/new/addCost", result);
                break;
            case 11:
                SetFirstActive("activity/new/addCharge", result);
                break;
            case 3:
                SetFirstActive("activity/plan/daySign", result);
                break;
            case 4:
                SetFirstActive("activity/new/luckMoney", result);
                break;
            case 13:
                SetFirstActive("guild", result);
                break;
            case 15:
                SetFirstActive("guild/info", result);
                break;
            case 16:
                SetFirstActive("guild/member/apply", result);
                break;
            case 17:
                SetFirstActive("guild/science", result);
                break;
            case 18:
                SetFirstActive("guild/game/worldBoss", result);
                break;
            case 19:
                SetFirstActive("guild/game/guess", result);
                break;
            case 20:
                SetFirstActive("guild/game/mantio", result);
                break;
            case 22:
                SetFirstActive("activity/plan", result);
                break;
            case 23:
                SetFirstActive("actionGet", result);
                break;
            case 24:
                SetFirstActive("actSeven", result);
                break;
            case 26:
                SetFirstActive("copyAct/worldBoss/apply/record", result);
                break;
            case 25:
                SetFirstActive("copyAct/worldBoss/apply/battle", result);
                break;
            case 27:
                SetFirstActive("guild/game/battle/bating", result);
                break;
            case 28:
                SetFirstActive("guild/game/battle/empty", result);
                break;
            case 29:
                SetFirstActive("copyAct/worldBoss/times", result);
                break;
            case 30:
                SetFirstActive("card/time", result);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Keys are optional and each one present is applied through SetFirstActive. The casts need
    /// every present value to hold a JSON boolean, since LitJson's bool conversion rejects other
    /// kinds.
    /// </summary>
    public void SetFirstRedActive(JsonData data)
    {
        if (((IDictionary)data).Contains("mailSign"))
        {
            SetFirstActive("menu/mail", (bool)data["mailSign"]);
        }
        if (((IDictionary)data).Contains("socialSign"))
        {
            SetFirstActive("menu/social/makeFriend", (bool)data["socialSign"]);
        }
        if (((IDictionary)data).Contains("ladderSign"))
        {
            SetFirstActive("ladder/record", (bool)data["ladderSign"]);
        }
        if (((IDictionary)data).Contains("chargeSign"))
        {
            SetFirstActive("activity/new/addCharge", (bool)data["chargeSign"]);
        }
        if (((IDictionary)data).Contains("cunsumpActSign"))
        {
            SetFirstActive("activity/new/addCost", (bool)data["cunsumpActSign"]);
        }
        if (((IDictionary)data).Contains("havaWeekSign"))
        {
            SetFirstActive("activity/new/serverSign", (bool)data["havaWeekSign"]);
        }
        if (((IDictionary)data).Contains("havaDaySign"))
        {
            SetFirstActive("activity/plan/daySign", (bool)data["havaDaySign"]);
        }
        if (((IDictionary)data).Contains("bankSign"))
        {
            SetFirstActive("activity/new/luckMoney", (bool)data["bankSign"]);
        }
        if (((IDictionary)data).Contains("maidLogSign"))
        {
            SetFirstActive("maid/out/record", (bool)data["maidLogSign"]);
        }
        if (((IDictionary)data).Contains("flowerSign99"))
        {
            SetFirstActive("menu/social/flowerRecord/page99", (bool)data["flowerSign99"]);
        }
        if (((IDictionary)data).Contains("flowerSign1"))
        {
            SetFirstActive("menu/social/flowerRecord/page1", (bool)data["flowerSign1"]);
        }
    }

    /// <summary>
    /// Recomputes every node in dependency order. Within each group the leaves come first and the
    /// aggregate last, and the top-level aggregates such as "menu", "role" and "chat" follow the
    /// groups that feed them.
    /// </summary>
    public void UpdateAll()
    {
        if (!isOpen)
        {
            return;
        }
        UpdateActivityFirstChargeRedMessage();
        UpdateRideCanRiseRedMessage();

        UpdateMaidFreeForGiftReadMessage();
        UpdateMaidFreeHighGiftRedMessage();
        UpdateMaidFreeSuperGiftRedMessage();
        UpdateMaidNewRedMessage();
        UpdateMaidOutRecordRedMessage();
        UpdateMaidOutOneKeyRedMessage();
        UpdateMaidOutGetAwardsRedMessage();
        UpdateMaidOutRedMessage();

        UpdateMaidReadMessage();

        UpdateActionGiftRedMessage();
        UpdateFarmReadMessage();
        UpdateVipReadMessage();

        UpdateMissionNormalReadMessage();
        UpdateMissionTodayReadMessage();
        UpdateMissionReBuyReadMessage();
        UpdateMissionReadMessage();

        UpdateCardDrawRedMessage();
        UpdateCardTimeRedMessage();
        UpdateCardHeroReadMessage();
        UpdateCardEquipReadMessage();
        UpdateCardsReadMessage();

        UpdateArtifactUpgradeRedMessage();
        UpdateArtifactActiveRedMessage();
        UpdateArtifactWishRedMessage();
        UpdateArtifactInputRedMessage();
        UpdateArtifactRedMessage();

        UpdateShopSilverReadMessage();
        UpdateShopLadderReadMessage(false);
        UpdateShopReadMessage();

        UpdateRoleBagMaterialReadMessage();
        UpdateRoleBagCardReadMessage();
        UpdateRoleBagReadMessage();

        UpgradeRoleUpgradeSkillStudyRedMessage();
        UpdateRoleUpgradeSkillTimeRedMessage();
        UpdateRoleUpgradeSkillRedMessage();
        UpdateRolePropertyGrowRedMessage();

        UpdateRoleTitleReadMessage();

        UpdateRolePropertyRedMessage();

        UpdateRoleEquipStrengthenRedMessage();
        UpdateRoleEquipRefineRedMessage();
        UpdateRoleEquipStoneRedMessage();
        UpdateRoleEquipRedMessage();
        // Runs after the bag, skill, property, title, equipment and maid keys have been refreshed,
        // so its "role/" scan sees all of them.
        UpdateRoleReadMessage();

        UpdateHeroAddFightPowerRedMessage();
        UpdateHeroRuneRedMessage();
        UpdateHeroRedMessage();

        UpdateActivityLimitTimeActivityReadMessage();
        UpdateActivityNewServerSignReadMessage();
        UpdateActivityMthSignReadMessage();

        UpdateActivityNewAddChargeReadMessage();
        UpdateActivityNewAddCostReadMessage();
        UpdateActivityNewLuckMoneyReadMessage();
        UpdateActivityNewPowerGiftReadMessage();

        UpdateActivityNewLimitBuyReadMessage();
        UpdateActivityNewRankListRedMessage();
        UpdateActivityNewOnePieceBuyReadMessage();
        UpdateActivityNewMoneyBowlReadMessage();

        UpdateActivityPlanEggRedMessage();
        UpdateActivityPlanRedMessage();

        UpdateActivityNewNewRedMessage();
        UpdateActivityNewPuzzleRedMessage();
        UpdateActivityRedMessage();

        UpdateCopyActWorldBossApplyRecordRedMessage();
        UpdateCopyActWorldBossApplyBattleRedMessage();
        UpdateCopyActWorldBossTimesRedMessage();
        UpdateCopyActWorldBossApplyRedMessage();
        UpdateCopyActWorldBossRedMessage();

        UpdateCopyActGoblinRedMessage();
        UpdateCopyActMagicRedMessage();
        UpdateCopyActMosterRedMessage();
        UpdateCopyActTherestRedMessage();
        UpdateCopyActBoarRedMessage();
        UpdateCopyActChestRedMessage();

        UpdateCopyActTowerGetWeeksReadMessage();
        UpdateCopyActTowerGetWeeksAwardsReadMessage();
        UpdateCopyActTowerSweepReadMessage();
        UpdateCopyActTowerReadMessage();

        UpdateCopyActLadderRecordReadMessage();
        UpdateCopyActLadderReadMessage();

        // Runs after every copy-activity leaf and sub-aggregate refreshed above.
        UpdateCopyActReadMessage();

        UpdateMenuTitleFlowerRedMessage();
        UpdateMenuTitleRedMessage();

        UpdateMenuMailReadMessage();

        UpdateMenuSocialFlowerRecordWeekAwardGetRedMessage();
        UpdateMenuSocialFlowerRecordWeekAwardRedMessage();
        UpdateMenuSocialFlowerRecordPage99RedMessage();
        UpdateMenuSocialFlowerRecordPage1RedMessage();
        UpdateMenuSocialFlowerRecord();

        UPdateMenuSocialNoticeNumReadMessage();
        UpdateMenuSocialMakeFriendReadMessage();
        UpdateMenuSocialOneKeySendReadMessage();
        UpdateMenuSocialRequestRedMessage();

        UpdateMenuMonsterRedMessage();

        UpdateMenuSocialReadMessage();

        UpdateMenuRideHatchReadMessage();
        UpdateMenuRideReadMessage();

        // Runs after every menu child, including maid, social, ride, title and mail.
        UpdateMenuReadMessage();

        UpdateChatGuildBossReadMessage();
        UpdateChatNoticeReadMessage();
        UpdateChatSysRedMessage();
        UpdateGuildChatGLineRedMessage();
        UpdateGuildChatRedMessage();

        // Runs after the guild-line updater, whose "chat/guild" key the "chat/" scan also covers.
        UpdateChatReadMessage();

        UpdaetGuildScienceRedMessage();
        UpdateGuildGameBattleBatingRedMessage();
        UpdateGuildGameBattleEmptyRedMessage();
        UpdateGuildGameBattleRedMessage();
        UpdateGuildGameMonitoRedMessage();
        UpdateGuildGameWorldBossRedMessage();
        UpdateGuildGameGuessRedMessage();
        UpdateGuildGameRedMessage();
        UpdateGuildMemberApplyRedMessage();
        UpdateGuildMemberRedMessage();
        UpdateGuildInfoSignRedMessage();
        UpdateGuildInfoBoxRedMessage();
        UpdateGuildInfoRedMessage();
        // Runs last in the guild group, after every guild leaf and sub-aggregate.
        UpdateGuildRedMessage();

        UpdateGuideStrengthenRedMessage();

        UpdateActSevenRedMessage();
        UpdateLimitGiftRedMessage();
    }

    private void UpdateActivityPlanEggRedMessage()
    {
    }

    /// <summary>
    /// Red when the server plan flag is set, otherwise when any "activity/plan/" child is red. The
    /// callback receives the computed flag.
    /// </summary>
    private void UpdateActivityPlanRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.y运营计划))
        {
            return;
        }
        string key = "activity/plan";
        bool isRed = GetRedStatus(RedType.Plan);
        if (!isRed)
        {
            isRed = IsDicValue(dicHasRed, "activity/plan");
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onPlanNew != null) rma.onPlanNew(isRed, -1);
    }

    private void UpdaetGuildScienceRedMessage()
    {
    }

    public void UpdateMenuSocialNotice()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.h好友))
        {
            return;
        }
        string key = "menu/social/notice";
    }
    private void UpdateMaidFreeForGiftReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.n女仆))
        {
            return;
        }
        string key = "maid/forGift";
        bool redFlag = false;
        // Red when any maid above level 0 and below its max level can be given a gift with the
        // user's current gift stock. Example: giftNum 5 and gift 5 qualify; gift 4 does not.
        if (DataPort.maid.IsHasLeastOneMaid() && DataPort.maid.IsHasLeasetOneCanLvUpMaid())
        {
            List<User_maid> listUm = DataPort.maid.GetDataAll();
            foreach (User_maid item in listUm)
            {
                if (item.lv < item.baseData.max && item.lv > 0 && item.baseData.giftNum <= DataPort.user.data.gift)
                {
                    redFlag = true;
                    break;
                }
            }
        }


        HandlerNewDic(key, redFlag ? 1 : -1);
        if (rma.onMaidFreeForGiftNew != null) rma.onMaidFreeForGiftNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateMaidFreeSuperGiftRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.n女仆))
        {
            return;
        }
        string key = "maid/freeSuperGift";
        bool redFlag = false;
        if (DataPort.maid.IsHasLeastOneMaid() && DataPort.maid.IsHasLeasetOneCanLvUpMaid())
        {
            // Reads the first row of base_maid_other and the user's vip row. The node is red when
            // the user's vip meets openCon and the vip's conNum still exceeds what the user has
            // used.
            Base_maidOther bmo = DBManager.I.DBH.SelectFirstDB<Base_maidOther>("base_maid_other", "1");
            User user = DataPort.user.GetUser();
            if (user != null)
            {
                int userVip = DataPort.user.GetUser().vip;
                if (bmo.openCon <= userVip)
                {
                    Base_vip bvipF = DataPort.vip.SelectFirstBase(userVip);
                    if ((bvipF.conNum - user.conNum) > 0)
                    {
                        redFlag = true;
                    }
                }
            }
        }
        HandlerNewDic(key, redFlag ? 1 : -1);
        if (rma.onMaidFreeSuperGiftNew != null) rma.onMaidFreeSuperGiftNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateMaidFreeHighGiftRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.n女仆))
        {
            return;
        }
        string key = "maid/freeHighGift";
        bool redFlag = false;
        if (DataPort.maid.IsHasLeastOneMaid() && DataPort.maid.IsHasLeasetOneCanLvUpMaid())
        {
            // Same pattern as the super gift, with openHigh as the threshold and highLv against
            // the user's highNum; the vip row is found by level in the cached list.
            Base_maidOther bmo = DBManager.I.DBH.SelectFirstDB<Base_maidOther>("base_maid_other", "1");
            User user = DataPort.user.GetUser();
            if (user != null)
            {
                int userVip = DataPort.user.GetUser().vip;
                if (bmo.openHigh <= userVip)
                {
                    Base_vip bvipF = DataPort.vip.ListBase.Find(d => d.lv == user.vip);
                    if ((bvipF.highLv - user.highNum) > 0)
                    {
                        redFlag = true;
                    }
                }
            }
        }
        HandlerNewDic(key, redFlag ? 1 : -1);
        if (rma.onMaidFreeHighGiftNew != null) rma.onMaidFreeHighGiftNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateMaidNewRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.n女仆))
        {
            return;
        }
        string key = "maid/new";
        bool redFlag = false;
        // Red when any maid sits below level 1; there is no maid-count requirement.
        List<User_maid> listUm = DataPort.maid.GetDataAll();
        User_maid um;
        for (int i = 0; i < listUm.Count; ++i)
        {
            um = listUm[i];
            if (um.lv < 1)
            {
                redFlag = true;
                break;
            }
        }
        HandlerNewDic(key, redFlag ? 1 : -1);
        if (rma.onMaidNewNew != null) rma.onMaidNewNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of "maid/out/" children, forced clear when the user has no maid.
    /// </summary>
    private void UpdateMaidOutRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.n女仆) || !OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游))
        {
            return;
        }
        string key = "maid/out";
        bool isRed = IsDicValue(dicHasRed, key);
        if (!DataPort.maid.IsHasLeastOneMaid())
        {
            isRed = false;
        }
        HandlerNewDic(key, isRed ? 1 : -1);
        if (rma.onMaidOutNew != null) rma.onMaidOutNew(dicHasRed[key] == RED_HAS ? true : false, -1);

    }

    private void UpdateMaidOutRecordRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.n女仆) || !OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游))
        {
            return;
        }
        int result = -1;
        string keyName = "maid/out/record";
        // Mirrors the sticky record flag, which SetFirstActive raises from the server push; only
        // the value 1 counts.
        if (dicOneHasRed.ContainsKey(keyName) && dicOneHasRed[keyName] == 1)
        {
            result = 1;
        }
        HandlerNewDic(keyName, result != -1 ? 1 : 0);
        if (rma.onMaidOutRecordNew != null)
        {
            rma.onMaidOutRecordNew(dicHasRed[keyName] == RED_HAS ? true : false, -1);
        }
    }

    private void UpdateMaidOutOneKeyRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.n女仆) || !OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游))
        {
            return;
        }
        string key = "maid/out/onekey";
        bool isRed = false;
        // Requires a maid and fewer maids out than the travel limit. Under the timed open mode,
        // the travel window must also be open; under the unlimited mode the limit check alone
        // decides. Other modes leave the node clear.
        if (DataPort.maid.IsHasLeastOneMaid() && DataPort.user.data.maidNum < DataPort.maid.travelMaxNum)
        {
            switch (VersionInit.Instance.versionVo.maidOpenType)
            {
                case VersionEnum.MaidOpenType.时间限制:
                    if (DataPort.maid.IsTimeCanOut())
                    {
                        isRed = true;
                    }
                    break;
                case VersionEnum.MaidOpenType.时间无限制:
                    isRed = true;
                    break;
            }
        }
        HandlerNewDic(key, isRed == true ? 1 : 0);
        if (rma.onMaidOutOneKeyNew != null) rma.onMaidOutOneKeyNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// The key "maid" makes IsDicValue scan for "maid/", covering the out, gift and new leaves. The
    /// result is stored under both "role/maid" and "menu/maid" so the role and menu aggregates
    /// include it, and the delegate receives the role value.
    /// </summary>
    private void UpdateMaidReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.n女仆))
        {
            return;
        }
        string roleKey = "role/maid";
        string menuKey = "menu/maid";
        string key = "maid";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(roleKey, isRed ? 1 : 0);
        HandlerNewDic(menuKey, isRed ? 1 : 0);
        if (rma.onMaidNew != null) rma.onMaidNew(dicHasRed[roleKey] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Red when any "role/equip/" child is red, or when one of the six equipment types finds an
    /// improvement. An empty slot counts if the role's career owns an item of that type, and a
    /// filled slot counts if a stronger item could be dressed. The result only reaches the callback
    /// and is not stored in dicHasRed.
    /// </summary>
    private void UpdateRoleEquipRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.z主角装备标签页))
        {
            return;
        }
        string key = "role/equip";
        bool isRed = IsDicValue(dicHasRed, key);
        if (!isRed)
        {
            List<User_equip> curEquip = DataPort.equip.GetUserEquipList(1);
            for (int i = 1; i <= 6; i++)
            {
                User_equip ue = curEquip.Find(d => d.BaseEquip.type == i);
                if (ue == null)
                {
                    List<User_equip> allEquip = DataPort.equip.GetUserEquipList(DataPort.user.Role.BasePet.career, i, false);
                    if (allEquip.Count > 0)
                    {
                        isRed = true;
                        break;
                    }
                }
                else
                {
                    isRed = DataPort.equip.IsHasMostPowerEquipCanDress(ue);
                    if (isRed)
                    {
                        break;
                    }
                }
            }
        }
        if (rma.onRoleEquipNew != null)
        {
            rma.onRoleEquipNew(isRed, -1);
        }

    }

    /// <summary>
    /// Checks every item the role wears, provided the user owns any gem. An item is red when it has
    /// an empty slot and either no gems at all, or an owned gem whose type is not yet socketed in
    /// it. It is also red when a socketed gem can be upgraded. Example: sockets hold types 1 and 2
    /// and two type-3 gems are owned, so the node turns red.
    /// </summary>
    private void UpdateRoleEquipStoneRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.z主角宝石))
        {
            return;
        }
        string key = "role/equip/stone";
        int isRed = -1;
        List<User_equip> curEquip = DataPort.equip.GetUserEquipList(1);
        List<User_gem> listGemData = DataPort.gem.GetAllUserGem();
        if (listGemData.Count > 0)
        {
            User_equip ue;
            List<User_gem> findGem;
            for (int i = 0; i < curEquip.Count; ++i)
            {
                ue = curEquip[i];
                if (DataPort.equip.IsEquipHasSlotEmpty(ue))
                {
                    if (ue.Gems.Count == 0)
                    {
                        isRed = 1;
                        break;
                    }
                    else
                    {
                        checkType.Clear();
                        foreach (User_gem item in ue.Gems.Values)
                        {
                            checkType.Add(item.BaseGem.type);
                        }
                        findGem = listGemData.FindAll(d => d.num > 0 && checkType.IndexOf(d.BaseGem.type) == -1);
                        if (findGem.Count > 0)
                        {
                            isRed = 1;
                            break;
                        }
                    }
                }
                foreach (User_gem item in ue.Gems.Values)
                {
                    if (DataPort.equip.IsEquipSlotCanUpgrade(ue, item))
                    {
                        isRed = 1;
                        break;
                    }
                }
                if (isRed == 1)
                {
                    break;
                }
            }
        }
        HandlerNewDic(key, isRed != -1 ? 1 : 0);
        if (rma.onRoleEquipStoneNew != null) rma.onRoleEquipStoneNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void HandlerActionInvoke(Action<bool, int> act, bool red, int redIndex = -1)
    {
        if (act != null)
        {
            act(red, redIndex);
        }

    }

    private void UpdateRoleEquipRefineRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.z主角精炼))
        {
            return;
        }
        string key = "role/equip/refine";
        int isRed = -1;
        List<User_equip> curEquip = DataPort.equip.GetUserEquipList(1);
        // Requires at least one refine dust item in stock before any equipment is examined.
        List<User_item> listItemData = DataPort.item.GetAllEquipRefineDust().FindAll(item => item.num > 0);
        if (listItemData.Count > 0)
        {
            int curLv = DataPort.user.Role.lv;
            Base_equip_refine ber = null;
            User_equip ue;
            for (int i = 0; i < curEquip.Count; ++i)
            {
                ue = curEquip[i];
                // The version decides how the next refine rank is matched, by equipment quality or
                // by equipment slot type.
                switch (VersionInit.Instance.versionVo.equipType)
                {
                    case VersionEnum.EquipType.品质:
                        ber = DataPort.equip.ListBaseEquipRefine.Find(d => d.rank == ue.rank + 1 && d.quality == ue.BaseEquip.quality);
                        break;
                    case VersionEnum.EquipType.位置:
                        ber = DataPort.equip.ListBaseEquipRefine.Find(d => d.rank == ue.rank + 1 && d.type == ue.BaseEquip.type);
                        break;
                }

                if (ber != null)
                {
                    int equipRank = ue.rank;
                    // An item may be refined while its rank is at most a tenth of the role level,
                    // using integer division. Example: role level 35 gives 3, so rank 3 qualifies
                    // and rank 4 does not.
                    if (equipRank <= curLv / 10)
                    {
                        isRed = 1;
                        break;
                    }
                }
            }
        }
        HandlerNewDic(key, isRed != -1 ? 1 : 0);
        if (rma.onRoleEquipRefineNew != null) rma.onRoleEquipRefineNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// The first pass counts maxed items, turns red as soon as an item can rise with enough
    /// materials and gold, and checks the shared strengthen material once. The second pass runs
    /// when not everything is maxed and nothing matched. It goes red when some item is below the
    /// cap, the material is enough, and not every item can rise. Example: 6 items, none maxed, 2
    /// able to rise, material enough, so 2 != 6 makes it red.
    /// </summary>
    private void UpdateRoleEquipStrengthenRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.z装备强化))
        {
            return;
        }
        string key = "role/equip/strengthen";
        int isRed = -1;
        List<User_equip> curEquip = DataPort.equip.GetUserEquipList(1);

        bool enoughMatrial = false;
        bool isFirstValueChage = false;
        int maxLvCount = 0;
        int riseCount = curEquip.Count;
        int curRiseCount = 0;
        User_equip ue;
        for (int i = 0; i < curEquip.Count; ++i)
        {
            ue = curEquip[i];
            // An item counts as maxed when one more level would exceed the configured equipment
            // cap.
            if (ue.lv + 1 > DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX))
            {
                maxLvCount++;
            }
            else
            {
                if (DataPort.equip.IsCanRiseEquip(ue))
                {
                    if (DataPort.equip.IsEquipMatrialAllEnough(ue) && DataPort.equip.IsEquipRiseGoldEnough(ue))
                    {
                        isRed = 1;
                        break;
                    }
                }

                if (!isFirstValueChage)
                {
                    isFirstValueChage = true;
                    if (DataPort.equip.IsEquipStrengthenMatEnough())
                    {
                        enoughMatrial = true;
                    }
                }
            }
        }

        if (maxLvCount != riseCount && isRed == -1)
        {
            bool isMaxNext = true;
            for (int i = 0; i < curEquip.Count; ++i)
            {
                if (DataPort.equip.IsCanRiseEquip(curEquip[i]))
                {
                    curRiseCount++;
                }
                if (curEquip[i].lv < DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX))
                {
                    isMaxNext = false;
                }
            }
            if (!isMaxNext)
            {
                if (enoughMatrial)
                {
                    if (curRiseCount != riseCount)
                    {
                        isRed = 1;
                    }
                }
            }
        }
        HandlerNewDic(key, isRed != -1 ? 1 : 0);
        if (rma.onRoleEquipStrengthenNew != null) rma.onRoleEquipStrengthenNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of "role/property/" children; it only notifies and does not store into dicHasRed.
    /// </summary>
    private void UpdateRolePropertyRedMessage()
    {
        string key = "role/property";
        bool isRed = IsDicValue(dicHasRed, key);
        if (rma.onRolePropertyNew != null)
        {
            rma.onRolePropertyNew(isRed, -1);
        }

    }
    private void UpdateMenuTitleRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.c称号))
        {
            return;
        }
        string key = "menu/title";
        // Passing an empty split makes the search string "menu/title" itself, which matches that
        // key and "menu/title/flower" alike. The result only reaches the callback.
        bool isRed = IsDicValue(dicHasRed, key, string.Empty);
        if (rma.onMenuTitleNew != null)
        {
            rma.onMenuTitleNew(isRed ? true : false, -1);
        }

    }
    private void UpdateMenuTitleFlowerRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.c称号))
        {
            return;
        }
        string key = "menu/title/flower";

        int uid = DataPort.user.GetUser().uid;
        int result = -1;

        int recordRed = -1;
        // Red only when the stored record under the empty-data key is 1; onUpdateTitleRec writes
        // that record.
        recordRed = ReadRedRecord(uid.ToString(), "menu/title/flower", string.Empty);
        if (recordRed == 1)
        {
            result = 1;
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onMenuTitleFlowerNew != null)
        {
            rma.onMenuTitleFlowerNew(dicHasRed[key] == RED_HAS ? true : false, -1);
        }
    }
    private void UpdateRoleTitleReadMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.c称号))
        {
            return;
        }
        string key = "role/property/title";
        int result = -1;

        int uid = DataPort.user.GetUser().uid;
        int recordRed = -1;
        // Same rule for the role title record.
        recordRed = ReadRedRecord(uid.ToString(), "role/property/title", string.Empty);
        if (recordRed == 1)
        {
            result = 1;
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onRolePropertyTitleNew != null)
        {
            rma.onRolePropertyTitleNew(dicHasRed[key] == RED_HAS ? true : false, -1);
        }
    }

    private void UPdateMenuSocialNoticeNumReadMessage()
    {
        string key = "menu/social/num";
        // Red while the social port reports any pending notice.
        int num = DataPort.social.GetSocialNoticeNum();
        HandlerNewDic(key, num > 0 ? 1 : 0);
        if (rma.onMenumSocialNumNew != null) rma.onMenumSocialNumNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateMenuMonsterRedMessage()
    {
        // Skipped entirely when the version uses the other monster-card mode or closes the
        // card-monster feature.
        if (VersionInit.Instance.versionVo.monsterCardType == VersionEnum.MonsterCardType.魔物图鉴 || VersionInit.Instance.versionVo.cardMonsterOpenType == VersionEnum.CardMonsterOpenType.关闭)
        {
            return;
        }
        if (!IsEnoughLvOpen(BtnFuncCellType.m魔物图鉴))
        {
            return;
        }
        string key = "menu/monster";
        bool isRed = DataPort.monsterC.Red_HasActiv();
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onMenuMonsterNew != null) rma.onMenuMonsterNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateChatNoticeReadMessage()
    {
        string key = "chat/notice";
        // Follows the chat port's own red check for notices.
        int result = DataPort.chat.isShowRed() ? 1 : -1;
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onChatNoticeNew != null) rma.onChatNoticeNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Scans the whole map for keys containing "chat/". Because the match uses IndexOf,
    /// "guild/chat/gline" counts as well as "chat/sys" or "chat/guild". The callback fires true at
    /// the first red key and false when none is found; nothing is stored.
    /// </summary>
    private void UpdateChatReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.l聊天))
        {
            return;
        }
        bool result = false;
        string key = "chat/";
        foreach (string item in dicHasRed.Keys)
        {
            if (item.IndexOf(key) != -1 && dicHasRed[item] == RED_HAS)
            {
                result = true;
                if (rma.onChatNew != null)
                {
                    rma.onChatNew(true, -1);
                }
                break;
            }
        }
        if (result)
        {
            return;
        }

        if (rma.onChatNew != null)
        {
            rma.onChatNew(false, -1);
        }
    }

    /// <summary>
    /// Aggregate of "copyAct/" children; it only notifies and has no feature check.
    /// </summary>
    public void UpdateCopyActReadMessage()
    {
        string key = "copyAct";
        bool isRed = IsDicValue(dicHasRed, key);
        if (rma.onCopyActNew != null) rma.onCopyActNew(isRed, -1);
    }

    /// <summary>
    /// Skipped when the version has no monster cards; otherwise it follows the monster port's
    /// activation check.
    /// </summary>
    private void UpdateCopyActMosterRedMessage()
    {
        if (VersionInit.Instance.versionVo.monsterCardType == VersionEnum.MonsterCardType.无)
        {
            return;
        }
        if (!OpenFunc.IsOpen(BtnFuncCellType.m魔物图鉴))
        {
            return;
        }
        string key = "copyAct/moster";
        bool isRed = DataPort.monsterC.Red_HasActiv();
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onCopyActMosterNew != null) rma.onCopyActMosterNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateCopyActChestRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾))
        {
            return;
        }
        string key = "copyAct/chest";
        int isRed = -1;
        User_chest uc = DataPort.chest.userChest;
        // Red when the chest count still has room below the open maximum. Example: maximum 3 with
        // 1 used leaves 2, so it is red. Under the timed mode the chest must also be open now.
        if (uc != null && DataPort.chest.GetChestOpenMaxNum() - DataPort.chest.userChest.num > 0)
        {
            isRed = 1;
        }
        bool canPlayTime = true;
        switch (VersionInit.Instance.versionVo.gulfType)
        {
            case VersionEnum.GulfType.时间开启:
                canPlayTime = DataPort.chest.IsTimeOpenChest();
                break;
        }
        HandlerNewDic(key, isRed == -1 || !canPlayTime ? 0 : 1);
        if (rma.onCopyActChestNew != null) rma.onCopyActChestNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateCopyActBoarRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.y野猪大作战))
        {
            return;
        }
        string key = "copyAct/boar";
        int isRed = -1;
        // Red when attempts remain for chapter 4. Under the timed activity mode, that chapter must
        // also be open now.
        User_copyActNum ucan = DataPort.copyAct.GetCopyNumBuyChapter(4);
        if (ucan.num > 0)
        {
            isRed = 1;
        }
        bool canPlayTime = true;
        switch (VersionInit.Instance.versionVo.copyActivityTimeType)
        {
            case VersionEnum.CopyActivityOpenType.时间开启:
                canPlayTime = DataPort.copyAct.IsTimeOpen(4);
                break;
        }
        HandlerNewDic(key, isRed == -1 || !canPlayTime ? 0 : 1);
        if (rma.onCopyActBoarNew != null) rma.onCopyActBoarNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }
    private void UpdateCopyActTherestRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.j剿灭余党))
        {
            return;
        }
        string key = "copyAct/therest";
        int isRed = -1;
        // Same rule for chapter 2.
        User_copyActNum ucan = DataPort.copyAct.GetCopyNumBuyChapter(2);
        if (ucan.num > 0)
        {
            isRed = 1;
        }
        bool canPlayTime = true;
        switch (VersionInit.Instance.versionVo.copyActivityTimeType)
        {
            case VersionEnum.CopyActivityOpenType.时间开启:
                canPlayTime = DataPort.copyAct.IsTimeOpen(2);
                break;
        }
        HandlerNewDic(key, isRed == -1 || !canPlayTime ? 0 : 1);
        if (rma.onCopyActTherestNew != null) rma.onCopyActTherestNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateCopyActMagicRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.m魔法森林))
        {
            return;
        }
        string key = "copyAct/magic";
        int isRed = -1;
        // Same rule for chapter 1.
        User_copyActNum ucan = DataPort.copyAct.GetCopyNumBuyChapter(1);
        if (ucan.num > 0)
        {
            isRed = 1;
        }
        bool canPlayTime = true;

        switch (VersionInit.Instance.versionVo.copyActivityTimeType)
        {
            case VersionEnum.CopyActivityOpenType.时间开启:
                canPlayTime = DataPort.copyAct.IsTimeOpen(1);
                break;
        }
        HandlerNewDic(key, isRed == -1 || !canPlayTime ? 0 : 1);
        if (rma.onCopyActMagicNew != null) rma.onCopyActMagicNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateCopyActGoblinRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.x小偷哥布林))
        {
            return;
        }
        string key = "copyAct/goblin";
        // Same rule for chapter 3; the time check simply runs before the count check here.
        User_copyActNum ucan = DataPort.copyAct.GetCopyNumBuyChapter(3);
        bool canPlayTime = true;
        switch (VersionInit.Instance.versionVo.copyActivityTimeType)
        {
            case VersionEnum.CopyActivityOpenType.时间开启:
                canPlayTime = DataPort.copyAct.IsTimeOpen(3);
                break;
        }
        int isRed = -1;
        if (ucan.num > 0)
        {
            isRed = 1;
        }
        HandlerNewDic(key, isRed == -1 || !canPlayTime ? 0 : 1);
        if (rma.onCopyActGoblinNew != null) rma.onCopyActGoblinNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of "copyAct/worldBoss/" children; it has no feature check.
    /// </summary>
    public void UpdateCopyActWorldBossRedMessage()
    {
        string key = "copyAct/worldBoss";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.OnCopyActWorldBossNew != null) rma.OnCopyActWorldBossNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateCopyActWorldBossTimesRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.s世界Boss))
        {
            return;
        }
        string key = "copyAct/worldBoss/times";
        // Reads the server flag for remaining world-boss attempts.
        bool isRed = GetRedStatus(RedType.WorldBossNum);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.OnCopyActWorldBossTimesNew != null) rma.OnCopyActWorldBossTimesNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of the two apply leaves under "copyAct/worldBoss/apply/".
    /// </summary>
    public void UpdateCopyActWorldBossApplyRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.s世界Boss))
        {
            return;
        }
        string key = "copyAct/worldBoss/apply";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.OnCopyActWorldBossApplyNew != null) rma.OnCopyActWorldBossApplyNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateCopyActWorldBossApplyBattleRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.s世界Boss))
        {
            return;
        }
        string key = "copyAct/worldBoss/apply/battle";
        int result = -1;
        // Reads the server flag for world-boss invitations.
        result = GetRedStatus(RedType.WorldBossInvite) ? 1 : -1;
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.OnCopyActWorldBossApplyBattleNew != null) rma.OnCopyActWorldBossApplyBattleNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateCopyActWorldBossApplyRecordRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.s世界Boss))
        {
            return;
        }
        string key = "copyAct/worldBoss/apply/record";
        // Reads the server flag for accepted world-boss requests.
        int result = GetRedStatus(RedType.WorldBossAccept) ? 1 : -1;
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.OnCopyActWorldBossApplyRecordNew != null) rma.OnCopyActWorldBossApplyRecordNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void InitWorldBossHasData()
    {
        // One-way switch: once true it stays true for the life of the instance.
        if (!firstWorldBossHasData)
        {
            firstWorldBossHasData = true;
        }
    }

    public void InitWorldBossRedMessage()
    {
        if (!firstWorldBossInit)
        {
            firstWorldBossInit = true;
        }
    }

    /// <summary>
    /// 角色推荐装备红点
    /// </summary>
    private void UpdateRoleRecommonEquip()
    {
        string key = "role/recommonEquip";
        int result = -1;
        List<User_pet> list = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL);
        int career;
        int position;
        List<User_equip> equipList;
        Base_equip recommEquip;
        foreach (User_pet item in list)
        {
            career = item.BasePet.career;
            position = item.position;
            for (int i = 0; i < 6; ++i)
            {
                int type = i + 1;
                equipList = DataPort.equip.GetUserEqlipListOrderByFightPower(career, type);
                recommEquip = CommonAPI.GetRecommonBaseEquip(equipList, career, type, position);
                if (recommEquip != null)
                {
                    result = 1;
                    break;
                }
            }
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
    }
    /// <summary>
    /// 角色一键装备红点
    /// </summary>
    private void UpdateRoleOneEquipReadMessage()
    {
        string key = "role/oneEquip";
        int result = -1;
        List<User_pet> list = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL);
        List<User_equip> curEquip;
        int nextLv;
        foreach (User_pet item in list)
        {
            curEquip = DataPort.equip.GetUserEquipList(item.position);
            nextLv = DataPort.user.Role.lv * 2;
            foreach (User_equip ue in curEquip)
            {
                Base_equip btm = ue.BaseEquip;
                if (ue.lv < nextLv)
                {
                    result = 1;
                    break;
                }
            }
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onRoleOneEquipNew != null)
            rma.onRoleOneEquipNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// 一键强化红点
    /// </summary>
    private void UpdateRoleOneEquipsStrengRedMessage()
    {
        string key = "role/oneStrengthen";
        int result = -1;
        List<User_pet> list = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL);
        User_equip ueB;
        User_equip ue;
        int career;
        foreach (User_pet item in list)
        {
            career = item.BasePet.career;
            for (int i = 0; i < 6; ++i)
            {
                int type = i + 1;
                ueB = DataPort.equip.GetMostPowerfulEquip(career, type, false);
                ue = item.Equips.Find(d => d.BaseEquip.type == type);
                if (ueB != null)
                {
                    if (ue != null)
                    {
                        if (ueB.SortOrder > ue.SortOrder)
                        {
                            result = 1;
                            break;
                        }
                    }
                    else
                    {
                        result = 1;
                        break;
                    }
                }
            }
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onRoleOneStrenthenNew != null)
            rma.onRoleOneStrenthenNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateActivityNewMoneyBowlReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new/moneyBowl";
        int result = -1;
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onActivityNewMoneyBowlNew != null) rma.onActivityNewMoneyBowlNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateActivityNewOnePieceBuyReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new/onePieceBuy";
        int result = -1;
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onActivityNewOnePieceBuyNew != null) rma.onActivityNewOnePieceBuyNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateActivityNewLimitBuyReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new/limitBuy";
        int result = -1;
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onActivityNewLimitBuyNew != null) rma.onActivityNewLimitBuyNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateActivityNewPowerGiftReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new/powerGift";
        int result = 0;
        // Follows the activity port's action status; the value is written directly as 0 or 1.
        if (DataPort.activity.GetActionStatus())
        {
            result = 1;
        }
        HandlerNewDic(key, result);
        if (rma.onActivityNewPowerGiftNew != null) rma.onActivityNewPowerGiftNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateActivityNewLuckMoneyReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new/luckMoney";
        int result = -1;
        // Red when the server bank flag is set, or when a pending bankTime other than -1 or 0 has
        // been reached. Example: bankTime 500 with server time 600 is red.
        result = GetRedStatus(RedType.Bank) ? 1 : -1;
        if (result == -1)
        {
            if (bankTime == 0 || bankTime == -1)
                result = -1;
            else if (bankTime <= Singleton.Instance.curServerTime)
            {
                result = 1;
            }
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onActivityNewLuckMoneyNew != null) rma.onActivityNewLuckMoneyNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateActivityNewAddCostReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new/addCost";
        int result = -1;
        // Reads the server flag for the consumption activity.
        bool isRed = GetRedStatus(RedType.Consumption);
        if (isRed)
        {
            result = 1;
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onActivityNewAddCostNew != null) rma.onActivityNewAddCostNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateActivityNewPuzzleRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new/puzzle";
        int result = -1;
        // Needs the picture activity to exist and the puzzle port to request a tip.
        Base_activity ba = DataPort.activity.baseActivList.Find(d => d.id == (int)ActivityType.Picture);
        if (ba != null && DataPort.puzzle.IsRedTip)
        {
            result = 1;
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.OnActivityNewPuzzleNew != null) rma.OnActivityNewPuzzleNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateActivityNewAddChargeReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new/addCharge";
        int result = -1;
        // Reads the server flag for the charge activity.
        bool isRed = GetRedStatus(RedType.Charge);
        if (isRed)
        {
            result = 1;
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onActivityNewAddChargeNew != null) rma.onActivityNewAddChargeNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateActivityDaySignReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/plan/daySign";
        int result = -1;

        List<Base_sign> listBs = DataPort.sign.BaseListBuyType((int)VersionEnum.SignType.SIGN);
        foreach (Base_sign item in listBs)
        {
            int day = item.day;
            bool isWeek = item.type == 0 ? true : false;
            string[] priceArr = item.prize.ToArray(',');
            if (DataPort.sign.GetDataAll().Count <= 0)
            {
                break;
            }
            string[] status = isWeek ? DataPort.sign.GetDataAll()[0].weekStatus : DataPort.sign.GetDataAll()[0].daysStatus;
            int time = isWeek ? DataPort.sign.GetDataAll()[0].weekTime : DataPort.sign.GetDataAll()[0].daysTime;
            int num = isWeek ? DataPort.sign.GetDataAll()[0].weekSignNum : DataPort.sign.GetDataAll()[0].daysSignNum;
            string strS = status[day - 1];
            int nowS = int.Parse(strS);
            if (nowS == 0)
            {
                DateTime dt = Func.GetTime(GameVO.TIME_SERVER_TIMESTAMP.ToString());
                string numMonth = dt.Month.ToString().Length == 1 ? "0" + dt.Month : dt.Month.ToString();
                string numDAY = dt.Day.ToString().Length == 1 ? "0" + dt.Day : dt.Day.ToString();
                int tempA = time;
                int tempB = int.Parse(dt.Year.ToString() + numMonth + numDAY);
                if (tempA < tempB && (num + 1) == day && nowS == 0)
                {
                    result = 1;
                    break;
                }
            }
            else if (nowS == 3)
            {
                result = 1;
                break;
            }
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onActivityPlanDaySignNew != null) rma.onActivityPlanDaySignNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// This is the updater that "activity/plan/daySign" dispatches to. It reads the server
    /// month-sign flag and is gated on the plan feature.
    /// </summary>
    private void UpdateActivityMthSignReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.y运营计划))
        {
            return;
        }
        string key = "activity/plan/daySign";
        int result = -1;
        bool isRed = GetRedStatus(RedType.MonthSign);
        if (isRed)
        {
            result = 1;
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onActivityPlanDaySignNew != null) rma.onActivityPlanDaySignNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Walks the type-0 sign rows, using the first stored sign record. A row is red when its status
    /// is 3, or when its status is 0 and several conditions hold: today's date number is above the
    /// stored time, the row's day is the next day to sign, and fewer than 7 days are signed.
    /// </summary>
    private void UpdateActivityNewServerSignReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new/serverSign";
        int result = -1;

        List<Base_sign> listBs = DataPort.sign.BaseListBuyType(0);
        foreach (Base_sign item in listBs)
        {
            int day = item.day;
            bool isWeek = item.type == 0 ? true : false;
            string[] priceArr = item.prize.ToArray(',');
            // Stops when no sign record has loaded yet; otherwise reads the first record.
            if (DataPort.sign.GetDataAll().Count <= 0)
            {
                break;
            }
            string[] status = isWeek ? DataPort.sign.GetDataAll()[0].weekStatus : DataPort.sign.GetDataAll()[0].daysStatus;
            int time = isWeek ? DataPort.sign.GetDataAll()[0].weekTime : DataPort.sign.GetDataAll()[0].daysTime;
            int num = isWeek ? DataPort.sign.GetDataAll()[0].weekSignNum : DataPort.sign.GetDataAll()[0].daysSignNum;
            int dayIndex = day - 1;
            if (status.Length <= 0)
            {
                continue;
            }
            // Out-of-range days use the last status entry. Example: day 9 against a 7-entry status
            // array gives index 8, which is clamped to 6.
            string strS = status[dayIndex < status.Length ? dayIndex : status.Length - 1];
            int nowS = int.Parse(strS);
            if (nowS == 0)
            {
                // The date is rebuilt as an integer of the form YYYYMMDD, padding single-digit
                // months and days with a leading zero, so it can be compared numerically with the
                // stored time.
                DateTime dt = Func.GetTime(GameVO.TIME_SERVER_TIMESTAMP.ToString());
                string numMonth = dt.Month.ToString().Length == 1 ? "0" + dt.Month : dt.Month.ToString();
                string numDAY = dt.Day.ToString().Length == 1 ? "0" + dt.Day : dt.Day.ToString();
                int tempA = time;
                int tempB = int.Parse(dt.Year.ToString() + numMonth + numDAY);
                if (tempA < tempB && (num + 1) == day && nowS == 0 && num < 7)
                {
                    result = 1;
                    break;
                }
            }
            else if (nowS == 3)
            {
                result = 1;
                break;
            }
        }
        HandlerNewDic(key, result != -1 ? 1 : 0);
        if (rma.onActivityNewServerSignNew != null) rma.onActivityNewServerSignNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateRoleBagCardReadMessage()
    {
        string key = "role/bag/card";
        int redvalue = -1;
        int[] types = new int[] { 3 };
        List<User_pet> cardsAll;
        cardsAll = DataPort.pet.GetAllUserPet();
        if (cardsAll != null)
        {
            // FindIndex returns -1 when no pet can be called up, otherwise a position of 0 or
            // more, which marks the node red.
            redvalue = cardsAll.FindIndex(d => DataPort.pet.IsPetCanCallUp(d));
        }
        HandlerNewDic(key, redvalue != -1 ? 1 : 0);
        if (rma.onBagCardNew != null)
        {
            rma.onBagCardNew(dicHasRed[key] == RED_HAS ? true : false, -1);
        }
    }

    public void UpdateRoleBagMaterialReadMessage()
    {
        string key = "role/bag/material";
        int redvalue = -1;
        int[] types = new int[] { 3 };
        List<User_item> cardsAll;
        cardsAll = DataPort.item.GetAllUserByType(types);
        // Red when any type-3 item has reached the "num" value in its base property data; each
        // such item's data must contain that key for the lookup.
        redvalue = cardsAll.FindIndex(d =>
        {
            JsonData jd = d.BaseItem.propertyData;
            return d.num >= (int)jd["num"];
        });

        HandlerNewDic(key, redvalue != -1 ? 1 : 0);
        if (rma.onBagMaterialNew != null)
        {
            rma.onBagMaterialNew(dicHasRed[key] == RED_HAS ? true : false, -1);
        }
    }

    /// <summary>
    /// Prefix scan over "role/bag/"; the callback fires true at the first red key and false
    /// otherwise, and nothing is stored.
    /// </summary>
    public void UpdateRoleBagReadMessage()
    {
        bool isFindRedLock = false;
        string lockName = "role/bag/";
        foreach (string item in dicHasRed.Keys)
        {
            if (item.IndexOf(lockName) != -1 && dicHasRed[item] == RED_HAS)
            {
                isFindRedLock = true;

                if (rma.onBagNew != null)
                {
                    rma.onBagNew(true, -1);
                }
                break;
            }
        }
        if (isFindRedLock)
        {
            return;
        }
        if (rma.onBagNew != null)
        {
            rma.onBagNew(false, -1);
        }
    }

    public void UpdateMissionTodayReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.r日常任务))
        {
            return;
        }
        string key = "mission/today";
        // Red when any daily mission has status 1, otherwise when the daily box can be taken.
        int indexValue = DataPort.missionDaily.GetAllUserMission().FindIndex(d => d.status == 1);
        if (indexValue == -1)
        {
            indexValue = DataPort.missionDaily.HasGetBox() ? 1 : -1;
        }
        HandlerNewDic(key, indexValue != -1 ? 1 : 0);
        if (rma.onMissionTodayNew != null) rma.onMissionTodayNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateMissionNormalReadMessage()
    {
        string key = "mission/normal";
        // Red when a mission with base data is unreceived, has status 1 and has reached its
        // required count. Missions without base data are skipped.
        int indexValue = DataPort.mission.GetAllUserMission().FindIndex(d =>
        {
            if (d.BaseMission != null)
            {
                return !d.isReceive && d.status == 1 && d.progress >= d.BaseMission.c_num;
            }
            return false;
        });
        HandlerNewDic(key, indexValue != -1 ? 1 : 0);
        if (rma.onMissionNormalNew != null) rma.onMissionNormalNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Prefix scan over "shop/", skipped entirely for the hero-battle server type.
    /// </summary>
    public void UpdateShopReadMessage()
    {
        if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.英雄战斗)
        {
            return;
        }
        bool isFindRedLock = false;
        string lockName = "shop/";
        foreach (string item in dicHasRed.Keys)
        {
            if (item.IndexOf(lockName) != -1 && dicHasRed[item] == RED_HAS)
            {
                isFindRedLock = true;

                if (rma.onShopNew != null)
                {
                    rma.onShopNew(true, -1);
                }
                break;
            }
        }
        if (isFindRedLock)
        {
            return;
        }
        if (rma.onShopNew != null)
        {
            rma.onShopNew(false, -1);
        }
    }

    public void UpdateShopSilverReadMessage()
    {
        if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.英雄战斗)
        {
            return;
        }
        if (!IsEnoughLvOpen(BtnFuncCellType.j晶石商店))
        {
            return;
        }
        string key = "shop/silver";
        // Same scheme as the guide updater. A missing sticky key leaves result 0. A key holding 0
        // enables the within-1 test against SilverRefresh, and a hit saves the record and raises
        // the sticky flag. A nonzero sticky value is copied through unchanged.
        int result = 0;
        bool isHasData = true;
        if (dicOneHasRed.ContainsKey(key))
        {
            result = dicOneHasRed[key];
            if (result == 0)
            {
                isHasData = false;
            }
        }
        if (!isHasData)
        {
            for (int i = 0; i < SilverRefresh.Length; ++i)
            {
                int serverTime = Singleton.Instance.curServerTime;
                int dayZero = Singleton.Instance.dayZero;
                int strrefTime = SilverRefresh[i];
                int nelTime = System.Math.Abs(serverTime - dayZero - strrefTime);
                if (nelTime <= 1)
                {
                    SaveRedRecord(DataPort.user.GetUser().uid.ToString(), key, string.Empty, 1);
                    result = 1;
                    HandlerNewDic(key, result, 1);
                }
            }
        }
        HandlerNewDic(key, result);
        if (rma.onShopSilverNew != null) rma.onShopSilverNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateShopLadderReadMessage(bool forseRed = false)
    {
        if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.英雄战斗)
        {
            return;
        }
        if (!IsEnoughLvOpen(BtnFuncCellType.j竞技商店))
        {
            return;
        }
        string key = "shop/ladder";
        // Same scheme with LadderRefresh.
        int result = 0;
        bool isHasData = true;
        if (dicOneHasRed.ContainsKey(key))
        {
            result = dicOneHasRed[key];
            if (result == 0)
            {
                isHasData = false;
            }
        }
        if (!isHasData)
        {
            for (int i = 0; i < LadderRefresh.Length; ++i)
            {
                int serverTime = Singleton.Instance.curServerTime;
                int dayZero = Singleton.Instance.dayZero;
                int strrefTime = LadderRefresh[i];
                int nelTime = System.Math.Abs(serverTime - dayZero - strrefTime);
                if (nelTime <= 1)
                {
                    SaveRedRecord(DataPort.user.GetUser().uid.ToString(), key, string.Empty, 1);
                    result = 1;
                    HandlerNewDic(key, result, 1);
                }
            }
        }
        HandlerNewDic(key, result);
        if (rma.onShopLadderNew != null)
        {
            rma.onShopLadderNew(dicHasRed[key] == RED_HAS ? true : false, -1);
        }

    }

    private void UpdateBagCardCallReadMessage()
    {
        string key = "role/bag/card/call";
        // Red only while the user's firstCall flag is set and some hero can be called.
        bool isRed = DataPort.user.GetUser().firstCall && DataPort.pet.IsHasCanCallHero();

        HandlerNewDic(key, isRed ? 1 : -1);
        if (rma.onBagCardCallNew != null)
        {
            rma.onBagCardCallNew(dicHasRed[key] == RED_HAS ? true : false, -1);
        }
    }

    private void UpdateActivityLimitTimeActivityReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t特惠))
        {
            return;
        }
        string key = "activity/new/limitTimeActivity";

        int result = -1;
        // Red while the timed-purchase activity exists and has not ended. The clear state is
        // stored as -1.
        Base_activity ba = DataPort.activity.baseActivList.Find(p => p.id == (int)ActivityType.BuyTimer);
        if (ba != null)
        {
            if (!ba.IsEnd)
            {
                result = 1;
            }
        }
        HandlerNewDic(key, result != -1 ? 1 : -1);
        if (rma.onActivityNewLimitTimeActivityNew != null) rma.onActivityNewLimitTimeActivityNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of "activity/" children; it only notifies.
    /// </summary>
    public void UpdateActivityRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.h活动总按钮))
        {
            return;
        }
        string key = "activity";
        bool isRed = IsDicValue(dicHasRed, key);
        if (rma.onActivityNew != null) rma.onActivityNew(isRed ? true : false, -1);
    }
    public void UpdateCopyActLadderRecordReadMessage()
    {

        if (!IsEnoughLvOpen(BtnFuncCellType.j竞技场))
        {
            return;
        }

        int value = -1;
        string key = "ladder/record";
        // Reads the server flag for the ladder record.
        if (GetRedStatus(RedType.Ladder))
        {
            value = 1;
        }
        HandlerNewDic(key, value != -1 ? 1 : 0);
        if (rma.onLadderRecordNew != null) rma.onLadderRecordNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of "copyAct/tower/" children.
    /// </summary>
    public void UpdateCopyActTowerReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t通天魔塔))
        {
            return;
        }
        string key = "copyAct/tower";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onCopyActTowerNew != null) rma.onCopyActTowerNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateCopyActTowerSweepReadMessage()
    {

        if (!IsEnoughLvOpen(BtnFuncCellType.t通天魔塔))
        {
            return;
        }
        string key = "copyAct/tower/sweep";
        bool isRed = false;
        User_tower ut = DataPort.tower.GetMainTower();
        User_copyActTower uct = DataPort.tower.getCurrLayer();
        // Red when the main tower and the current layer both exist, oldpart and num are positive,
        // and the layer is above 5.
        if (ut != null && uct != null && ut.oldpart > 0 && ut.num > 0 && uct.layer > 5)
        {
            isRed = true;
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onCopyActTowerSweepNew != null) rma.onCopyActTowerSweepNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of "copyAct/tower/getWeek/" children.
    /// </summary>
    public void UpdateCopyActTowerGetWeeksReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t通天魔塔))
        {
            return;
        }
        string key = "copyAct/tower/getWeek";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onCopyActTowerGetWeeksNew != null) rma.onCopyActTowerGetWeeksNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateCopyActTowerGetWeeksAwardsReadMessage()
    {
    }

    public void UpdateCopyActLadderReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.j竞技场))
        {
            return;
        }
        bool isRed = false;
        string key = "copyAct/ladder";
        if (DataPort.ladder.userLadder != null)
        {
            // Red while the user's ladder count is positive; the callback receives the computed
            // flag.
            isRed = DataPort.ladder.userLadder.count > 0 ? true : false;
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onCopyActLadderNew != null) rma.onCopyActLadderNew(isRed ? true : false, -1);
    }

    public void UpdateCardHeroReadMessage()
    {
        string key = "card/hero";
        // The version chooses which free-draw flag of the box port applies.
        bool isRed = VersionInit.Instance.versionVo.cardType == VersionEnum.CardType.台湾版 ? DataPort.box.IsHeroFreeTW : DataPort.box.IsHeroFree;
        HandlerNewDic(key, isRed == true ? 1 : 0);
        if (rma.onCardHeroNew != null) rma.onCardHeroNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateCardTimeRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.z限时召唤))
        {
            return;
        }
        string key = "card/time";
        // Needs both the server box flag and the matching card version.
        bool isRed = GetRedStatus(RedType.BoxPump) && VersionInit.Instance.versionVo.cardType == VersionEnum.CardType.台湾版;
        HandlerNewDic(key, isRed == true ? 1 : 0);
        if (rma.onCardTimeNew != null) rma.onCardTimeNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateCardDrawRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.t图鉴抽卡) || VersionInit.Instance.versionVo.cardMonsterOpenType == VersionEnum.CardMonsterOpenType.关闭)
        {
            return;
        }
        string key = "card/draw";
        bool isRed = false;
        // Only the monster-card mode can turn this node red; other modes leave it clear.
        switch (VersionInit.Instance.versionVo.monsterCardType)
        {
            case VersionEnum.MonsterCardType.魔物图鉴:
                isRed = DataPort.box.IsDrawFree;
                break;
            case VersionEnum.MonsterCardType.无:
                isRed = false;
                break;
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onCardDrawNew != null) rma.onCardDrawNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateCardEquipReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.c抽卡装备))
        {
            return;
        }
        string key = "card/equip";
        // Follows the box port's free equipment draw.
        bool isRed = DataPort.box.IsEquipFree;
        HandlerNewDic(key, isRed == true ? 1 : 0);
        if (rma.onCardEquipNew != null) rma.onCardEquipNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateCardEquippetRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.y英雄专属武器))
        {
            return;
        }
        string key = "card/equippet";
        // Follows the box port's free pet-equipment draw.
        bool isRed = DataPort.box.IsEquipPetFree;
        HandlerNewDic(key, isRed == true ? 1 : 0);
        if (rma.onCardEquipPetNew != null) rma.onCardEquipPetNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of "card/" children; it only notifies.
    /// </summary>
    public void UpdateCardsReadMessage()
    {
        string key = "card";
        bool isRed = IsDicValue(dicHasRed, key);
        if (rma.onCardsNew != null) rma.onCardsNew(isRed ? true : false, -1);
    }

    public void UpdateMenuRideReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.z坐骑))
        {
            return;
        }
        // Writes the result under "menu/ride" and "role/ride", so both the menu and role
        // aggregates see the ride state.
        string key = "menu/ride";
        string key2 = "role/ride";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        HandlerNewDic(key2, isRed ? 1 : 0);
        if (rma.onMenuRideNew != null) rma.onMenuRideNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateMenuRideHatchReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.z坐骑))
        {
            return;
        }
        string key = "menu/ride/hatch";
        bool isRed = false;
        int curTime = Singleton.Instance.curServerTime;
        // Red when some owned ride is still at level 0 with a hatch time that has arrived.
        User_ride ur = DataPort.ride.GetUserRides(true).Find(d => d.lv == 0 && d.hatchTime > 0 && (curTime - d.hatchTime >= 0));
        if (ur != null)
        {
            isRed = true;
        }
        HandlerNewDic(key, isRed == true ? 1 : 0);
        if (rma.onMenuRideNew != null) rma.onMenuRideNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of every key containing "menu/"; it only notifies.
    /// </summary>
    public void UpdateMenuReadMessage()
    {
        string key = "menu";
        bool isRed = IsDicValue(dicHasRed, key);
        if (rma.onMenuNew != null) rma.onMenuNew(isRed ? true : false, -1);

    }
    public void UpdateMenuMailReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.y邮件))
        {
            return;
        }
        string key = "menu/mail";
        bool isRed = false;
        // Reads the server mail flag.
        if (GetRedStatus(RedType.Mail))
        {
            isRed = true;
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onMailNew != null) rma.onMailNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateVipReadMessage()
    {
        string key = "vip";
        // Follows the vip port's award check.
        bool isRed = DataPort.vip.CanReceiveAwards();
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onVipNew != null) rma.onVipNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Prefix scan over "mission/"; the callback fires true at the first red key and false
    /// otherwise.
    /// </summary>
    public void UpdateMissionReadMessage()
    {
        bool isFindRedLock = false;
        string lockName = "mission";
        string lockStr = lockName + "/";
        foreach (string item in dicHasRed.Keys)
        {
            if (item.IndexOf(lockStr) != -1 && dicHasRed[item] == RED_HAS)
            {
                isFindRedLock = true;
                if (rma.onMissionNew != null)
                {
                    rma.onMissionNew(true, -1);
                }
                break;
            }
        }
        if (isFindRedLock)
        {
            return;
        }
        if (rma.onMissionNew != null)
        {
            rma.onMissionNew(false, -1);
        }
    }

    public void UpdateFarmReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.z庄园种植))
        {
            return;
        }
        string key = "farm";
        // Follows the farm port's gather check.
        bool isRed = DataPort.farm.isCanGaher();
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onFarmNew != null) rma.onFarmNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateMenuSocialReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.h好友))
        {
            return;
        }
        string key = "menu/social";
        bool value = false;
        // Red when the sticky "menu/social" flag is 1, otherwise when any "menu/social/" child is
        // red.
        if (dicOneHasRed.ContainsKey(key) && dicOneHasRed[key] == 1)
        {
            value = true;
        }
        if (!value)
        {
            value = IsDicValue(dicHasRed, "menu/social");
        }

        HandlerNewDic(key, value ? 1 : 0);
        if (rma.onMenuSocialNew != null) rma.onMenuSocialNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateMenuSocialMakeFriendReadMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.h好友))
        {
            return;
        }
        string key = "menu/social/makeFriend";
        // Reads the server flag for friend applications.
        bool isRed = GetRedStatus(RedType.FriendApply);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onMenuSocialMakeFriendNew != null) rma.onMenuSocialMakeFriendNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateMenuSocialOneKeySendReadMessage()
    {
    }

    public void UpdateMenuSocialRequestRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.h好友))
        {
            return;
        }
        string key = "menu/social/request";
        // Reads the server flag for friend actions.
        bool isRed = GetRedStatus(RedType.FriendAction);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onMenuSocialRequestNew != null) rma.onMenuSocialRequestNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateHeroAddFightPowerRedMessage()
    {
        string key = "hero/addFightPower";
        bool isRed = false;
        int heroFightNum = DataPort.pet.GetAllHeroPetFight();
        // Looks up the power-award row for the next fight level. Progress is the total hero fight
        // power divided by that row's target. Example: 12000 against 10000 gives 1.2, which is
        // red. Without a row, progress is 1 but the node stays clear.
        Base_power_award bpa = DBManager.I.DBH.SelectFirstDB<Base_power_award>("base_power_award", "lv = " + (DataPort.user.data.fightlv + 1));
        float progress = bpa == null ? 1 : (float)heroFightNum / bpa.fight;
        if (progress >= 1 && bpa != null)
        {
            isRed = true;
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onHeroAddFightPowerNew != null)
        {
            rma.onHeroAddFightPowerNew(dicHasRed[key] == RED_HAS ? true : false, -1);
        }
    }

    /// <summary>
    /// A hero that can be called makes the node red at once. Otherwise each positioned hero with a
    /// level is checked for star-up, rune, god, gem and skill chances, each gated on its feature.
    /// Then the level-up path is tried, and finally any "hero/" child.
    /// </summary>
    private void UpdateHeroRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.y英雄))
        {
            return;
        }
        string key = "hero";
        bool emptyBag = false;

        bool lvUpOpen = OpenFunc.IsOpen(BtnFuncCellType.y英雄升级);//验证英雄升级是否开启，开启才检测
        List<User_item> listTempUi = null;
        bool isNotify = false;
        if (lvUpOpen)
        {
            listTempUi = DataPort.item.GetAllExpBottle().FindAll(d => d.num > 0);
        }
        List<User_pet> findAllHeroPets = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole());
        int iiii = findAllHeroPets.FindIndex(d => DataPort.pet.IsPetCanCallUp(d));
        if (iiii != -1)
        {
            emptyBag = true;
        }
        if (!emptyBag)
        {
            //找带入队伍汇总可进行升阶的或者可升级的

            List<User_pet> ListLevelUpPet = findAllHeroPets.FindAll(d => d.lv > 0 && !d.IsRole() && d.position > 0);
            User_pet item = null;
            for (int i = 0; i < ListLevelUpPet.Count; ++i)
            {
                item = ListLevelUpPet[i];
                if (OpenFunc.IsOpen(BtnFuncCellType.y英雄升星))
                {
                    if (DataPort.pet.IsPetCanRiseUp(item))
                    {
                        emptyBag = true;
                        break;
                    }
                }
                if (OpenFunc.IsOpen(BtnFuncCellType.y英雄符文))
                {
                    if (DataPort.pet.IsCanEquipRune(item))
                    {
                        emptyBag = true;
                        break;
                    }
                }
                if (OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵))
                {
                    if (DataPort.pet.IsGodCanUpgrade(item) || DataPort.pet.IsPetGodCanUpgrade(item))
                    {
                        emptyBag = true;
                        break;
                    }
                }
                if (CheckForHeroGemRedMessage(item))
                {
                    emptyBag = true;
                    break;
                }
                if (CheckHeroSkillRedMessage(item))
                {
                    emptyBag = true;
                    break;
                }
            }
            if (!emptyBag)
            {
                if (lvUpOpen)
                {
                    int maxLv = GameConfig.PET_LV_MAX;
                    // Only positioned heroes at least 5 levels below the role and under the level
                    // cap qualify. Example: role level 40 with a hero at 34 (gap 6) qualifies, and
                    // a hero at 36 (gap 4) does not.
                    List<User_pet> ListLvUp = ListLevelUpPet.FindAll(d => d.position > 0 && DataPort.user.Role.lv - d.lv >= 5 && d.lv < maxLv);
                    if (ListLvUp.Count > 0)
                    {
                        for (int i = 0; i < ListLvUp.Count; ++i)
                        {
                            if (DataPort.pet.IsHeroCanAddExp(ListLvUp[i], listTempUi))
                            {
                                emptyBag = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        emptyBag = false;
                    }
                }
            }
        }
        if (!emptyBag)
        {
            emptyBag = IsDicValue(dicHasRed, "hero");
        }
        HandlerNewDic(key, emptyBag ? 1 : 0);
        if (rma.onHeroNew != null) rma.onHeroNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Tries every god slot listed in godGem and stops at the first that reports a gem chance.
    /// </summary>
    public bool CheckForHeroGemRedMessage(User_pet up)
    {

        string[] godGemIdList = up.godGem;
        for (int i = 0; i < godGemIdList.Length; ++i)
        {
            if (CheckForHeroGemRedMessage(up, i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks the three gem positions of one god slot; the slot's comma-separated string must hold
    /// at least three entries.
    /// </summary>
    public bool CheckForHeroGemRedMessage(User_pet up, int godIndex)
    {
        string[] godGemIdList = up.godGem;
        for (int i = 0; i < 3; ++i)
        {
            if (CheckForHeroGemRedMessage(godGemIdList[godIndex], godIndex, i, up.upgrade))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The gem id "-1" marks a locked position and "0" an empty one. The god's OpenNeed entry must
    /// not exceed the pet's upgrade level. Candidates are owned gems of the types the god accepts.
    /// An empty position is red when nothing is socketed yet or a candidate's type is not yet used.
    /// A filled position is red when two copies exist, or a higher-level candidate is not already
    /// placed, or the empty-position rules hold.
    /// </summary>
    public bool CheckForHeroGemRedMessage(string godGemStr, int godIndex, int godGemIndex, int upgrade)
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.y英雄宝石))
        {
            return false;
        }
        string[] godGems = godGemStr.ToArray(',');
        int gemLen = godGems.Length;
        string gemid = godGems[godGemIndex];
        heroType.Clear();
        for (int i = 0; i < godGems.Length; i++)
        {
            Base_gem bg = DataPort.gem.ListBaseGem.Find(d => d.id.ToString() == godGems[i]);
            if (bg != null)
            {
                heroType.Add(bg.type);
            }
        }
        Base_god baseGod = DataPort.pet.ListBaseGod.Find(d => d.id == godIndex + 1);
        if (baseGod != null)//英雄打开了此卡槽
        {
            if (int.Parse(baseGod.OpenNeed[godGemIndex]) > upgrade)//神灵打开此卡槽的条件是否符合
            {
                return false;
            }

            if (gemid == "-1")//没开启
            {
                return false;
            }
            List<User_gem> listGem = DataPort.gem.GetAllUserGem().FindAll(d => baseGod.gem.IndexOf(d.BaseGem.type.ToString()) != -1 && d.num > 0);

            if (gemid == "0")//卡槽为空，则先尝试寻找优先级最低的宝石装入  若是没有此类型的宝石  则要判断是否有所有相等数量的宝石  有就装  没有则不能装
            {
                if (heroType.Count == 0 && listGem.Count > 0)
                {
                    return true;
                }
                List<User_gem> findGem = listGem.FindAll(d => godGemStr.IndexOf(d.gid.ToString()) == -1 && heroType.FindIndex(dd => dd == d.BaseGem.type) == -1);
                if (findGem.Count > 0)
                {
                    return true;
                }
            }
            else//马上要进行升级的宝石从低到高
            {

                Base_gem bg = DataPort.gem.ListBaseGem.Find(d => d.id.ToString() == gemid);
                if (bg != null)
                {
                    if (bg.nextStoneID == 0)
                    {
                        return false;
                    }

                    User_gem ug = DataPort.gem.GetUserGemByGid(bg.id);
                    // Two copies of the socketed gem are enough to merge into the next stone, so
                    // the position is marked.
                    if (ug != null && ug.num >= 2)
                    {
                        return true;
                    }
                    List<User_gem> listTemp = listGem.FindAll(d => d.BaseGem.lv > bg.lv);
                    List<User_gem> listTA = listTemp.FindAll(d => d.num > 0);
                    if (listTA.Count <= 0)
                    {
                        return false;
                    }
                    listTA = listTA.FindAll(d => godGemStr.IndexOf(d.BaseGem.id.ToString()) == -1);
                    if (listTA.Count > 0)
                    {
                        return true;
                    }

                }
                if (heroType.Count == 0 && listGem.Count > 0)
                {
                    return true;

                }
                List<User_gem> findGem = listGem.FindAll(d => godGemStr.IndexOf(d.gid.ToString()) == -1 && heroType.FindIndex(dd => dd == d.BaseGem.type) == -1);

                if (findGem.Count > 0)
                {
                    return true;
                }

            }
        }
        return false;
    }

    /// <summary>
    /// Only positioned heroes count. In free-replacement mode the pet port decides. In fixed mode,
    /// once the user's skill count reaches the hero skill limit, the node is red if any learned
    /// skill is below both the hero's level and the configured cap. Example: hero 20, skill 15, cap
    /// 30 is red.
    /// </summary>
    public bool CheckHeroSkillRedMessage(User_pet up)
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.y英雄技能))
        {
            return false;
        }
        if (up.position > 0)
        {
            switch (VersionInit.Instance.versionVo.heroSkillType)
            {
                case VersionEnum.HeroSkillType.自由替换:
                    return DataPort.pet.IsPetCanUpgradeSkills(up);
                case VersionEnum.HeroSkillType.固定一个:
                    int skillCount = DataPort.user.GetUser().skillCount;
                    if (skillCount >= DataPort.BaseInit.maxHeroSkill)
                    {
                        User_skill us = up.Skills.Find(d => up.lv > d.lv && d.lv > 0 && d.lv < DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 1));
                        if (us != null)
                        {
                            return true;
                        }
                    }
                    break;
            }
        }
        return false;
    }

    public void UpdateHeroRuneRedMessage(User_pet up = null)
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.y英雄符文))
        {
            return;
        }
        string key = "hero/rune";
        bool isRed = false;
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onHeroRuneNew != null) rma.onHeroRuneNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateActivityFirstChargeRedMessage()
    {
        // Skipped when the feature is closed or charging is disabled.
        if (!OpenFunc.IsOpen(BtnFuncCellType.s首充) || !GameConfig.canCharge)
        {
            return;
        }
        bool result = false;
        string key = "firstCharge";

        // Charged but not claimed is red, and claimed is clear. Never charged falls back to
        // today's record, which init() seeds to 1 and OnRedNodeClick clears.
        if (DataPort.user.data.totalCharge > 0 && !DataPort.user.data.getFirst)
        {
            result = true;
        }
        else if (DataPort.user.data.getFirst)
        {
            result = false;
        }
        else
        {
            int value = ReadRedRecord(DataPort.user.GetUser().uid.ToString(), "firstCharge", Singleton.Instance.dayZero.ToString());
            if (value == 1)
            {
                result = true;
            }
        }
        HandlerNewDic(key, result ? 1 : 0);
        if (rma.onFirstChargeNew != null) rma.onFirstChargeNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateMissionReBuyReadMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.r日常任务))
        {
            return;
        }
        bool result = false;
        string key = "mission/buyBack";
        // Red only when today's record is 1 and the buy-back port offers something.
        int value = ReadRedRecord(DataPort.user.GetUser().uid.ToString(), "mission/buyBack", Singleton.Instance.dayZero.ToString());
        if (value == 1 && DataPort.bugBack.HasBuyBack())
        {
            result = true;
        }
        HandlerNewDic(key, result ? 1 : 0);
        if (rma.onMissionReBuyNew != null) rma.onMissionReBuyNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    public void UpdateHeroGodRedMessage(User_pet up = null)
    {

    }

    /// <summary>
    /// Aggregate of "role/upgradeSkill/" children.
    /// </summary>
    public void UpdateRoleUpgradeSkillRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.z主角技能))
        {
            return;
        }
        string key = "role/upgradeSkill";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onRoleUpgradeSkillNew != null) rma.onRoleUpgradeSkillNew(isRed ? true : false, -1);
    }

    private void UpgradeRoleUpgradeSkillStudyRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.z主角技能))
        {
            return;
        }
        string key = "role/upgradeSkill/study";
        bool isRed = false;
        User_pet up = DataPort.user.Role;
        // In the first skill mode the node is red when a skill can be learned or upgraded and
        // roleAllSkillTop is false; roleCanStudy keeps the study result. In the second mode the
        // node is red on either chance, with different upgrade arguments. Other modes leave it
        // clear.
        switch (VersionInit.Instance.versionVo.skillType)
        {
            case VersionEnum.SkillType.类型1:

                roleCanStudy = DataPort.pet.IsPetCanStudySkill(up);
                bool canUpgradeSkill = DataPort.pet.IsPetCanUpgradeSkills(up, 0);
                isRed = (roleCanStudy || canUpgradeSkill) && !roleAllSkillTop;

                break;
            case VersionEnum.SkillType.类型2:
                bool canStudy = DataPort.pet.IsPetCanStudySkill(up);
                bool canUpgrade = DataPort.pet.IsPetCanUpgradeSkills(up, -1, false);
                isRed = canStudy || canUpgrade;
                break;
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onRoleUpgradeSkillStudyNew != null) rma.onRoleUpgradeSkillStudyNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateRoleUpgradeSkillTimeRedMessage()
    {
    }

    public void UpdateRideCanRiseRedMessage()
    {

        if (!OpenFunc.IsOpen(BtnFuncCellType.z坐骑))
        {
            return;
        }
        string key = "menu/ride/rise";
        bool isRed = false;


        // Red when the role's ride is below its max level and the user has both the coin and the
        // food cost of the next level.
        User_ride ure = DataPort.user.Role.UserRide;
        if (ure != null && ure.lv < ure.BaseRide.lvMax)
        {
            int cost = DataPort.ride.GetRideNextCostCoin(ure.BaseRide, ure.lv + 1);
            int foodCost = DataPort.ride.GetRideNextCostFood(ure.BaseRide, ure.lv + 1);
            if ((DataPort.user.GetUser().gold >= cost) && DataPort.user.GetUser().food >= foodCost)
            {
                isRed = true;
            }
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onMenuRideRiseNew != null) rma.onMenuRideRiseNew(dicHasRed[key] == RED_HAS ? true : false, -1);



    }

    public void UpdateRolePropertyGrowRedMessage()
    {

        if (!OpenFunc.IsOpen(BtnFuncCellType.z主角升星))
        {
            return;
        }
        string key = "role/property/grow";
        bool isRed = false;


        // Follows the pet port's star-up check for the role pet.
        isRed = DataPort.pet.IsPetCanRiseUp(DataPort.user.Role);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onRolePropertyGrowNew != null) rma.onRolePropertyGrowNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Prefix scan over "role/", which covers "role/maid", "role/ride", "role/bag/" and the
    /// equipment and property keys; it only notifies.
    /// </summary>
    private void UpdateRoleReadMessage()
    {
        bool isFindRedLock = false;
        string lockKey = "role/";
        foreach (string item in dicHasRed.Keys)
        {
            if (item.IndexOf(lockKey) != -1 && dicHasRed[item] == RED_HAS)
            {
                isFindRedLock = true;
                break;
            }
        }
        if (rma.onRoleNew != null) rma.onRoleNew(isFindRedLock, -1);
    }
    /// <summary>
    /// Aggregate of "guild/game/" children; it only notifies.
    /// </summary>
    public void UpdateGuildGameRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild/game";
        bool isRed = IsDicValue(dicHasRed, key);
        if (rma.onGuildGameNew != null) rma.onGuildGameNew(isRed, -1);
    }
    public void UpdateGuildRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild";
        bool isRed = false;
        // Red on the server join flag. Otherwise, only while the user is in a guild (IsOutGuild()
        // returns 0), it is red when any "guild/" child is red.
        if (GetRedStatus(RedType.GuildJoine))
        {
            isRed = true;
        }

        if (!isRed)
        {
            if (DataPort.guild.IsOutGuild() == 0)
            {
                isRed = IsDicValue(dicHasRed, key);
            }
        }

        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onGuildNew != null) rma.onGuildNew(isRed, -1);
    }

    public void UpdateGuildGameGuessRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild/game/guess";
        bool isRed = false;
        // Reads the server guess flag.
        if (GetRedStatus(RedType.GuildGuess))
        {
            isRed = true;
        }

        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onGuildGameGuessNew != null) rma.onGuildGameGuessNew(isRed, -1);
    }

    public void UpdateGuildGameWorldBossRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild/game/worldBoss";
        // Reads the server guild-boss flag.
        bool isRed = GetRedStatus(RedType.GuildBoss);

        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onGuildGameWorldBossNew != null) rma.onGuildGameWorldBossNew(isRed, -1);
    }

    private void UpdateGuildGameMonitoRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild/game/mantio";
        // Reads the server worship flag and stores -1 for the clear state.
        bool isRed = GetRedStatus(RedType.GuildWorship);

        HandlerNewDic(key, isRed ? 1 : -1);
        if (rma.onGuildGameManitoNew != null) rma.onGuildGameManitoNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateGuildChatRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild/chat";
        // Aggregate of "guild/chat/" children, storing -1 for the clear state.
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : -1);
        if (rma.onGuildChatNew != null) rma.onGuildChatNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateGuildChatGLineRedMessage()
    {
        if (!IsEnoughLvOpen(BtnFuncCellType.g公会))
        {
            return;
        }
        string key = "guild/chat/gline";
        string keyA = "chat/guild";
        bool isRed = false;
        // Red only while the sticky guild-line flag is positive and the user is in a guild. The
        // result is stored under both "guild/chat/gline" and "chat/guild", so the guild and chat
        // aggregates both see it.
        if (dicOneHasRed.ContainsKey(key) && DataPort.guild.IsOutGuild() == 0)
        {
            isRed = dicOneHasRed[key] > 0 ? true : false;
        }
        HandlerNewDic(key, isRed ? 1 : -1);
        HandlerNewDic(keyA, isRed ? 1 : -1);
        if (rma.onGuildChatGLineNew != null) rma.onGuildChatGLineNew(isRed, -1);
    }

    private void UpdateActionGiftRedMessage()
    {
        string key = "actionGet";
        // Reads the server action-gift flag and stores -1 for the clear state.
        bool isRed = GetRedStatus(RedType.ActionGet);
        HandlerNewDic(key, isRed ? 1 : -1);
        if (rma.onActionGetNew != null) rma.onActionGetNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// Aggregate of "artifact/" children.
    /// </summary>
    private void UpdateArtifactRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.mis神器))
        {
            return;
        }
        string key = "artifact";
        bool isRed = IsDicValue(dicHasRed, key);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onArtifactNew != null)
        {
            rma.onArtifactNew(isRed, -1);
        }
    }

    private void UpdateArtifactActiveRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.mis神器))
        {
            return;
        }

        // Red when any artifact can be activated or any artifact disk is red.
        bool isRed = DataPort.artifact.IsCheckArtifactActivity() || DataPort.artifact.IsArtifactDiskRed();
        string key = "artifact/active";
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onArtifactActiveNew != null) rma.onArtifactActiveNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateArtifactInputRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.mis神器))
        {
            return;
        }
        bool isRed = false;
        string key = "artifact/input";

        bool isLvMax = false;
        // Souls 1 to 4 are checked, and at least one must be both at its max level and activated.
        for (int i = 1; i <= 4; i++)
        {
            bool isRedMax = DataPort.artifact.IsChectSoulLvMax(i) && DataPort.artifact.IsSoulActived(i);
            if (isRedMax)
            {
                isLvMax = true;
                break;
            }
        }

        // && binds tighter than ||, so this reads (soul capacity at 50 and a maxed soul) or (saved
        // souls and a maxed soul).
        isRed = DataPort.artifact.IsCheckSoulMax(50f) && isLvMax || DataPort.artifact.IsCheckSoulSave() && isLvMax;
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onArtifactInputNew != null) rma.onArtifactInputNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateArtifactInputMaxRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.mis神器))
        {
            return;
        }
        bool isRed = false;
        string key = "artifact/input/max";
        // Follows the soul-capacity check with the same threshold of 50.
        isRed = DataPort.artifact.IsCheckSoulMax(50f);
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onArtifactInputNew != null) rma.onArtifactInputNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateArtifactWishRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.mis神器))
        {
            return;
        }
        string key = "artifact/wish";
        bool isRed = false;
        User_artifact_wish userWish = DataPort.artifact.userWish;
        User_artifact_wish_log uwgOnWishing = DataPort.artifact.GetUserArtifactWishOnWishing();
        User_artifact_wish_log uwgOnWished = DataPort.artifact.GetUserArtifactWishOnWished();
        // With no wish in progress and none finished, the node is red only if a wish record exists
        // and some artifact can wish. A finished wish is always red, and a wish in progress with
        // nothing finished is clear.
        if (uwgOnWishing == null)
        {
            if (uwgOnWished == null)
            {
                if (userWish != null)
                {
                    List<User_artifact> listTempUa = DataPort.artifact.queueNotSort;
                    for (int i = 0; i < listTempUa.Count; ++i)
                    {
                        if (DataPort.artifact.IsCanWish(listTempUa[i]))
                        {
                            isRed = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                isRed = true;
            }
        }
        else
        {
            if (uwgOnWished != null)
            {
                isRed = true;
            }
        }
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.OnArtifactWishNew != null) rma.OnArtifactWishNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    private void UpdateArtifactInputBuyRedMessage()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.mis神器))
        {
            return;
        }
        bool isRed = false;
        string key = "artifact/input/buy";
        // Follows the saved-soul check.
        isRed = DataPort.artifact.IsCheckSoulSave();
        HandlerNewDic(key, isRed ? 1 : 0);
        if (rma.onArtifactInputNew != null) rma.onArtifactInputNew(dicHasRed[key] == RED_HAS ? true : false, -1);
    }

    /// <summary>
    /// type 0 targets dicHasRed and type 1 targets dicOneHasRed; callers must pass one of these
    /// two, because any other value leaves dic null. Missing keys are added before the value is
    /// set.
    /// </summary>
    public void HandlerNewDic(string name, int value, int type = 0)
    {
        Dictionary<string, int> dic = null;
        if (type == 0)
        {
            dic = dicHasRed;
        }
        else if (type == 1)
        {
            dic = dicOneHasRed;
        }
        if (!dic.ContainsKey(name))
        {
            dic.Add(name, 0);
        }
        dic[name] = value;
    }

    /// <summary>
    /// Thin wrapper; feature gating is decided entirely by OpenFunc.
    /// </summary>
    public bool IsEnoughLvOpen(BtnFuncCellType bfct)
    {
        return OpenFunc.IsOpen(bfct);
    }

    private void DestroyEvent()
    {
        rma.Destroy();
    }

    /// <summary>
    /// Clears the delegate holder, unhooks the user, chat, title, mail, equip, pet, rank and
    /// limit-gift handlers, empties both maps, cancels the shared timer and then nulls the maps.
    /// After this, updaters on the instance would dereference null, and isInit stays true so init()
    /// will not run again.
    /// </summary>
    public void Destroy()
    {
        DestroyEvent();

        bankTime = -1;
        if (DataPort.user.GetUser() != null)
        {
            DataPort.user.GetUser().OnRedDataNew -= SetFirstRedActiveDic;
            DataPort.user.GetUser().OnMissionDailyNew -= OnUpdateMissionDaily;
            DataPort.user.GetUser().OnRMBNew -= OnUserRMBNew;
        }
        if (DataPort.user != null)
        {
            DataPort.user.onValueChanged -= onUpdateChatGuild;
        }
        if (HeroSkillReNew.instance != null)
        {
            HeroSkillReNew.instance.OnActionCall = null;
        }
        if (DataPort.chat.MyReceived != null)
        {
            DataPort.chat.MyReceived -= onRecieveChatNotice;
        }
        if (DataPort.title.OnValueChange != null)
        {
            DataPort.title.OnValueChange -= onUpdateTitle;
        }
        if (DataPort.mail.actionGetMailPrize != null)
        {
            DataPort.mail.actionGetMailPrize -= OnRecieveMail;
        }
        if (DataPort.equip.OnValueChange != null)
        {
            DataPort.equip.OnValueChange -= onUpdateEquip;
        }
        if (DataPort.chat.onReceivedFlower != null)
        {
            DataPort.chat.onReceivedFlower -= onUpdateReceiveFlower;
        }

        if (DataPort.chat.onReceivedPrivate != null)
        {
            DataPort.chat.onReceivedPrivate -= onUpdateReceiveChatPrivte;
        }

        if (DataPort.pet != null)
        {
            DataPort.pet.onValueChanged -= OnUpdateRole;
            DataPort.pet.onUpdateUserFightPower -= onUpdateUserFightPower;
        }
        if (DataPort.newRank != null)
        {
            DataPort.newRank.OnValueChange -= OnUpdateNewRank;
        }
        if (DataPort.chat != null)
        {
            DataPort.chat.onReceivedGuild -= onReceiveGuild;
        }
        if (DataPort.limitGift != null)
        {
            DataPort.limitGift.OnNewChargeCallBack -= OnLimitGiftNew;
        }
        dicHasRed.Clear();
        dicOneHasRed.Clear();
        if (Singleton.isValue && Singleton.Instance.globalTimer != null)
        {
            // The timer is cancelled only while the singleton and its timer still exist, which
            // covers teardown during shutdown.
            Singleton.Instance.globalTimer.CancelTimer("RedMessage_Total");
        }
        dicHasRed = null;
        dicOneHasRed = null;
    }

    private void onUpdateReceiveChatPrivte(string arg1, string arg2, string arg3)
    {
        // Raises a sticky "chat" flag and recomputes the chat aggregate, whose scan covers the
        // "chat/" keys in dicHasRed.
        HandlerNewDic("chat", 1, 1);
        UpdateMessageByName("chat");
    }

    /// <summary>
    /// Equipment changes refresh the strengthen, stone and refine leaves first, then the equipment,
    /// property and role aggregates that read them.
    /// </summary>
    private void onUpdateEquip()
    {
        DataPort.redMessage.UpdateMessageByName("role/equip/strengthen");
        DataPort.redMessage.UpdateMessageByName("role/equip/stone");
        DataPort.redMessage.UpdateMessageByName("role/equip/refine");
        DataPort.redMessage.UpdateMessageByName("role/equip");
        DataPort.redMessage.UpdateMessageByName("role/property");
        DataPort.redMessage.UpdateMessageByName("role");
    }

    /// <summary>
    /// Reads the server flag list at the enum's integer value; any positive entry is red. A missing
    /// user or an index beyond the list returns false.
    /// </summary>
    public bool GetRedStatus(RedType type)
    {
        User user = DataPort.user.GetUser();
        if (user != null)
        {
            int _type = (int)type;
            if (_type < user.ListReds.Count)
            {
                return user.ListReds[_type] > 0 ? true : false;
            }
        }
        return false;
    }

    /// <summary>
    /// Maps an activity id to its node key and reports whether dicHasRed holds RED_HAS for it.
    /// Example: id 3 reads "activity/new/luckMoney". An id that has not been computed yet returns
    /// false.
    /// </summary>
    public bool IsActivityNewRed(int id)
    {
        bool result = false;
        string keyName = string.Empty;
        switch (id)
        {
            case 1:
                keyName = "activity/new/addCharge";
                break;
            case 2:
                keyName = "activity/new/addCost";
                break;
            case 3:
                keyName = "activity/new/luckMoney";
                break;
            case 4:
                keyName = "activity/new/serverSign";
                break;
            case 7:
                keyName = "activity/new/onePieceBuy";
                break;
            case 9:
                keyName = "activity/new/limitTimeActivity";
                break;
            case 11:
                keyName = "activity/new/limitBuy";
                break;
            case 13:
                keyName = "activity/new/moneyBowl";
                break;
            case 18:
                keyName = "activity/new/puzzle";
                break;
            case 19:
                keyName = "activity/new/rankList";
                break;
        }

        if (dicHasRed.ContainsKey(keyName))
        {
            result = dicHasRed[keyName] == RED_HAS ? true : false;
        }
        return result;
    }

    /// <summary>
    /// Builds name + split and reports whether any key containing that text, anywhere in the key,
    /// holds exactly 1. Example: "menu" searches for "menu/" and matches "menu/social/num", so
    /// grandchildren count directly. Values 0 and -1 never count.
    /// </summary>
    private bool IsDicValue(Dictionary<string, int> dic, string name, string split = "/")
    {
        bool result = false;
        string key = name + split;
        foreach (string keyName in dic.Keys)
        {
            if (keyName.IndexOf(key) != -1 && dic[keyName] == 1)
            {
                result = true;
                break;
            }
        }
        return result;
    }
}
