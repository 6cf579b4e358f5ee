/*
 * Drives the ladder screen, where the player challenges other players' entries shown on opponent
 * cards. When the panel is shown, OnAfterShow opens a loader and sends "Ladder.InitLadder". Its
 * callback, CallBackInit, then refreshes the rank, remaining challenges, button states, hero
 * models on stands, ride icon, opponent cards and fight power, and starts a one-second countdown
 * for timed ladders. A challenge checks the formation and calls "Ladder.ReadyFight", then builds a
 * FightVo_Ladder from both sides' pets and passes it to startFight or the battle scene; a sweep
 * reports a win through "Ladder.fightEnd" and re-runs init. OnBeforeHide sets _isClosing, so init
 * responses that arrive later are ignored.
 */
using System;
using System.Collections.Generic;
using Rank;
using UnityEngine;
using UnityEngine.UI;
using M;
using DB;
using TMPro;

public class LadderController : UIViewController

{
    [SerializeField] TextMeshProUGUI myRanking;
    [SerializeField] Button buttonShop;
    [SerializeField] Text myMoney;
    [SerializeField] Text myLastChallengeTimes;
    [SerializeField] Transform challengeGroup;
    [SerializeField] LadderPlayerChallenge challengePlayer;
    /// <summary>
    /// Index 0 is shown while challenges remain and index 1 otherwise; setButtonState also greys
    /// index 1, so at least two entries are required.
    /// </summary>
    [SerializeField] List<Transform> buttonGroup;
    [SerializeField] TextMeshProUGUI myFightPower;
    /// <summary>
    /// Hero stand slots. A pet at ladder position p stands on standS[p - 1 + heroStartIndex], so
    /// this array needs enough entries for the highest front position plus that offset.
    /// </summary>
    [SerializeField] GameObject[] standS;
    [SerializeField] RideModel standHelp;
    [SerializeField] HeroModel heroModleRes;
    [SerializeField] GameObject heroCont;
    [SerializeField] Button btnFormation;
    [SerializeField] GameObject objectRaidIcon;

    /// <summary>
    /// Models built by loadHero, in the same order as the filtered pet list; SetHeroModelActive
    /// depends on that order.
    /// </summary>
    List<HeroModel> listHeroModel;
    /// <summary>
    /// Four card slots, created on first use and filled lazily by updatePlayersInfo; each card is
    /// reused on later refreshes.
    /// </summary>
    List<LadderPlayerChallenge> listPlayersInfo;

    [SerializeField] GameObject obj_shop;
    [SerializeField] GameObject obj_leastTime;
    [SerializeField] LanguageLabel txt_leastTime;
    [SerializeField] TextMeshProUGUI txt_awards;


    [SerializeField] GameObject rideAdd;
    [SerializeField] Transform rideIconParen;
    CommonCell rideCell;
    
    /// <summary>
    /// Guards loadHero from rebuilding models on every init; UpdateFormation clears it so a changed
    /// formation is redrawn.
    /// </summary>
    bool _isSetHero = false;
    bool _isSetRide;

    bool _isInit;
    /// <summary>
    /// True for three seconds after a refresh request, which blocks further opponent refreshes.
    /// </summary>
    bool _isWaiting;

    /// <summary>
    /// Set when hiding starts; CallBackInit returns at once while it is true, so a late server
    /// reply cannot touch a closing panel.
    /// </summary>
    bool _isClosing = false;

    /// <summary>
    /// When assigned, receives the prepared fight data instead of the battle scene being loaded;
    /// OnDestroy clears it.
    /// </summary>
    public Action<FightVo_Ladder> startFight;

    /// <summary>
    /// Ladder-type formation context used by InitCheckPosAdd and userPetFormationType.
    /// </summary>
    ForamtionData formationData;

    /// <summary>
    /// Registers this controller with DataPort.ladder and turns on the currency shown for the
    /// configured shop type; OnDestroy reverses both.
    /// </summary>
    protected override void Awake()
    {
        _isClosing = false;
        DataPort.ladder.LadderController = this;

        switch (VersionInit.Instance.versionVo.shopType)
        {
            case VersionEnum.ShopType.ShopType_Dark:
                MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_BADGE, true);
                break;
            case VersionEnum.ShopType.ShopType_Medal:
                MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_GLABADGE, true);
                break;
        }
        // Remembered so onUpdateVipCount can rebuild the opponent cards only when the VIP level
        // actually changes.
        beforeVip = DataPort.user.GetUser().vip;
        formationData = new ForamtionData();
        formationData.curFormationType = FormationType.LADDER;

        base.Awake();

        // The 6-slot formation offsets stands by one (heroStartIndex 1) and the 8-slot formation
        // uses no offset (0); any other type keeps the default 0.
        if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.FormationNumType6)
        {
            heroStartIndex = herostartIndexArr[0];
        }
        else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.FormationNumType8)
        {
            heroStartIndex = herostartIndexArr[1];
        }
        UpdateVersionUI();
    }

    private int beforeVip = -1;

    /// <summary>
    /// A timed ladder hides the shop, shows the countdown and uses text 294 for awards; a normal
    /// ladder only sets text 25030, and only when the label is assigned.
    /// </summary>
    private void UpdateVersionUI()
    {
        switch (VersionInit.Instance.versionVo.ladderType)
        {
            case VersionEnum.LadderType.LadderType_Time:
                obj_shop.SetActive(false);
                obj_leastTime.SetActive(true);
                txt_awards.text = Language.Get(294);
                break;
            case VersionEnum.LadderType.LadderType_Normal:
                if (txt_awards != null)
                {
                    txt_awards.text = Language.Get(25030);
                }
                break;
        }
    }

    /// <summary>
    /// Starts the once-per-second TimerLadder only if it is not already running, so repeated init
    /// callbacks never stack timers.
    /// </summary>
    private void UpdateLeastTime()
    {
        switch (VersionInit.Instance.versionVo.ladderType)
        {
            case VersionEnum.LadderType.LadderType_Time:
                if (!IsInvoking("TimerLadder"))
                    InvokeRepeating("TimerLadder", 0, 1.0f);
                break;
        }
    }

    private void CancelLeastTime()
    {
        if (IsInvoking("TimerLadder"))
            CancelInvoke("TimerLadder");
    }

    bool isTimeJava = false;

    /// <summary>
    /// Remaining seconds are et minus the current server time; for example et 1000 and time 900
    /// shows 100 seconds formatted as d/h/m/s. At zero or below it sets isTimeJava, which stops
    /// further ticks from re-sending InitLadder until CallBackInit clears the flag.
    /// </summary>
    private void TimerLadder()
    {
        if (isTimeJava) return;
        int _time = DataPort.ladder.user_ladder_show.et - Singleton.Instance.curServerTime;
        if (_time > 0)
            txt_leastTime.text = Language.Get(293, new string[] { Func.dateFormat("d/h/m/s", _time) });
        else
        {
            isTimeJava = true;
            SocketController.api("Ladder.InitLadder", null, CallBackInit);
        }
    }

    void init()
    {
        _isInit = true;
        SocketController.api("Ladder.InitLadder", null, CallBackInit);
    }

    /// <summary>
    /// Every refresh funnels through here: the initial show, countdown expiry and sweep completion.
    /// The UI is redrawn from DataPort.ladder, which the request is expected to have updated before
    /// this runs.
    /// </summary>
    void CallBackInit(LitJson.JsonData d)
    {
        if (_isClosing) return;
        isTimeJava = false;
        _isInit = true;
        UIUpdateBaseInfo();
        setButtonState();
        loadHero();
        loadRide();
        UpdateUIChangllePlayers();
        UpdateFightPower();
        DataPort.loader.Close();

        UpdateLeastTime();

        // Closes the loader again after one second, in addition to the immediate Close above.
        Invoke("CancelBlock", 1.0f);
        WeakTip.onClickBtnNext(gameObject, "LadderPanel");
        DataPort.redMessage.UpdateMessageByName("ladder/record");
    }

    void CancelBlock()
    {
        DataPort.loader.Close();
    }

    /// <summary>
    /// Visibility is switched by setting local X scale to 0 or 1 rather than deactivating the
    /// objects. The ride cell is created once and afterwards only gets new Data; with no equipped
    /// ride its Data is cleared and the add button is shown.
    /// </summary>
    public void loadRideICON()
    {
        User_ride userRide = DataPort.ride.GetEquipedUserRide(FormationType.LADDER);
        if (userRide != null)
        {
            rideIconParen.transform.SetLocalScaleX(1);
            rideAdd.transform.SetLocalScaleX(0);
            if (rideCell == null)
            {
                rideCell = CommonCell.Create(rideIconParen, userRide.BaseRide);
                rideCell.onPointerDown = (c) =>
                {
                };
            }
            else
            {
                rideCell.Data = new CommonCellData(userRide.BaseRide);
            }
        }
        else
        {
            rideAdd.transform.SetLocalScaleX(1);
            if (rideCell != null)
                rideCell.Data = null;
            rideIconParen.transform.SetLocalScaleX(0);
        }
    }

    void loadRide()
    {
        loadRideICON();
    }

    /// <summary>
    /// Replaces all hero models with one per front-line ladder pet. Only pets whose positionLadder
    /// is at most FORMATION_NUM are drawn; pets beyond that are backups. For example, position 1
    /// with heroStartIndex 1 goes on standS[1], which is also activated.
    /// </summary>
    void loadHero()
    {
        if (_isSetHero)
            return;
        _isSetHero = true;
        // 判断 之前是否已经设置过了
        if (listHeroModel != null)
        {
            for (int i = 0; i < listHeroModel.Count; i++)
            {
                Destroy(listHeroModel[i].gameObject);
            }
            listHeroModel.Clear();
        }

        listHeroModel = new List<HeroModel>();
        List<User_pet> userPets = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d => d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));

        for (int i = 0; i < userPets.Count; i++)
        {
            HeroModel r = Instantiate(heroModleRes);
            FollowObjRes followObjRes = r.GetComponent<FollowObjRes>();
            if (followObjRes)
            {
                followObjRes.enabled = false;
            }
            r.personSize = 60f;
            standS[userPets[i].positionLadder - 1 + heroStartIndex].gameObject.SetActive(true);
            r.transform.SetParent(standS[userPets[i].positionLadder - 1 + heroStartIndex].transform, false);
            r.Data = userPets[i];
            listHeroModel.Add(r);
        }

        // After the models, it refreshes the extra-position display and pushes the ladder fight
        // power to the server if it changed.
        InitCheckPosAdd();

        CallToUpdateFight();
    }

    /// <summary>
    /// ladderPosAdd is read as two comma-separated "show-open" pairs. Each pair adds an entry, for
    /// position 11 and then position 12, once the user level reaches its show level; both are
    /// compared with data.lv. The int.Parse calls throw if either pair is missing or not numeric.
    /// </summary>
    private void InitCheckPosAdd()
    {
        listFormationAddPosOBJ.Clear();
        if (formationData.curFormationType == FormationType.LADDER)
        {
            string[] arr = DataPort.BaseInit.ladderPosAdd.ToArray(',', true, true);
            string[] lv = arr[0].ToArray('-', true, true);
            string[] vipLv = arr[1].ToArray('-', true, true);
            int showLv = int.Parse(lv[0]);
            int openLv = int.Parse(lv[1]);
            int showvipLv = int.Parse(vipLv[0]);
            int openvipLv = int.Parse(vipLv[1]);

            if (DataPort.user.data.lv >= showLv)
            {
                FormationAddPosOBJ f = new FormationAddPosOBJ();
                f.showLv = showLv;
                f.openLv = openLv;
                f.userPet = userPetFormationType(11);
                listFormationAddPosOBJ.Add(f);
            }
            if (DataPort.user.data.lv >= showvipLv)
            {
                FormationAddPosOBJ f = new FormationAddPosOBJ();
                f.showLv = showvipLv;
                f.openLv = openvipLv;
                f.userPet = userPetFormationType(12);
                listFormationAddPosOBJ.Add(f);
            }
            if (listFormationAddPosOBJ.Count > 0)
            {
                formationPosAdd.gameObject.SetActive(true);
                formationPosAdd.SetData(listFormationAddPosOBJ.Count);
                formationPosAdd.dataList = listFormationAddPosOBJ;
                formationPosAdd.Reload();
            }
            switch (listFormationAddPosOBJ.Count)
            {
                case 0:
                    formationPosAdd.gameObject.SetActive(false);
                    return;
                default:
                    // Shifts the widget left by 90 for each entry beyond the first: one entry
                    // gives x = 120, two give x = 30.
                    this.formationPosAdd.transform.SetLocalPositionX(120 - (listFormationAddPosOBJ.Count - 1) * 90);
                    return;
            }
        }
    }

    /// <summary>
    /// Finds the pet at the given index in the position field that matches the current formation
    /// type; returns null for other types or when no pet has that index.
    /// </summary>
    private User_pet userPetFormationType(int _index)
    {
        User_pet user_pet = null;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                user_pet = DataPort.pet.GetAllUserPet().Find(p => p.position == _index);
                break;
            case FormationType.PIG:
                user_pet = DataPort.pet.GetAllUserPet().Find(p => p.positionPig == _index);
                break;
            case FormationType.MAID:
                user_pet = DataPort.pet.GetAllUserPet().Find(p => p.positionMaid == _index);
                break;
            case FormationType.LADDER:
                user_pet = DataPort.pet.GetAllUserPet().Find(p => p.positionLadder == _index);
                break;
        }
        return user_pet;
    }//通过类型获取士兵的方法

    [SerializeField] FormationPosAdd formationPosAdd;

    private List<FormationAddPosOBJ> listFormationAddPosOBJ = new List<FormationAddPosOBJ>();

    /// <summary>
    /// Displays the sum of FightPower over front-line pets only, so backups beyond FORMATION_NUM do
    /// not count.
    /// </summary>
    void UpdateFightPower()
    {
        List<User_pet> userPets = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d => d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        int sum = 0;
        for (int i = 0; i < userPets.Count; i++)
        {
            sum += userPets[i].FightPower;
        }
        myFightPower.text = Func.Obj2StringNumber(sum);
    }

    /// <summary>
    /// Re-runs the same filter as loadHero and indexes listHeroModel with the same i, so the two
    /// lists must still line up; a formation change without a loadHero call would break that.
    /// </summary>
    void SetHeroModelActive(bool value)
    {
        List<User_pet> userPets = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d => d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        for (int i = 0; i < userPets.Count; i++)
        {
            listHeroModel[i].gameObject.SetActive(value);
            standS[userPets[i].positionLadder - 1 + heroStartIndex].gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Rebuilds the opponent cards only when the VIP level differs from the last one seen, then
    /// stores the current level either way.
    /// </summary>
    void onUpdateVipCount(User user)
    {
        if (beforeVip != DataPort.user.GetUser().vip)
        {
            UpdateUIChangllePlayers();
        }
        beforeVip = DataPort.user.GetUser().vip;
    }

    /// <summary>
    /// Does nothing when userLadder or its player list is null; otherwise each Vo goes to the card
    /// slot at the same index.
    /// </summary>
    public void UpdateUIChangllePlayers()
    {
        if (DataPort.ladder.userLadder != null)
        {
            List<LadderPlayerChallengeVo> ladderPlayList = DataPort.ladder.userLadder.listLadderPlayerInfoVo;
            if (ladderPlayList != null)
            {
                int childCounts = ladderPlayList.Count;
                for (int i = 0; i < childCounts; i++)
                {
                    LadderPlayerChallengeVo vo = ladderPlayList[i];
                    updatePlayersInfo(vo, i);
                }
            }
        }
    }

    int heroStartIndex;
    int[] herostartIndexArr = new int[] { 1, 0 };

    /// <summary>
    /// index must be 0 to 3, because only four slots exist. Click and challenge handlers are
    /// attached once, when the card is created.
    /// </summary>
    void updatePlayersInfo(LadderPlayerChallengeVo vo, int index)
    {
        if (listPlayersInfo == null)
        {
            listPlayersInfo = new List<LadderPlayerChallenge>();
            for (int i = 0; i < 4; i++)
            {
                listPlayersInfo.Add(null);
            }
        }
        if (listPlayersInfo[index] == null)
        {
            LadderPlayerChallenge lpc = Instantiate(challengePlayer);
            lpc.actionCell += OnClickCell;
            lpc.actionChallenge += OnClickPlayerChallenge;
            // Handlers are attached when a card is first created. Later Vo updates reuse the
            // card and refresh its sweep handler to match the new Vo.
            if (vo.isLowChallenge)
                lpc.actionSweep += OnClickPlayerSweep;
            lpc.Vo = vo;
            lpc.gameObject.transform.SetParent(challengeGroup, false);
            listPlayersInfo[index] = lpc;
        }
        else
        {
            // Removing before the conditional add keeps at most one sweep handler, whether or not
            // the previous Vo allowed sweeping.
            listPlayersInfo[index].actionSweep -= OnClickPlayerSweep;
            if (vo.isLowChallenge)
                listPlayersInfo[index].actionSweep += OnClickPlayerSweep;
            listPlayersInfo[index].Vo = vo;
        }
    }

    /// <summary>
    /// Sweeps without a battle: it reports a win with isRaids set and shows the awards. Experience
    /// and level are captured before the request so the callback can compute before and after
    /// totals, each adding exp2 from base_exp for the level.
    /// </summary>
    void OnClickPlayerSweep(string obj)
    {
        if (!DataPort.ladder.isCanChanglle())
        {
            DataPort.tip.ViewSys(Language.Get(25001));
            return;
        }

        User_pet _user_pet = DataPort.pet.GetUserPetPID(DataPort.user.data.roleId);
        int lastExp = _user_pet.LvExp;
        int lastLvExpMax = _user_pet.LvExpMax;
        int lastLv = DataPort.user.data.lv;

        int rank = DataPort.ladder.userLadder.rank;
        LitJson.JsonData jsonData = new LitJson.JsonData();
        jsonData["puid"] = obj;
        jsonData["isWin"] = 1;
        jsonData["isRaids"] = 1;

        SocketController.api("Ladder.fightEnd", jsonData, (LitJson.JsonData d) =>
        {
            string jsonStr = LitJson.JsonMapper.ToJson(d);
            LadderFightEndVo vo = new LadderFightEndVo();

            Base_exp exp = DBManager.I.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + lastLv);
            vo.lastExpSum = lastExp + exp.exp2;

            _user_pet = DataPort.pet.GetUserPetPID(DataPort.user.data.roleId);
            exp = DBManager.I.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + DataPort.user.data.lv);
            vo.curExpSum = _user_pet.exp + exp.exp2;

            // The data string is split on commas, with the rank in field 0. If it contains "spar",
            // awards are fields 2 and 3 rejoined and history rank is field 4; otherwise awards are
            // field 2 and history rank is field 3. For example "5,x,a,7" gives rank 5, awards "a"
            // and history 7.
            if (((System.Collections.IDictionary)d).Contains("data"))
            {
                string data = (string)d["data"];
                string[] paramers = data.Split(',');
                vo.rank = Convert.ToInt32(paramers[0]);

                if (data.IndexOf("spar") != -1)
                {
                    vo.awards = paramers[2] + ',' + paramers[3];
                    vo.histroyRank = Convert.ToInt32(paramers[4]);
                }
                else
                {
                    vo.awards = paramers[2];
                    vo.histroyRank = Convert.ToInt32(paramers[3]);
                }
            }
            DataPort.tip.ViewAwardList(vo.awards, null);
            // The sweep used a challenge, so the whole panel is reloaded through init.
            OnClickSweepReturn();
        });
    }

    void OnClickSweepReturn()
    {
        init();
    }

    /// <summary>
    /// Ignores clicks within one second of the last one; currTime is shared with
    /// OnClickBtnBattleRecord, so the two throttle each other.
    /// </summary>
    void OnClickPlayerChallenge(string obj)
    {
        if (Singleton.Instance.curServerTime - currTime < 1)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;

        if (!DataPort.ladder.isCanChanglle())
        {
            // With no challenges left, the click turns into the buy-more or VIP offer.
            OnClickBtnAddChangeChallenge();
            return;
        }
        // Stored because GoFight may run later as a callback from the formation check, not only
        // right below.
        ChanglleUID = obj;

        // When the check returns true, it takes over by way of OnClickSetFormation or GoFight, so
        // this method stops here.
        if (DataPort.pet.StartFightCheckFormation(FormationType.LADDER, OnClickSetFormation, GoFight))
        {
            return;
        }
        GoFight();

    }

    /// <summary>
    /// Refuses to start while the ladder is in its refresh window; otherwise requests a fight
    /// against ChanglleUID.
    /// </summary>
    void GoFight()
    {
        if (DataPort.func.CheckRefreshTime("Ladder"))
        {
            DataPort.tip.ViewSys(Language.Get(23058));
            return;
        }
        LitJson.JsonData jsonData = new LitJson.JsonData();

        jsonData["puid"] = ChanglleUID;

        SocketController.api("Ladder.ReadyFight", jsonData, CallBackCanEnterChallenge);
    }

    string ChanglleUID;

    void CancelWaitJava()
    {
        if (IsInvoking("CancelWaitJava"))
            CancelInvoke("CancelWaitJava");
    }

    /// <summary>
    /// Each entry under "players" is fed into one FightPlayerVO, which gathers the enemy pets,
    /// power and name. Both sides are split at FORMATION_NUM into front line and backups; backup
    /// lists are set only when non-empty, so otherwise they keep their default.
    /// </summary>
    private void CallBackCanEnterChallenge(LitJson.JsonData data)
    {
        System.Collections.IDictionary dataDict = data;

        FightPlayerVO fpv = new FightPlayerVO();
        if (dataDict.Contains("players"))
        {
            LitJson.JsonData ladder = data["players"];
            for (int i = 0; i < ladder.Count; i++)
            {
                fpv.SetData(ladder[i], FightStartTypeEnum.Ladder);
            }
        }
        FightVo_Ladder ladderVo = new FightVo_Ladder();
        ladderVo.list_userPet_my = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d => d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        ladderVo.list_userPet_enemy = fpv.listUserPets.FindAll(d => d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));

        List<User_pet> myBackup = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d => d.positionLadder > DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        List<User_pet> enemyBackup = fpv.listUserPets.FindAll(d => d.positionLadder > DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));

        if (myBackup.Count > 0)
        {
            ladderVo.myBackup = myBackup;
        }
        if (enemyBackup.Count > 0)
        {
            ladderVo.enemyBackup = enemyBackup;
        }

        // The fight is dropped with a message if either front line is empty.
        if (ladderVo.list_userPet_my.Count <= 0 || ladderVo.list_userPet_enemy.Count <= 0)
        {
            DataPort.tip.ViewSys("请布阵至少一个英雄");
            return;
        }
        
        List<User_pet> current = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll(d => d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
        XorInt sum = 0;
        for (int i = 0; i < current.Count; i++)
        {
            sum += current[i].FightPower;
        }

        ladderVo.fight_my = (int)sum;
        ladderVo.fight_enemy = fpv.fight;

        ladderVo.name_my = DataPort.user.GetUser().name;
        ladderVo.name_enemy = fpv.name;
        // halfAward is split on '&' into the drop list; a missing key fails here.
        ladderVo.awardsDrop = data["halfAward"].ToString().ToArray('&', true, true);

        User_ride equipedUserRide = DataPort.ride.GetEquipedUserRide(FormationType.LADDER);
        // 0 marks "no ride" when nothing is equipped for the ladder.
        ladderVo.rid = equipedUserRide != null ? equipedUserRide.rid : 0;

        FightBasePropertyData battleData = new FightLadderPropertyData();
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("plv", DataPort.user.GetUser().plv);
        battleData.SetData(dic);
        // Property data keyed "Role" for ladder fights carries the player's plv and must be
        // registered before the fight starts.
        DataPort.fightProperty.Add("Role", FightStartTypeEnum.Ladder, battleData);

        startFightGame(ladderVo);
    }

    /// <summary>
    /// Closes the title receiver before handing off the fight.
    /// </summary>
    public void startFightGame(FightVo_Ladder vo)
    {
        DataPort.titleRecevie.Close();
        if (startFight != null)
            startFight(vo);
        else
            GameInfo.LoadBattleScene(vo);
    }

    /// <summary>
    /// Activates exactly the transforms whose index is in listInt and deactivates every other one.
    /// </summary>
    void SetActiveInTransformList(List<Transform> tranformList, List<int> listInt)
    {
        for (int i = 0; i < tranformList.Count; i++)
        {
            if (listInt.IndexOf(i) != -1)
            {
                tranformList[i].gameObject.SetActive(true);
            }
            else
            {
                tranformList[i].gameObject.SetActive(false);
            }
        }
    }

    int time = -1;

    /// <summary>
    /// Has its own one-second throttle in the time field, separate from currTime. It asks the chat
    /// service for the opponent's player data with type 1 and shows it in a user info tip.
    /// </summary>
    void OnClickCell(LadderPlayerChallengeVo c)
    {
        int _curTime = Singleton.Instance.curServerTime;
        if (_curTime - time < 1)
            return;

        time = _curTime;
        RankingVo vo = new RankingVo();
        vo.uid = Convert.ToInt32(c.uid);
        vo.lv = c.level;
        vo.name = c.name;
        vo.data = c.fight.ToString();
        LitJson.JsonData _jsonData = new LitJson.JsonData();
        _jsonData["fid"] = vo.uid;
        List<User_pet> _pets = c.pets;

        LitJson.JsonData jsonData = new LitJson.JsonData();
        jsonData["ouid"] = vo.uid;
        jsonData["type"] = 1;
        SocketController.api("Chat.GetChatPlayerData", jsonData, (LitJson.JsonData d) =>
        {
            TipUserInfoVo user = new TipUserInfoVo();
            user.uid = vo.uid.ToString();
            user.data = d;
            DataPort.tip.ViewUserInfo(user);
        });
    }

    public void OnClickBtnBackToMain()
    {
        MainController.CloseUI("Ladder");
    }

    /// <summary>
    /// Locks refreshes for three seconds; StopWaitRefresh releases the lock and cancels any pending
    /// call.
    /// </summary>
    void RefreshWait()
    {
        _isWaiting = true;
        Invoke("StopWaitRefresh", 3.0f);
    }

    void StopWaitRefresh()
    {
        _isWaiting = false;
        CancelInvoke("StopWaitRefresh");
    }

    /// <summary>
    /// The wait starts before the challenge check, so even a press that sends nothing still locks
    /// refreshes for three seconds.
    /// </summary>
    public void OnClickChangeChallenge()
    {
        bool isSendRefeshPlayer = true;
        if (_isWaiting)
        {
            DataPort.tip.ViewSys(Language.Get(25003));
            return;
        }
        RefreshWait();
        if (!User_ladder.hasEnteranceLadder())
        {
            isSendRefeshPlayer = true;
        }
        if (!DataPort.ladder.isCanChanglle())
            return;
        if (isSendRefeshPlayer)
        {
            SocketController.api("Ladder.RefreshPlayer", null, CallbackRefeshPlayer);
        }
    }

    /// <summary>
    /// Does nothing while challenges remain. Otherwise it offers to buy more when buying is
    /// allowed; if not, it suggests the VIP screen when a next VIP level exists, and else shows
    /// text 25006.
    /// </summary>
    public void OnClickBtnAddChangeChallenge()
    {
        if (!DataPort.ladder.isCanChanglle())
        {
            if (DataPort.ladder.isCanAddCountChanglle())
            {
                showTipMessage();
                return;
            }
            int _vipLevel = DataPort.user.GetUser().vip;
            Base_vip tbl = DataPort.vip.SelectFirstBase(_vipLevel + 1);
            if (tbl != null)
            {
                TipDialogVo dialogVo = new TipDialogVo();
                dialogVo.isAnswer = true;
                dialogVo.content = Language.Get(25004);
                dialogVo.enterBtnName = Language.Get(25005);
                dialogVo.onEnter = () =>
                {

                    MainController.OpenUI("VIP", null, null, true, false, (GameObject o) =>
                    {
                        UIView uiView = o.GetComponent<UIView>();
                        uiView.stateTransform[(int)ViewState.Hide].callBeforeEnterState.AddListener(() =>
                        {
                        });
                    });
                };
                DataPort.tip.ViewDialog(dialogVo);
            }
            else
            {
                DataPort.tip.ViewSys(Language.Get(25006));
                return;
            }
        }
    }

    /// <summary>
    /// Text 233 gets the price and the purchasable count; confirming calls OnClickBtnBuyCount.
    /// </summary>
    void showTipMessage()
    {
        TipDialogVo dialogVo = new TipDialogVo();
        dialogVo.content = Language.Get(233, new string[] { DataPort.ladder.userLadder.addCountPrice.ToString(), DataPort.ladder.userLadder.addCount.ToString() });
        dialogVo.enterContent = Language.Get(25008);
        dialogVo.isAnswer = true;
        dialogVo.onEnter = OnClickBtnBuyCount;
        DataPort.tip.ViewDialog(dialogVo);
    }

    /// <summary>
    /// Sends the purchase only when there is enough currency for it; otherwise offers to open the
    /// Charge screen.
    /// </summary>
    void OnClickBtnBuyCount()
    {
        if (DataPort.ladder.isSparEnough())
            SocketController.api("Ladder.BuyCount", null, CallbackAddCount);
        else
            DataPort.tip.ViewAnswerGo(Language.Get(25009), Language.Get(25010), () => { MainController.OpenUI("Charge", null, null, false, false, null); }, null);
    }

    /// <summary>
    /// Stores the updated ladder data, redraws the count and buttons, and refreshes the related
    /// red-dot markers.
    /// </summary>
    void CallbackAddCount(LitJson.JsonData obj)
    {
        DataPort.ladder.userLadder.SetData(obj);
        UIUpdateBaseInfo();
        setButtonState();
        DataPort.redMessage.UpdateMessageByName("copyAct/ladder");
        DataPort.redMessage.UpdateMessageByName("copyAct");
    }

    /// <summary>
    /// Replaces the stored opponents with the response and redraws the cards in place.
    /// </summary>
    void CallbackRefeshPlayer(LitJson.JsonData jd)
    {
        DataPort.ladder.refreshPlayers(jd);
        UpdateUIChangllePlayers();
    }

    public void OnClickBtnShop()
    {
        MainController.OpenUI("Exchange", UIController.instance.canvasFront.gameObject, new ExchangeOpenVO(Exchange.TYPE_LADDER, false, string.Empty));
    }

    /// <summary>
    /// Hides the models, buttons and ride stand while the Formation view is open. A listener on
    /// that view's Hide state calls UpdateFormation once it closes, which restores them. The local
    /// formationData here hides the field of the same name.
    /// </summary>
    public void OnClickSetFormation()
    {
        ForamtionData formationData = new ForamtionData();
        formationData.curFormationType = FormationType.LADDER;

        formationData.bgFight = ladderBg.sprite;
        SetHeroModelActive(false);
        SetButtonActive(false);
        SetRideModelActive(false);
        obj_FormationAdd.SetActive(false);
        UIViewSwitcher.LoadToState(MainController.ContainerTop.transform, "Formation", ViewState.Show, formationData, true, false, false, (GameObject o) =>
        {
            UIView uiView = o.GetComponent<UIView>();
            uiView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(UpdateFormation);

            Teach.StepNext();
        });
    }

    /// <summary>
    /// Toggles the raid icon, the formation button and, on timed ladders, the countdown object.
    /// </summary>
    void SetButtonActive(bool v)
    {
        objectRaidIcon.gameObject.SetActive(v);
        btnFormation.gameObject.SetActive(v);

        switch (VersionInit.Instance.versionVo.ladderType)
        {
            case VersionEnum.LadderType.LadderType_Time:
                if (obj_leastTime != null)
                    obj_leastTime.SetActive(v);
                break;
        }
    }

    /// <summary>
    /// Clears the load guards so loadHero rebuilds models for the new formation, then shows
    /// everything hidden by OnClickSetFormation.
    /// </summary>
    void UpdateFormation()
    {
        _isSetHero = _isSetRide = false;
        loadHero();
        loadRide();
        UpdateFightPower();
        SetRideModelActive(true);
        SetHeroModelActive(true);
        SetButtonActive(true);
        obj_FormationAdd.SetActive(true);
    }

    [SerializeField] GameObject obj_FormationAdd;
    [SerializeField] Image ladderBg;

    /// <summary>
    /// Sends the ladder power only when it differs from the cached value; the cache is updated
    /// before the request, and the response is ignored.
    /// </summary>
    void CallToUpdateFight()
    {
        int curFight = User_pet.UserLadderPower;
        if (DataPort.ladder.fightLadder != curFight)
        {
            DataPort.ladder.fightLadder = curFight;
            LitJson.JsonData jsonData = new LitJson.JsonData();
            jsonData["lf"] = curFight.ToString();
            SocketController.api("Fight.UpdateLadderFight", jsonData, (LitJson.JsonData d) =>
            {
            });
        }
    }

    void SetRideModelActive(bool v)
    {
        standHelp.gameObject.SetActive(v);
    }

    /// <summary>
    /// Opens the rules view with the current rank and oldMaxRank.
    /// </summary>
    public void OnClickBtnRule()
    {
        LitJson.JsonData d = new LitJson.JsonData();
        d["oldMaxRank"] = DataPort.ladder.userLadder.oldMaxRank;
        d["rank"] = DataPort.ladder.userLadder.rank;
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "LadderInstruction", ViewState.Show, d, false, false, false, null);
    }

    /// <summary>
    /// The remaining-challenge count is shown over a fixed denominator of 10.
    /// </summary>
    public void UIUpdateBaseInfo()
    {
        myRanking.text = Func.Obj2StringNumber(DataPort.ladder.userLadder.rank);
        myLastChallengeTimes.text = DataPort.ladder.userLadder.count.ToString() + "/10";
    }

    /// <summary>
    /// Exactly one of buttonGroup 0 or 1 is active, depending on whether a challenge is available;
    /// button 1 is greyed when no more challenges can be bought.
    /// </summary>
    void setButtonState()
    {
        List<int> listInt = new List<int>();
        if (!DataPort.ladder.isCanChanglle())
        {
            listInt.Add(1);
        }
        else
        {
            listInt.Add(0);
        }
        SetActiveInTransformList(buttonGroup, listInt);
        Func.SetGrey(buttonGroup[1].gameObject, !DataPort.ladder.isCanAddCountChanglle());
        listInt = null;
    }

    public void OnClickBtnRankList()
    {
        MainController.OpenUI("Ranking", null, Rank.RankType.Pk);
    }

    /// <summary>
    /// Shares the one-second currTime throttle with challenge clicks before requesting the fight
    /// record.
    /// </summary>
    public void OnClickBtnBattleRecord()
    {
        if (Singleton.Instance.curServerTime - currTime < 1)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;

        SocketController.api("Ladder.getRecord", null, CallbackFightRecordData);
    }

    int currTime = -1;

    void CallbackFightRecordData(LitJson.JsonData obj)
    {
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "LadderFightRecord", ViewState.Show, obj, false, false, false, null);
    }

    /// <summary>
    /// Drops card references and destroys the hero models, clears startFight, turns off the
    /// currency display enabled in Awake, and unregisters from DataPort.ladder.
    /// </summary>
    void OnDestroy()
    {
        if (listPlayersInfo != null)
            listPlayersInfo.Clear();
        listPlayersInfo = null;
        if (listHeroModel != null)
        {
            for (int i = 0; i < listHeroModel.Count; i++)
            {
                Destroy(listHeroModel[i]);
            }
            listHeroModel.Clear();
        }
        listHeroModel = null;
        startFight = null;

        switch (VersionInit.Instance.versionVo.shopType)
        {
            case VersionEnum.ShopType.ShopType_Dark:
                MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_BADGE, false);
                break;
            case VersionEnum.ShopType.ShopType_Medal:
                MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_GLABADGE, false);
                break;
        }

        DataPort.ladder.LadderController = null;
    }

    /// <summary>
    /// The loader opened here is closed by CallBackInit when the init response arrives.
    /// </summary>
    protected override void OnAfterShow()
    {
        base.OnAfterShow();

        DataPort.loader.Open();

        init();
    }

    /// <summary>
    /// Stops the refresh lock timer and the countdown, then marks the panel as closing so pending
    /// init replies are ignored.
    /// </summary>
    protected override void OnBeforeHide()
    {
        base.OnBeforeHide();
        heroCont.SetActive(false);
        if (IsInvoking("StopWaitRefresh"))
            CancelInvoke("StopWaitRefresh");
        CancelLeastTime();
        _isClosing = true;
    }
}
