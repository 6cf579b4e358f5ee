/*
 * Runs the pre-battle panel for a normal or hard stage. On each UI refresh it filters the stage's
 * award list against the main pet's career and feeds the result to a recycled icon table. It then
 * loads the hero preview and fills the labels from the stage's base and user data. Copy-data
 * change events refresh the labels while no fight request is pending. A fight click passes the
 * formation check and then either opens the assist list (hard stages) or checks attempts, level
 * and action points, loads bundle group "2" for parts 4 and up, and sends the fight request. An
 * accepted reply stores half-rewards, registers role fight properties and loads or restarts the
 * battle scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using Battle;
using DB;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Panel_ReadyFight : UIViewController<Vo_CellCopy>
{
    [SerializeField]
    private Image bgMap;

    [SerializeField]
    private TableView itemView;

    /// <summary>
    /// Set in init and cleared in OnDestroy; both showPanel overloads return early while it is set,
    /// so they never open a second panel.
    /// </summary>
    public static Panel_ReadyFight single;
    private Vo_CellCopy vo;

    [SerializeField]
    private Text txt_sweep;

    [SerializeField]
    private Text txt_action;

    [SerializeField]
    private Text txt_power1;

    [SerializeField]
    private TextMeshProUGUI txt_power;

    [SerializeField]
    private GameObject prefabIcoItem;

    [SerializeField]
    private Cell_CopyMissionBtn missionBtn;

    [SerializeField]
    private GameObject raidsCont;

    [SerializeField]
    private GameObject topBar;

    [SerializeField]
    private Button btnFight;

    [SerializeField]
    private TextMeshProUGUI txt_BtnFight;

    [SerializeField]
    private GameObject btnAddNum;

    [SerializeField]
    private Button btnSweep;

    [SerializeField]
    private CopyLoadHeroCH loadHeroCH;

    [SerializeField]
    private CopyLoadHeroTW loadHeroTW;

    /// <summary>
    /// The preview loader that Awake activated; every later ride/hero load and visibility toggle
    /// goes through it.
    /// </summary>
    private CopyLoadHero currLoad;

    /// <summary>
    /// Holds only cells the table created fresh; they are cleared in goFightCB before the battle,
    /// or in OnDestroy when no fight started.
    /// </summary>
    private List<CommonCell> commList = new List<CommonCell>();
    private List<string> listIcoStrItem;
    public bool isGoFight;

    /// <summary>
    /// False from the fight request until the reply or the six-second timer; while false,
    /// copyChange ignores updates and GoFight returns at once.
    /// </summary>
    private bool isCanClickFight = true;

    private PersonModel teachModel;

    /// <summary>
    /// Server time of the last formation open, used to drop repeat clicks that come less than 2
    /// units later.
    /// </summary>
    private int currtime = 0;

    /// <summary>
    /// Formation type T uses the TW loader; C and any other value fall back to the CH loader. The
    /// copy-change subscription made here is removed in goFightCB and again in OnDestroy; removing
    /// an absent handler does nothing.
    /// </summary>
    protected override void Awake()
    {
        if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.C)
        {
            loadHeroCH.gameObject.SetActive(true);
            loadHeroTW.gameObject.SetActive(false);
            currLoad = loadHeroCH;
        }
        else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.T)
        {
            loadHeroCH.gameObject.SetActive(false);
            loadHeroTW.gameObject.SetActive(true);
            currLoad = loadHeroTW;
        }
        else
        {
            loadHeroCH.gameObject.SetActive(true);
            loadHeroTW.gameObject.SetActive(false);
            currLoad = loadHeroCH;
        }
        base.Awake();
        DataPort.copy.onValueChanged += copyChange;
    }
    /// <summary>
    /// Every UI refresh re-runs init on the current data, so the award list and labels are rebuilt
    /// each time.
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        init(data);
    }
    /// <summary>
    /// Tutorial step 3 advances only once the teach id is past the first fight step, while step 4
    /// advances on every call.
    /// </summary>
    public void AfterEnter()
    {
        if (DataPort.user.data.teachID > TeachStepManage.ID_Fight1)
        {
            Teach.StepNext(3);
        }

        Teach.StepNext(4);

        if (vo.isFightClick)
        {
            InGameManager.I.CloseMainCamera();
        }

        if (Panel_CopyList.single != null)
        {
            Panel_CopyList.single.OnClickClose();
        }
    }
    private void init(Vo_CellCopy _vo)
    {
        // The top bar shows only when the panel was opened from inside a fight.
        topBar.gameObject.SetActive(_vo.isFightClick);

        DataPort.note.View(false);
        if (Copy.single)
        {
            Copy.single.setShow(false);
        }
        if (MainController.instance)
        {
            MainController.instance.FloorBtns.gameObject.SetActive(false);
        }
        single = this;
        vo = _vo;
        missionBtn.setData(vo);
        listIcoStrItem = new List<string>();
        User_pet pet = DataPort.pet.GetRoleMain();
        // Example, assuming ToArray splits on the separator: awardShow "101,202-1,203-2" with main
        // pet career 1 yields [101, 202]. Plain entries are kept whole, and suffixed entries keep
        // their prefix only when the suffix equals the career.
        string[] strAward = vo.dataBase.awardShow.ToArray(',', true, true);
        for (int i = 0; i < strAward.Length; i++)
        {
            string[] strItem = strAward[i].ToArray('-', true, true);
            if(strItem.Length > 1)
            {
                if (strItem[1].Equals(pet.BasePet.career.ToString()))
                {
                    listIcoStrItem.Add(strItem[0]);
                }
            }
            else
            {
                listIcoStrItem.Add(strAward[i]);
            }
        }
        // Installs the table delegates before updataUI calls ReloadData on them.
        updataItemView();

        currLoad.loadRide();
        currLoad.loadHero();

        updataUI();
    }

    /// <summary>
    /// Skips all work while a fight request is pending or a battle is loading and not yet ended;
    /// otherwise it takes the new user copy and redraws the labels.
    /// </summary>
    private void copyChange(User_copy cp)
    {
        if (!isCanClickFight || (GameInfo.isLoadFight && !GameInfo.isFightEnd))
        {
            return;
        }
        if (cp != null && vo != null)
        {
            vo.dataUser = cp;
        }
        if (isCanClickFight)
        {
            updataUI();
        }
    }
    #region Table列表
    /// <summary>
    /// The table has one row per award id, each a fixed 140 units. A fresh cell is instantiated and
    /// tracked in commList only when none can be dequeued; a reused cell just gets new data.
    /// </summary>
    private void updataItemView()
    {
        itemView.delegateNumberOfCells = delegate (TableView t)
        {
            return listIcoStrItem.Count;
        };
        itemView.delegateSizeOfIndex = delegate (TableView t, int i)
        {
            return 140f;
        };
        itemView.delegateTransformOfIndex = delegate (TableView t, int i)
        {
            RectTransform rect = t.DequeueReusabelCell(i);

            if (rect == null)
            {
                GameObject gameObject = GameObject.Instantiate(prefabIcoItem);
                CommonCellData data = new CommonCellData(listIcoStrItem[i]);
                data.num = 0;
                CommonCell cell = CommonCell.Create(gameObject.transform);
                cell.Data = data;
                commList.Add(cell);
                rect = gameObject.GetComponent<RectTransform>();
            }
            else
            {
                GameObject gameObject = rect.gameObject;
                CommonCellData data = new CommonCellData(listIcoStrItem[i]);
                data.num = 0;
                gameObject.GetComponentInChildren<CommonCell>().Data = data;
            }
            return rect;
        };
    }
    private void onClickCell(CommonCell _cell)
    {
    }
    #endregion
    /// <summary>
    /// The sweep button is active only at 3 stars, and the add-attempts button shows only when no
    /// attempts remain.
    /// </summary>
    private void updataUI()
    {
        if (vo.dataBase.type == Base_copy.TYPE_HARD)
        {
            txt_BtnFight.text = Language.Get(43009);
        }
        else
        {
            txt_BtnFight.text = Language.Get(43007);
        }

        if (vo.dataUser.starNum < 3)
        {
            btnSweep.interactable = false;
            btnSweep.gameObject.SetGrey(true,true);
        }
        else
        {
            btnSweep.interactable = true;
            btnSweep.gameObject.SetGrey(false,true);
        }
        btnAddNum.gameObject.SetActive(vo.dataUser.num <= 0);
        bgMap.sprite = LoadManager.GetBundleAsset<Sprite>("town/ui", vo.dataBase.part + "_1");
        txt_power.text = Func.Obj2StringNumber(User_pet.UserFightPower, -1);
        // Example: info "Power：5000" splits on the full-width colon into two parts and shows
        // "5000"; info with no colon gives one part and shows "0".
        string[] infoPower;
        if (vo.dataBase.info.Contains("："))
        {
            infoPower = vo.dataBase.info.ToArray('：', true, true);
        }
        else
        {
            infoPower = vo.dataBase.info.ToArray(':', true, true);
        }
        txt_power1.text = Language.Get(43020) + (infoPower.Length > 1 ? infoPower[1] : "0");
        isGoFight = false;
        txt_sweep.text = Language.Get(43021) + vo.dataUser.num;
        txt_action.text = vo.dataBase.needAction.ToString();
        
        // Rebuilds the award rows from listIcoStrItem through the delegates set in updataItemView.
        if (itemView != null)
        {
            itemView.ReloadData();
        }
    }

    void Start()
    {
    }

    public void ClickTeamL()
    {
    }

    /// <summary>
    /// Example: with currtime 100, a click at server time 101 is ignored and one at 102 proceeds.
    /// </summary>
    public void ClickFormat()
    {
        if (Singleton.Instance.curServerTime - currtime < 2)
            return;

        currtime = Singleton.Instance.curServerTime;

        setHeroVisible(false);
        ForamtionData formationVo = new ForamtionData();
        formationVo.curFormationType = FormationType.NORMAL;

        formationVo.recommendPower = txt_power1.text;
        formationVo.bgFight = bgMap.sprite;

        // formatCB is registered on the Formation view's Show-state after-enter event, so the
        // heroes reappear and reload only through that event.
        UIViewSwitcher.LoadToState(transform.parent, "Formation", ViewState.Show, formationVo, true, false, false, (o) =>
        {
            UIView view = o.GetComponent<UIView>();
            view.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(delegate ()
            {
                formatCB();
            });
            Teach.StepNext();
        });
    }

    /// <summary>
    /// Reloads ride and heroes and recomputes fight power, since the formation screen may have
    /// changed the team.
    /// </summary>
    private void formatCB()
    {
        Teach.StepNext();

        setHeroVisible(true);
        currLoad.loadRide();
        currLoad.loadHero();
        txt_power.text = Func.Obj2StringNumber(User_pet.UserFightPower, -1);
    }

    public void setHeroVisible(bool value)
    {
        currLoad.gameObject.SetActive(value);
    }

    /// <summary>
    /// Sweeping needs the stage passed and 3 stars; the Raids view opens inside raidsCont with the
    /// heroes hidden.
    /// </summary>
    public void ClickSweep()
    {
        if (vo.dataUser.isPass == 0)
        {
            DataPort.tip.ViewSys(Language.Get(43022));
            return;
        }
        if (vo.dataUser.starNum < 3)
        {
            DataPort.tip.ViewSys(Language.Get(43023));
            return;
        }

        setHeroVisible(false);

        UIViewSwitcher.LoadToState(raidsCont.transform, "Raids", ViewState.Show, vo.dataUser, true, false, false, null, false);
    }

    /// <summary>
    /// Shows the raidsAwards string from a reply, if the reply carries one.
    /// </summary>
    private void SignCallBack(JsonData p)
    {
        if (p.Contains("raidsAwards"))
        {
            string awards = (string)p["raidsAwards"];
            DataPort.tip.ViewAwardList(awards);
            print("奖励：" + awards);
        }
    }
    /// <summary>
    /// Downloads or loads asset bundle group "2" before the battle. cbFunc runs only from the
    /// completion callback, so it never runs if loading does not complete; a declined download
    /// turns the fight button back on.
    /// </summary>
    private void loadFB(Action cbFunc)
    {
        List<string> listBundlePath = new List<string>();
        listBundlePath.AddRange(AssetBundleUpdate.GetBundleList("2"));
        AssetBundleUpdate coroutine = LoadManager.LoadAssetBundle(listBundlePath.ToArray(), "FightAssetBundleKey", UpdateTestingUI.CreateYesDownloadRequestUI(false), delegate
        {
            btnFight.interactable = true;
        }, null, delegate
        {
            if (cbFunc != null)
            {
                cbFunc();
            }
        });
        StartCoroutine(coroutine);
    }
    /// <summary>
    /// When the formation check returns true nothing more happens here; otherwise hard stages go to
    /// the assist list and others to GoFight.
    /// </summary>
    public void ClickGoFight()
    {
        if (vo.dataBase.type == Base_copy.TYPE_HARD)
        {
            if (DataPort.pet.StartFightCheckFormation(FormationType.NORMAL, ClickFormat, showFriendList))
            {
                return;
            }
            showFriendList();
        }
        else
        {
            if (DataPort.pet.StartFightCheckFormation(FormationType.NORMAL, ClickFormat, GoFight))
            {
                return;
            }
            GoFight();
        }
    }
    /// <summary>
    /// Opens the friend list only when the reply carries assistList; any other reply leaves the
    /// panel unchanged.
    /// </summary>
    private void showFriendList()
    {
        JsonData param = new JsonData();
        SocketController.api("Social.assistInfo", param, delegate (JsonData p)
        {
            if (p.Contains("assistList"))
            {
                var assistList = p["assistList"];
                setHeroVisible(false);
                MainController.directOpen("CopyFriendList", gameObject, new CopyFriendList_VO(vo, assistList), true);
            }
        });
    }
    /// <summary>
    /// Reads a fresh user copy by stage id rather than trusting vo.dataUser.
    /// </summary>
    private void GoFight()
    {
        if (!isCanClickFight)
        {
            return;
        }
        User_copy user = DataPort.copy.GetCopyBuyID(vo.dataBase.id);

        if (user.num < 1)
        {
            // Example: VIP resetEliteT 3 with resetNum 3 leaves 0, so only a tip shows; with
            // resetNum 1 it leaves 2, so AddChallenge opens and a tip follows.
            Base_vip baseVip = DBManager.I.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + DataPort.vip.VipLv(), string.Empty);
            int num = baseVip.resetEliteT - user.resetNum;
            if (num <= 0)
            {
                DataPort.tip.ViewSys(Language.Get(43024));
                return;
            }
            new AddChallenge(vo.dataBase.id, 0, user);
            DataPort.tip.ViewSys(Language.Get(43025));
            return;
        }

        if (!isCanFight(vo.dataBase.id, true))
        {
            return;
        }

        // The button is disabled before the bundle load, because loadFB turns it back on only when
        // the download is declined.
        btnFight.interactable = false;
        if (vo.dataBase.part >= 4)
        {
            loadFB(delegate
            {
                // For parts 4 and up the click lock and six-second timer start only after the
                // bundles load, so a slow download does not eat the timeout.
                isCanClickFight = false;
                StopCoroutine("delaySetBtnClick");
                StartCoroutine("delaySetBtnClick");
                DataPort.copy.GoFightApi(vo.dataBase.id, goFightCB);
            });
        }
        else
        {
            isCanClickFight = false;
            StopCoroutine("delaySetBtnClick");
            StartCoroutine("delaySetBtnClick");
            DataPort.copy.GoFightApi(vo.dataBase.id, goFightCB);
        }
    }
    /// <summary>
    /// Started and stopped by name so StopCoroutine(string) can cancel it. It is a fallback that
    /// unlocks the button when no reply comes within six seconds.
    /// </summary>
    IEnumerator delaySetBtnClick()
    {
        yield return new WaitForSeconds(6f);

        isCanClickFight = true;
        btnFight.interactable = true;
    }
    private void goFightCB(JsonData p)
    {
        // Only a reply with "ok" other than 1 counts as failure; a reply with no "ok" key goes on
        // as success.
        if (p.Contains("ok") && (int)p["ok"] != 1)
        {
            isCanClickFight = true;
            btnFight.interactable = true;
            return;
        }

        StopCoroutine("delaySetBtnClick");
        isCanClickFight = false;
        btnFight.interactable = false;
        // Half-rewards arrive as one string joined by '&' and are stored for the battle.
        GameInfo.listAwards = new List<string>(p["halfAward"].ToString().ToArray('&', true, true));

        for (int i = 0; i < commList.Count; i++)
        {
            commList[i].Clear();
        }
        commList.Clear();

        isGoFight = true;
        User_copy user = DataPort.copy.GetCopyBuyID(vo.dataBase.id);
        // Unsubscribing stops copy updates during the battle from redrawing this panel.
        DataPort.copy.onValueChanged -= copyChange;
        FightBasePropertyData data = new FightCommonPropertyData();
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("plv", DataPort.user.GetUser().plv);
        data.SetData(dic);
        DataPort.fightProperty.Add("Role", FightStartTypeEnum.Common, data);
        // FT defaults to 0 when the reply lacks it. A panel opened from inside a fight restarts
        // the battle; otherwise a new battle scene loads.
        int FT = 0;
        if (p.Contains("FT"))
        {
            FT = int.Parse(p["FT"].ToString());
        }
        if (vo.isFightClick)
        {
            GameInfo.ReFight(user, FT);
        }
        else
        {
            GameInfo.LoadBattleScene(user, FT);
        }
    }
    public void ClickAddChallenge()
    {
        if (vo.dataUser.num <= 0)
        {
            new AddChallenge(vo.dataBase.id, 0, vo.dataUser);
        }
    }
    /// <summary>
    /// With a Copy screen present, that screen is re-shown and this view hidden through the
    /// switcher; otherwise MainController closes it. A panel opened from a fight also closes the
    /// battle scene.
    /// </summary>
    public void ClickClose()
    {
        if (CopySelectMapV2.single)
        {
            CopySelectMapV2.single.setYunEffVisable(false);
        }
        if (Copy.single)
        {
            Copy.single.setShow(true);
            UIViewSwitcher.SetState("ReadyFight", ViewState.Hide, null, true, true);
        }
        else
        {
            MainController.CloseUI("ReadyFight",false);
        }

        if (vo.isFightClick)
        {
            GameInfo.CloseBattleScene();
        }
    }
    public static void showPanel(int cid, GameObject _parent)
    {
        User_copy _user = DataPort.copy.GetCopyBuyID(cid);
        if (_user == null)
        {
            DataPort.tip.ViewSys(Language.Get(43014));
            return;
        }
        showPanel(new Vo_CellCopy(_user), _parent);
    }
    /// <summary>
    /// The tutorial advances even when a panel is already open and the call returns early.
    /// </summary>
    public static void showPanel(Vo_CellCopy _vo, GameObject _parent)
    {
        Teach.StepNext();

        if (single)
        {
            return;
        }

        UIViewSwitcher.LoadToState(_parent.transform, "ReadyFight", ViewState.Show, _vo, false, false, false, null, false);
    }

    /// <summary>
    /// The checks run in order: stage exists (cid 0, unknown id or locked have distinct tips),
    /// level, action points, attempts. It returns true only when all pass, and tips or dialogs
    /// appear only when isTip is true.
    /// </summary>
    public static bool isCanFight(int cid, bool isTip = false)
    {
        User_copy _user = DataPort.copy.GetCopyBuyID(cid);
        if (_user == null)
        {
            if (isTip)
            {
                if (cid == 0)
                {
                    DataPort.tip.ViewSys(Language.Get(43026));
                }
                else
                {
                    Base_copy baseInfo = DBManager.I.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + cid, string.Empty);
                    if (baseInfo == null)
                    {
                        DataPort.tip.ViewSys(Language.Get(43027));
                    }
                    else
                    {
                        DataPort.tip.ViewSys(Language.Get(43014));
                    }
                }
            }
            return false;
        }
        if (_user.baseData.openLv > DataPort.user.data.lv)
        {
            if (isTip)
            {
                DataPort.tip.ViewSys(Language.Get(58, new string[] { _user.baseData.openLv.ToString() }));
            }
            return false;
        }
        if (DataPort.user.data.action < _user.baseData.needAction)
        {
            if (isTip)
            {
                DataPort.tip.ViewSys(Language.Get(43028));
                MainController.OpenUI("TipBuyAction");
            }
            return false;
        }
        // With no attempts left and isTip set, this either tips that resets are used up or opens
        // AddChallenge, and returns false either way.
        if (_user.num < 1)
        {
            if (isTip)
            {
                Base_vip baseVip = DBManager.I.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + DataPort.vip.VipLv(), string.Empty);
                int num = baseVip.resetEliteT - _user.resetNum;
                if (num <= 0)
                {
                    DataPort.tip.ViewSys(Language.Get(43024));
                    return false;
                }
                new AddChallenge(_user.copyID, 0, _user);
                DataPort.tip.ViewSys(Language.Get(43025));
            }
            return false;
        }

        return true;
    }

    public void outAfter()
    {
    }
    /// <summary>
    /// Cells and the note view are handled here only when no fight started, since goFightCB already
    /// cleared the cells. The static reference, the subscription and the timer are released in
    /// every case.
    /// </summary>
    void OnDestroy()
    {
        if (!isGoFight)
        {

            for (int i = 0; i < commList.Count; i++)
            {
                commList[i].Clear();
            }
            commList.Clear();

            if (Copy.single == null)
            {
                DataPort.note.View(true);
            }
        }
        listIcoStrItem = null;
        single = null;
        vo = null;
        DataPort.copy.onValueChanged -= copyChange;
        StopCoroutine("delaySetBtnClick");

        MainBarShowHide.SetStatus("ReadyFight", false);
    }
}
