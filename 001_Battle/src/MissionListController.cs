/*
 * Shows the player's main and daily missions in a scrolling list and rebuilds that list whenever
 * user or mission data changes. A tap on a row either claims the mission's reward or takes the
 * player to the screen where the mission can be advanced. reset reads the current tab, resizes the
 * view for it, refills and sorts the matching list from DataPort, and hands both lists to
 * tbViewCtrl.init with OnSelectedBagTbCell as the tap callback. Reward claims send the mission's
 * mid through SocketController.api. The static jumpToStr routes a jump key to a panel or scene,
 * and both list taps and the main-mission helpers (ToMainMission, JumpTo_MainMission) use it.
 * currTime is shared by the main and daily claim paths, so a claim on either one throttles the
 * other.
 */
using GM;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionListController : MissionList
{
    /// <summary>
    /// Request payload for a reward claim; it is replaced with a new object on every claim.
    /// </summary>
    JsonData data;
    int _action;

    [SerializeField]
    Transform btnMission;
    [SerializeField]
    Transform btnDaily;
    [SerializeField]
    RectTransform viewParent;
    [SerializeField]
    RectTransform viewCont;
    [SerializeField]
    GameObject dayMissionObj;
    /// <summary>
    /// Server time of the last claim request that was sent. It starts at 0, so the first claim
    /// passes once curServerTime is at least 1.
    /// </summary>
    int currTime = 0;
    protected override void Start()
    {
        base.Start();
    }

    void Awake()
    {
        _action = DataPort.user.data.action;
        // Every user, mission or daily mission data change rebuilds the visible list through reset.
        // The handlers are removed in OnDestroy.
        DataPort.user.onValueChanged += OnUserValueChanged;
        DataPort.mission.onValueChanged += OnMainMissionValueChanged;
        DataPort.missionDaily.onValueChanged += OnDailyMissionValueChanged;

        // The mission table scrolls vertically only.
        tbViewCtrl.tbView.vertical = true;
    }

    void OnDestroy()
    {
        DataPort.user.onValueChanged -= OnUserValueChanged;
        DataPort.mission.onValueChanged -= OnMainMissionValueChanged;
        DataPort.missionDaily.onValueChanged -= OnDailyMissionValueChanged;
    }

    void OnUserValueChanged(User obj)
    {
        reset();
    }

    void OnMainMissionValueChanged(User_mission obj)
    {
        reset();
    }

    void OnDailyMissionValueChanged(User_mission_daily obj)
    {
        reset();
    }

    /// <summary>
    /// Storing the tab before rebuilding keeps the layout and the list contents in step with
    /// curPaging.
    /// </summary>
    public override void changePaging(MissionList.pagingType type)
    {
        curPaging = type;
        reset();
    }

    /// <summary>
    /// Only the list for the current tab is cleared and refilled. The other list keeps whatever it
    /// last held, but both are passed to init along with curPaging. A curPaging that matches
    /// neither tab leaves layout and lists untouched and still calls init.
    /// </summary>
    public void reset()
    {
        if (curPaging == MissionList.pagingType.Mission_paging)
        {
            dayMissionObj.gameObject.SetActive(false);
            // The main tab hides the daily header and gives the viewport its full height, 900 + 70
            // = 970 at y 0. The daily tab below shrinks it to 735 and moves it down 117 to make
            // room for dayMissionObj.
            viewParent.sizeDelta = new Vector2(638, 900+(70));
            viewParent.anchoredPosition = new Vector2(0,0);
            viewCont.sizeDelta = new Vector2(619, 777);
            lsUserMission.Clear();
            // sortMissionFunc sorts the list it receives in place and returns that same list.
            var l = sortMissionFunc(DataPort.mission.GetAllUserMission());
            if (l != null)
            {
                lsUserMission.AddRange(l);
            }
        }
        else if(curPaging == pagingType.MissionDaily_paging)
        {
            viewParent.sizeDelta = new Vector2(638, 735);
            viewParent.anchoredPosition = new Vector2(0, -117);
            viewCont.sizeDelta = new Vector2(619, 551);
            dayMissionObj.gameObject.SetActive(true);
            lsUserMissionDaily.Clear();
            var l2 = sortMissionDailyFunc(GetMissionDaily());
            if (l2 != null)
            {
                lsUserMissionDaily.AddRange(l2);
            }
        }
        // init is called on every reset, so the table is rebuilt on each tab switch and each data
        // change event.
        tbViewCtrl.init(curPaging, lsUserMission, lsUserMissionDaily, (c) =>
        {
            OnSelectedBagTbCell(c);
        }
         );
    }
    /// <summary>
    /// Keeps only daily missions whose base level is at or below the user's level and whose isShow
    /// is 1. For example, at user level 10 a mission with lv 12 is hidden.
    /// </summary>
    public List<User_mission_daily> GetMissionDaily()
    {
        return DataPort.missionDaily.GetAllUserMission().FindAll(ud => ud.BaseMissionDaily.lv <= DataPort.user.data.lv && ud.BaseMissionDaily.isShow==1);
    }

    /// <summary>
    /// 主线任务：排序规则：已完成，未完成，已完结，，已完成代表已领取奖励，未完成 status为0，或者 progress小于任务要求的达成数
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public List<User_mission> sortMissionFunc(List<User_mission> list)
    {
        // Resulting order: status 1 with progress at or above c_num first, then other entries with
        // status 0 or 1, then status above 1, and id ascending within each group. Example: A
        // (status 1, progress 5, c_num 5) against B (status 0) returns -1, so A comes first. Two
        // status-1 entries skip the claimable test and compare by id only, whatever their
        // progress.
        list.Sort((left, right) =>
        {
            //判断可领奖励排在最前面
            if (left.status == 1 && right.status != 1 && left.progress >= left.BaseMission.c_num)
            {
                return -1;
            }
            else if (left.status != 1 && right.status == 1 && right.progress >= right.BaseMission.c_num)
            {
                return 1;
            }
            //再判断已完结排在最后面
            if (left.status > 1 && right.status <= 1)
            {
                return 1;
            }
            else if (left.status <= 1 && right.status > 1)
            {
                return -1;
            }
            //最后判断任务id
            if (left.BaseMission.id < right.BaseMission.id)
            {
                return -1;
            }
            else if (left.BaseMission.id > right.BaseMission.id)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
        return list;
    }

    /// <summary>
    /// 日常任务排序：排序规则：已完成，未完成，已完结。已完成代表已领取奖励，未完成 status为0，或者 progress小于任务要求的达成数
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public List<User_mission_daily> sortMissionDailyFunc(List<User_mission_daily> list)
    {
        // Equal statuses are ordered by sort ascending. Entries that share a status and a sort
        // value compare as equal.
        list.Sort((left, right) =>
        {
            // With statuses 0, 1 and 2, the different-status branch yields the order 1, 0, 2. For
            // example, left 0 and right 2 returns -1, and left 2 and right 0 returns 1.
            if (left.status == right.status)
            {
                if (left.BaseMissionDaily.sort < right.BaseMissionDaily.sort)
                {
                    return -1;
                }
                else if (left.BaseMissionDaily.sort > right.BaseMissionDaily.sort)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                //把已完成放最后
                if (left.status == 2)
                {
                    return 1;
                }
                else if (left.status == 1)
                {
                    return -1;
                }
                else
                {//left为未完成
                    if (right.status == 1)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        });
        return list;
    }

    void OnDisable()
    {
        DataPort.user.onValueChanged -= OnUserValueChanged;
    }

    /// <summary>
    /// A cell carries either a main or a daily mission, and the main one is checked first. A
    /// mission that is not finished (status 0, or progress below its target) navigates; otherwise
    /// the tap claims the reward.
    /// </summary>
    protected override void OnSelectedBagTbCell(MissionCellViewPresenter c)
    {
        if (c.UserMission != null)
        {
            // A main mission with isMain 1 goes through ToMainMission. Otherwise c_id 8 opens
            // SignMthPanel, and any other non-empty jump key goes to jumpToStr with the mission's
            // property JSON.
            if (c.UserMission.status == 0 || c.UserMission.progress < c.UserMission.BaseMission.c_num)
            {
                if (c.UserMission.BaseMission.isMain == 1)
                {
                    ToMainMission(c.UserMission);
                }
                else if (c.UserMission.BaseMission.c_id == 8)
                {
                    MainController.OpenUI(UIEnum.SignMthPanel);
                }
                else if (c.UserMission.BaseMission.jump != string.Empty)
                {
                    jumpToStr(c.UserMission.BaseMission.jump, c.UserMission.BaseMission.property);
                }
            }
            else
            {
                // Throttle shared with the daily branch. If currTime is 100 and curServerTime is
                // still 100, the difference is 0, which is below 1, so the tap is dropped.
                if (Singleton.Instance.curServerTime - currTime < 1)
                {
                    return;
                }
                currTime = Singleton.Instance.curServerTime;
                data = new JsonData();
                data["mid"] = c.UserMission.mid;
                print("mid:" + c.UserMission.mid + " " + c.UserMission.BaseMission.info);
                // cb only displays the awards and does not call reset. The list is rebuilt only
                // when one of the handlers registered in Awake fires.
                SocketController.api("Mission.GetMissionAward", data, cb);
            }
        }
        else if (c.UserMissionDaily != null)
        {
            // Daily missions measure progress against num rather than c_num.
            if (c.UserMissionDaily.status == 0 || c.UserMissionDaily.progress < c.UserMissionDaily.BaseMissionDaily.num)
            {
                if (c.UserMissionDaily.BaseMissionDaily.jump != string.Empty)
                {
                    // The empty property makes any Copy or CopyElite jump fall back to the last
                    // chapter reached.
                    jumpToStr(c.UserMissionDaily.BaseMissionDaily.jump, string.Empty);
                }
            }
            else
            {
                if (Singleton.Instance.curServerTime - currTime < 1)
                {
                    return;
                }
                currTime = Singleton.Instance.curServerTime;
                data = new JsonData();
                data["mid"] = c.UserMissionDaily.mid;
                print("mid:" + c.UserMissionDaily.mid + " " + c.UserMissionDaily.BaseMissionDaily.info);
                SocketController.api("Mission.GetMissionDailyAward", data, cb);
            }
        }
    }


    /// <summary>
    /// A null key returns at once and an empty key does nothing. Known keys open their panel or
    /// scene. Any other key is passed to OpenUI as a panel name, and an exception from that call is
    /// caught and not rethrown to the caller.
    /// </summary>
    public static void jumpToStr(string jump, string property)
    {

        if (jump==null)
        {
            return;
        }
        // Copy jumps read the property JSON. A "cid" key selects a specific copy, a positive
        // "ccid" selects a chapter, and anything else falls back to getCopyLastVO. Example:
        // {"ccid":3} with CopyElite opens chapter 3 with partType 2.
        if (jump.Equals("Copy")|| jump.Equals("CopyElite"))
        {
            if (property != null && property != string.Empty)
            {
                if (JsonMapper.ToObject(property).Keys.Contains("cid"))
                {
                    OrderCopyVo itemLast = new OrderCopyVo();
                    itemLast.cid = (int)JsonMapper.ToObject(property)["cid"];
                    itemLast.partType = jump == "CopyElite" ? 2 : 1;
                    // In the farm scene the main scene is loaded with CopySelect as its target; in
                    // any other scene the panel opens directly without being added to the stack.
                    if (MainController.curScene == "farm")
                    {
                        MainController.loadMainSceneF(UIEnum.CopySelect, new Vo_CopySelect(itemLast), InCityType.NORMAL);
                    }
                    else
                    {
                        MainController.OpenUI(UIEnum.CopySelect, isAdd: false, obj: new Vo_CopySelect(itemLast));
                    }
                }
                else if (JsonMapper.ToObject(property).Keys.Contains("ccid"))
                {

                    int chapter_id = (int)JsonMapper.ToObject(property)["ccid"];
                    // A ccid of 0 or below counts as no chapter and uses the last chapter reached
                    // instead.
                    if (chapter_id<=0)
                    {
                        if (MainController.curScene == "farm")
                        {
                            MainController.loadMainSceneF(UIEnum.CopySelect, getCopyLastVO(jump), InCityType.NORMAL);
                        }
                        else
                        {
                            MainController.OpenUI(UIEnum.CopySelect, isAdd: false, obj: getCopyLastVO(jump));
                        }
                        return;
                    }
                    OrderCopyVo itemLast = new OrderCopyVo();
                    itemLast.id_chapter = (int)JsonMapper.ToObject(property)["ccid"];
                    itemLast.partType = jump == "CopyElite" ? 2 : 1;
                    if (MainController.curScene == "farm")
                    {
                        MainController.loadMainSceneF(UIEnum.CopySelect, new Vo_CopySelect(itemLast), InCityType.NORMAL);
                    }
                    else
                    {
                        MainController.OpenUI(UIEnum.CopySelect, isAdd: false, obj: new Vo_CopySelect(itemLast));
                    }
                }
                else
                {
                    if (MainController.curScene == "farm")
                    {
                        MainController.loadMainSceneF(UIEnum.CopySelect, getCopyLastVO(jump), InCityType.NORMAL);
                    }
                    else
                    {
                        MainController.OpenUI(UIEnum.CopySelect, isAdd: false, obj: getCopyLastVO(jump));
                    }
                }
            }
            else
            {
                if (MainController.curScene == "farm")
                {
                    MainController.loadMainSceneF(UIEnum.CopySelect, getCopyLastVO(jump), InCityType.NORMAL);
                }
                else
                {
                    MainController.OpenUI(UIEnum.CopySelect, isAdd: false, obj: getCopyLastVO(jump));
                }
            }
        }
        else if(jump.Equals("BuyAction"))
        {
            new AddAction();
        }
        else if(jump.Equals("BuyGold"))
        {
            MainController.OpenUI(UIEnum.GoldPointing);
        }
        else if(jump.Equals("Card"))
        {
            MainController.OpenUI(UIEnum.ChouCardV2);
        }
        else if(jump.Equals("CardEquip"))
        {
            MainController.OpenUI(UIEnum.ChouCardV2, obj: DrawHeroCardV2.Type_Equip);
        }
        else if (jump.Equals("Ladder"))
        {
            MainController.OpenUI(UIEnum.Ladder);
        }
        else if (jump.Equals("Equip"))
        {
            MainController.OpenUI(UIEnum.HeroUpgradeMainRole, obj: HeroUpgradeOpenType.EQUIP);
        }
        else if (jump.Equals("EquipStrong"))
        {
            MainController.OpenUI(UIEnum.EquipsStrengthen);
        }
        else if (jump.Equals("EquipPetStrengthen"))
        {
            // Looks among non-role pets with lv above 0. A pet whose equipped pet gear is below
            // its lvmax wins first, and the highest FightPower among those opens the strengthen
            // panel. If none qualifies, the strongest pet with no gear opens HeroPet on tab 5.
            // Pets whose gear is already at max are in neither group, so if every levelled pet has
            // maxed gear, plain HeroPet opens.
            User_pet p = null;
            User_equippet up = null;
            var hasLevelPets = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0);
            if (hasLevelPets.Count > 0)
            {
                var petNotCanLevel = hasLevelPets.FindAll(d => {
                    User_equippet e = d.UserEquipPet;
                    if (e == null) return false;
                    return e.lv < e.BaseEquipPet.lvmax;
                });
                if (petNotCanLevel.Count > 0)
                {
                    petNotCanLevel.Sort((x, y) =>
                    {
                        // Comparing y to x sorts descending; FightPowers 500 and 800 put the 800
                        // pet at index 0.
                        return y.FightPower.CompareTo(x.FightPower);
                    });
                    p = petNotCanLevel[0];
                    up = p.UserEquipPet;
                    MainController.OpenUI(UIEnum.EquipPetStrengthen, isAdd: true, obj: up);
                }
                else
                {
                    // 打开没有装备且战力最高的宠物;
                    var petsWithoutEquip = hasLevelPets.FindAll(d => d.UserEquipPet == null);
                    if (petsWithoutEquip.Count == 0)
                    {
                        MainController.OpenUI(UIEnum.HeroPet);
                        return;
                    }
                    petsWithoutEquip.Sort((x, y) =>
                    {
                        return y.FightPower.CompareTo(x.FightPower);
                    });
                    p = petsWithoutEquip[0];
                    HeroPetData heroPetData = new HeroPetData();
                    heroPetData.userPet = p;
                    heroPetData.selectTab = 5;
                    MainController.OpenUI(UIEnum.HeroPet, isAdd: true, obj: heroPetData);
                }
            }
            else
            {
                MainController.OpenUI(UIEnum.HeroPet);
            }
        }
        else if (jump.Equals("Skill"))
        {
            MainController.OpenUI(UIEnum.HeroUpgradeMainRole, obj: HeroUpgradeOpenType.SKILL);
        }
        else if (jump.Equals("MainRole"))
        {
            MainController.OpenUI(UIEnum.HeroUpgradeMainRole);
        }
        else if (jump.Equals("HeroPet"))
        {
            MainController.OpenUI(UIEnum.HeroPet);
        }
        else if (jump.Equals("Friend"))
        {
            MainController.OpenUI(UIEnum.Social);
        }
        else if (jump.Equals("Charge"))
        {            
            MainController.OpenUI(UIEnum.Charge);
        }
        else if (jump.Equals("Farm"))
        {
            // Entering the farm from inside it only shows a tip.
            if (MainController.curScene == "farm")
            {
                DataPort.tip.ViewSys(Language.Get(11021), false);
                return;
            }
            MainController.enterFarm();
        }
        else if (jump.Equals("CopyGold"))
        {
            MainController.OpenUI(UIEnum.CopyActivList, obj: DataPort.copyAct.GetCopyNumBuyChapter(3));
        }
        else if (jump.Equals("CopyForest"))
        {
            MainController.OpenUI(UIEnum.CopyActivList, obj: DataPort.copyAct.GetCopyNumBuyChapter(1));
        }
        else if (jump.Equals("CopyKill"))
        {
            MainController.OpenUI(UIEnum.CopyActivList, obj: DataPort.copyAct.GetCopyNumBuyChapter(2));
        }
        else if (jump.Equals("CopyRune"))
        {
            MainController.OpenUI(UIEnum.CopyActivList, obj: DataPort.copyAct.GetCopyNumBuyChapter(5));
        }
        else if (jump.Equals("CopyBoar"))
        {            
            MainController.OpenUI(UIEnum.CopyActivList_boar);
        }
        else if (jump.Equals("Tower"))
        {
            MainController.OpenUI(UIEnum.TowerPanel);
        }
        else if (jump.Equals("Dig"))
        {
            MainController.OpenUI(UIEnum.CopyActiv_dig);
        }
        else if(jump.Equals("Maid"))
        {
            MainController.OpenUI(UIEnum.MaidLive2D);
        }
        else if(jump.Equals("GuildScienceList"))
        {
            User_guild_member member = DataPort.guild.GetMyMember();
            MainController.OpenUI(UIEnum.GuildMain, obj: new GuildJumpVo("GuildScienceList", null));
            // The guild panel opens in every case; the tip is added on top when the user's gid is
            // 0.
            if (DataPort.user.data.gid == 0) DataPort.tip.ViewSys(Language.Get(11022), false);
        }
        else if (jump.Equals("MonsterCard"))
        {
            MainController.OpenUI(jump);
        }
        else if (jump.Equals("GuildBoss"))
        {
            MainController.OpenUI(UIEnum.GuildMain, obj: new GuildJumpVo("GuildBoss", null));
        }
        else if (jump.Equals("CopyGulf"))
        {
            // When CheckRefreshTime reports true, only a tip is shown and nothing opens.
            if (DataPort.func.CheckRefreshTime("GulfTreasure")) { DataPort.tip.ViewSys(Language.Get(23058), false); return; }
            if (GulfTreasure.instance == null)
            {
                int openLevel = 0;
                int openDays = 0;
                // When the feature is not open, the level requirement takes precedence: the
                // day-based text is added only when openLevel is 0. If both are 0, an empty tip is
                // shown.
                if (!OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾, out openLevel, out openDays))
                {
                    string tip = string.Empty;
                    if (openLevel != 0)
                    {
                        tip += Language.Get(58, new string[] { openLevel.ToString() });
                    }
                    if (openLevel == 0 && openDays != 0)
                    {
                        tip += Language.Get(57, new string[] { openDays.ToString() });
                    }
                    DataPort.tip.ViewSys(tip, false);
                    return;
                }
                // The Mission panel is closed before the treasure scene is loaded together with
                // Main. When an instance already exists, a tip is shown instead of loading the
                // scene again.
                MainController.CloseUI(UIEnum.Mission, false);
                UISceneLoader.Create(new UISceneLoadConfig(UIEnum.scene_gulftreasure, true), new UISceneLoadConfig(UIEnum.Main, true), true, UIEnum.GulfTreasure);
            }
            else
            {
                DataPort.tip.ViewSys(Language.Get(11055), false);
            }
            
        }
        else if (jump.Equals("WorldBoss"))
        {
            MainController.OpenUI(UIEnum.WorldBoss);
        }
        else if (jump.Equals(string.Empty))
        {

        }
        else
        {//直接跳转到指定面板
            try
            {
                MainController.OpenUI(jump);
            }
            catch (Exception)
            {
                
            }
           
        }
    }
    /// <summary>
    /// Builds a selection for the last copy chapter of the given part type, 2 for CopyElite and 1
    /// otherwise, so the default "Copy" gives 1. LAN and Test servers use getLastCopyB and all
    /// other server types use getLastCopy; isComplete is passed through unchanged.
    /// </summary>
    public static Vo_CopySelect getCopyLastVO(string jump = "Copy", bool isComplete = false)
    {
		OrderCopyVo itemLast = new OrderCopyVo();
        itemLast.partType = jump.Equals("CopyElite") ? 2 : 1;
        if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.LAN || VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.Test)
        {
            User_copy user_copy = DataPort.copy.getLastCopyB(itemLast.partType, isComplete);
            itemLast.id_chapter = user_copy.chapter;
        }
        else
        {
			User_copy user_copy = DataPort.copy.getLastCopy(itemLast.partType, isComplete);
			itemLast.id_chapter = user_copy.chapter;
		}
        return new Vo_CopySelect(itemLast);
    }

    /// <summary>
    /// Response handler for list claims. Without an "addWards" key it does nothing; otherwise it
    /// shows the award list and then runs CheckOldLvUp.
    /// </summary>
    void cb(JsonData obj)
    {
        if (obj.Keys.Contains("addWards"))
        {
            print("获得奖励:" + obj["addWards"].ToString());
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
			Tip_TeamLvUp.CheckOldLvUp(null);
        }

    }

    void getAwardCB(JsonData data)
    {
        reset();
    }

    /// <summary>
    /// Callback run after the player reaches a mission NPC. If the NPC talk panel is already open,
    /// the tutorial advances step 5 and the panel receives the data. Otherwise the panel opens in
    /// the top container, and obj becomes null if it is not an NpcMissionVO.
    /// </summary>
    static void openMissionTip(object obj)
    {
        UIViewManager.Stop("NpcTalkV2");
        if (NpcTalkV2.isOpenIng)
        {
            Teach.StepNext(5);
            NpcTalkV2.instance.setData(obj);
        }
        else
        {
            MainController.OpenUI(UIEnum.NpcTalkV2, MainController.ContainerTop, obj as NpcMissionVO);
        }
    }

    /// <summary>
    /// 跳转到主线任务
    /// </summary>
    public static void ToMainMission(User_mission mis = null)
    {
        // With no mission given, the first mission of type 1 is used.
        if (mis == null)
        {
            var mlist = DataPort.mission.GetAllMissionBuyType(1);
            if (mlist.Count > 0)
            {
                mis = mlist[0];
            }
        }
        if (mis == null)
        {
            // While an NPC talk, a team level-up tip or a function-open tip is showing, the copy
            // screen is not opened and a tip appears instead.
            if (NpcTalkV2.isOpenIng || Tip_TeamLvUp.isOpenIng || TipOpenFunc.instance)
            {
                DataPort.tip.ViewSys(Language.Get(11019), false);
                return;
            }
            if (MainController.curScene == "farm")
            {
                MainController.loadMainSceneF(UIEnum.CopySelect, getCopyLastVO(), InCityType.NORMAL);
            }
            else
            {
                MainController.OpenUI(UIEnum.CopySelect, isAdd: false, obj: getCopyLastVO());
            }
        }
        else
        {
            // A mission above the user's level, or one with status 2, sends the player to the last
            // copy chapter, unless the same popups block it.
            if (mis.BaseMission.lv > DataPort.user.data.lv || mis.status == 2)
            {
                if (NpcTalkV2.isOpenIng || Tip_TeamLvUp.isOpenIng || TipOpenFunc.instance)
                {
                    DataPort.tip.ViewSys(Language.Get(11018, new string[] { mis.BaseMission.lv.ToString() }), false);
                    return;
                }
                if (MainController.curScene == "farm")
                {
                    MainController.loadMainSceneF(UIEnum.CopySelect, getCopyLastVO(), InCityType.NORMAL);
                }
                else
                {
                    MainController.OpenUI(UIEnum.CopySelect, isAdd: false, obj: getCopyLastVO());
                }
                return;
            }
            // Covers missions not yet received, plus received missions with status 0. A mission
            // with npc 0 falls through with no action.
            if (mis.status == 0 || (mis.status == 1 && !mis.isReceive))
            {
                if (mis.BaseMission.npc != 0)
                {
                    if (!mis.isReceive)
                    {
                        //未接取
                        if (!npcInScene(mis.BaseMission.npc, mis))
                        {
                            return;
                        }
                        // The order matters: the copy panel, the Mission panel and the other
                        // listed panels are closed and the scene is shown before the role walks to
                        // the NPC. openMissionTip runs on arrival.
                        if (Copy.single) Copy.single.OnClickClose();                    
                        NpcMissionVO vo = new NpcMissionVO();
                        vo.userMission = mis;
                        MainController.CloseUI(UIEnum.Mission, false);
                        closeOtherPanel();
                        ControllerScene.instance.setShowHideScene(true, false);
                        var roleCreater = DORVILIO.Walk.LocalRoleCreater.singleton;
                        roleCreater.gotoNpc(vo.userMission.BaseMission.npc.ToString(), vo, openMissionTip);
                    }
                    else if (mis.BaseMission.jump == UIEnum.Copy)
                    {//已接取
                        // A received Copy-jump mission does nothing but show a tip while the Copy
                        // panel is open; it does not close that panel.
                        if (Copy.single)
                        {
                            DataPort.tip.ViewSys(Language.Get(11020), false);
                            return;
                        }
                        MainController.CloseUI(UIEnum.Mission, false);
                        NpcMissionVO vo0 = new NpcMissionVO();
                        vo0.userMission = mis;
                        closeOtherPanel();
                        ControllerScene.instance.setShowHideScene(true, false);
                        var roleCreater = DORVILIO.Walk.LocalRoleCreater.singleton;
                        // The walk goes to the shared copy NPC, and on arrival the mission's own
                        // jump runs through JumpTo_MainMission.
                        roleCreater.gotoNpc(DORVILIO.Walk.LocalRoleCreater.npcCopy, vo0, (obj) => {
                            JumpTo_MainMission((obj as NpcMissionVO).userMission);
                        });
                    }
                    else if (!WeakTip.hasVOToMissionStep(mis))
                    {
                        //默认的时候
                        JumpTo_MainMission(mis);
                    }
                }
            }
            else if (mis.status == 1 && mis.isReceive)
            {//已完成
                // A finished and received mission walks to its npcEnd when one is set; with npcEnd
                // 0 the reward is claimed directly.
                if (mis.BaseMission.npcEnd != 0 && npcInScene(mis.BaseMission.npcEnd, mis))
                {
                    if (Copy.single) Copy.single.OnClickClose();
                    if (ControllerScene.instance) ControllerScene.instance.setShowHideScene(true, false);
                    MainController.CloseUI(UIEnum.Mission, false);
                    NpcMissionVO vo = new NpcMissionVO();
                    vo.userMission = mis;
                    closeOtherPanel();
                    var roleCreater = DORVILIO.Walk.LocalRoleCreater.singleton;
                    roleCreater.gotoNpc(vo.userMission.BaseMission.npcEnd.ToString(), vo, openMissionTip);
                }
                else
                {
                    toGetPrize(mis);
                }
            }
        }
    }

    // 关闭其他的面板
    public static void closeOtherPanel()
    {
        if (UIViewManager.FindPanel(UIEnum.HeroUpgradeMainRole))
            MainController.CloseUIToView(UIEnum.HeroUpgradeMainRole, false, true);
        if (UIViewManager.FindPanel(UIEnum.EquipsStone))
            MainController.CloseUIToView(UIEnum.EquipsStone, false, true);
        if (UIViewManager.FindPanel(UIEnum.EquipsRefine))
            MainController.CloseUIToView(UIEnum.EquipsRefine, false, true);
        if (UIViewManager.FindPanel(UIEnum.EquipsStrengthen))
            MainController.CloseUIToView(UIEnum.EquipsStrengthen, false, true);
        if (UIViewManager.FindPanel(UIEnum.HeroPet))
            MainController.CloseUIToView(UIEnum.HeroPet, false, true);
        if (UIViewManager.FindPanel(UIEnum.HeroPetProperty))
            MainController.CloseUIToView(UIEnum.HeroPetProperty, false, true);
        if (UIViewManager.FindPanel(UIEnum.ChouCardV2))
            MainController.CloseUIToView(UIEnum.ChouCardV2, false, true);
        if (DressUpController.Instance)
            MainController.CloseUIToView(UIEnum.DressUp, false, true);
        if (RideUpController.Instance)
            MainController.CloseUIToView(UIEnum.RideDressUp, false, true);
        if (UIViewManager.FindPanel(UIEnum.Ladder))
            MainController.CloseUIToView(UIEnum.Ladder, false, true);
        if (UIViewManager.FindPanel(UIEnum.LadderMonth))
            MainController.CloseUIToView(UIEnum.LadderMonth, false, true);
        if (UIViewManager.FindPanel(UIEnum.title))
            MainController.CloseUIToView(UIEnum.title, false, true);
        if (UIViewManager.FindPanel(UIEnum.SuperEquip))
            MainController.CloseUIToView(UIEnum.SuperEquip, false, true);
        if (UIViewManager.FindPanel(UIEnum.ActivityYY))
            MainController.CloseUIToView(UIEnum.ActivityYY, false, true);
    }
    static bool npcInScene(int npc, User_mission mis)
    {
        return true;
    }
    /// <summary>
    /// Static claim path with no currTime throttle. Its handler getCB shows the awards but does not
    /// run CheckOldLvUp.
    /// </summary>
    static void toGetPrize(User_mission mis)
    {
        JsonData data = new JsonData();
        data["mid"] = mis.mid;
        print("mid:" + mis.mid + " " + mis.BaseMission.info);
        SocketController.api("Mission.GetMissionAward", data, getCB);
    }
    static void getCB(JsonData obj)
    {
        if (obj.Keys.Contains("addWards"))
        {
            print("获得奖励:" + obj["addWards"].ToString());
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }
    }
    /// <summary>
    /// Only status 0 missions with a non-empty jump key navigate; a null mission or any other
    /// status does nothing.
    /// </summary>
    public static void JumpTo_MainMission(User_mission _UserMission)
    {
        if (_UserMission != null)
        {
            if (_UserMission.status == 0)
            {
                if (_UserMission.BaseMission.jump != string.Empty)
                {
                    jumpToStr(_UserMission.BaseMission.jump, _UserMission.BaseMission.property);
                }
            }
        }

    }

    /// <summary>
    /// Returns whether a mission type should show a hint. Type 22 is the negation of
    /// ChectEquipRuneed, type 5 checks that the main role's grow is 0, type 25 is always true, and
    /// unlisted types are false.
    /// </summary>
    public static bool weakTipMission(int missionType)
    {
        if (missionType == 22)
        {
            return !DataPort.pet.ChectEquipRuneed();
        }
        else if (missionType == 5)
        {
            return DataPort.pet.GetRoleMain().grow == 0;
        }
        else if (missionType == 23)
        {
            // Type 23 returns false when the first openBox entry for chapter 2, copy type 1 is
            // "1". Otherwise it returns true once that chapter's star total reaches the first
            // configured box's star value.
            User_star_box userStarBox = DataPort.starBox.GetUserStarBoxByCid(2, 1);
            string[] boxinfo = null;
            if (userStarBox != null)
            {
                boxinfo = userStarBox.openBox.ToArray(',', true);
                if (boxinfo[0].Equals("1"))
                {
					return false;
                }
            }
            var lsBaseAreaStarBox = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_area_starBox>("base_area_starBox", "chapter=" + 2 + " and copyType=" + 1, string.Empty);
            if (lsBaseAreaStarBox != null)
            {
				if (DataPort.copy.GetAllStar(2, 1) >= lsBaseAreaStarBox[0].star)
				{
					return true;
				}
            }
        }
        else if (missionType == 24)
        {
            User_star_box userStarBox = DataPort.starBox.GetUserStarBoxByCid(2, 1);
            string[] boxinfo = null;
            if (userStarBox != null)
            {
                // Type 24 splits the first configured box's prizes on ',', then the first prize on
                // ':', then its first part on '_'. When that gives two parts, the second is a pet
                // pid; for example "a_7" gives pid 7. It returns true when the user owns that pet
                // at lv 0.
                var baseAreaStarBox = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_area_starBox>("base_area_starBox", "chapter=" + 2 + " and copyType=" + 1, string.Empty);
                boxinfo = baseAreaStarBox.prizes.ToArray(',', true);
                string[] itemtype = boxinfo[0].ToArray(':', true);
                string[] itemInfo = itemtype[0].ToArray('_', true); ;
                if (itemInfo.Length == 2)
                {
                    int pid = int.Parse(itemInfo[1]);
                    User_pet userpet = DataPort.pet.GetUserPetPID(pid);
                    if (userpet != null && userpet.lv == 0)
                    {
                        return true;
                    }
                }
            }
        }
        else if (missionType == 25)
        {//开启藏宝海湾界面
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reports the egg mission only when the current main mission has c_id 33, is received and has
    /// status 0. The request has an empty payload, and its response is ignored.
    /// </summary>
    public static void RideEggMissionComp()
    {
        User_mission m = MainMissionBuyType(33);
        if (m != null && m.isReceive && m.status == 0)
        {
            JsonData data = new JsonData();
            SocketController.api("Mission.updateEggMiss", data, (_p) =>
            {
            });
        }
    }
    /// <summary>
    /// Returns the first type-1 mission only if its c_id equals cid; in every other case it returns
    /// null.
    /// </summary>
    public static User_mission MainMissionBuyType(int cid)
    {
        User_mission mission = null;
        List<User_mission> list = DataPort.mission.GetAllMissionBuyType(1);
        if (list.Count > 0)
        {
            mission = list[0];
        }
        if (mission == null)
        {
            return null;
        }
        if (mission.BaseMission.c_id == cid)
        {
            return mission;
        }
        return null;
    }
    /// <summary>
    /// Status code of the first type-1 mission: 0 none, 1 level too low, 2 not received, 3 received
    /// but unfinished, 4 status 1, 5 anything else. The checks run in that order, so a lv 20
    /// mission for a lv 15 user returns 1 even if it has been received.
    /// </summary>
    public static int MainMissionStatus()
    {
        User_mission mission = null;
        List<User_mission> list = DataPort.mission.GetAllMissionBuyType(1);
        if (list.Count > 0)
        {
            mission = list[0];
        }
        if (mission == null)
        {
            return 0;
        }
        if (mission.BaseMission.lv > DataPort.user.data.lv)
        {//未达等级
            return 1;
        }
        if (!mission.isReceive)
        {//未达到
            return 2;
        }
        if (mission.isReceive && mission.status == 0)
        {//没完成
            return 3;
        }
        if (mission.status == 1)
        {//已完成
            return 4;
        }
        return 5;
    }
}
