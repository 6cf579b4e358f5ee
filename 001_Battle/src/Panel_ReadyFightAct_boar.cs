/*
 * Shows the pre-battle panel for an activity copy run with the PIG formation: recommended pets,
 * awards, remaining entries and team power, and it starts the fight. The view pipeline hands a
 * Vo_CellCopy to BefofEnter, which runs init to fill the widgets and subscribe to activity-copy
 * changes; OnDestroy removes that subscription. A fight click passes the formation check and then
 * isCanFight, locks the button and calls the server, whose reply in goFightCB either unlocks the
 * button or builds the battle start data and loads the scene. The formation screen opened from
 * ClickFormat calls formatCB when it hides.
 */
using Battle;
using DB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Panel_ReadyFightAct_boar : MonoBehaviour
{
    [SerializeField]
    Vo_CellCopy vo;
    [SerializeField]
    Image BG;
    [SerializeField]
    Text txt_sweep;
    [SerializeField]
    Text txt_action;
    [SerializeField]
    Text txt_recommend;
    [SerializeField]
    TextMeshProUGUI txt_power;
    [SerializeField]
    CellItemList cellItemList;
    [SerializeField]
    CellItemList cellHeroList;
    [SerializeField]
    GameObject raidsCont;
    [SerializeField]
    GameObject topBar;
    [SerializeField]
    Button btnFight;
    [SerializeField]
    private CopyLoadHeroCH loadHeroCH;
    [SerializeField]
    private CopyLoadHeroTW loadHeroTW;
    private CopyLoadHero currLoad;
    private bool isGoFight;
    private bool isCanClickFight = true;

    public static Panel_ReadyFightAct_boar instance;

    /// <summary>
    /// Only the TW formation type uses loadHeroTW; CH and any other value fall back to loadHeroCH.
    /// </summary>
    private void Awake()
    {
        if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.CH)
        {
            loadHeroCH.gameObject.SetActive(true);
            loadHeroTW.gameObject.SetActive(false);
            currLoad = loadHeroCH;
        }
        else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.TW)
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
    }

    // Start is called before the first frame update
    void Start() { }

    public void BefofEnter()
    {
        object _obj = UIViewPipeline.Get("ReadyFightActivBoar");
        if (_obj == null)
        {
            return;
        }

        // The type must match exactly, so a subclass of Vo_CellCopy is also rejected and the panel
        // stays uninitialised.
        if (_obj.GetType() != typeof(Vo_CellCopy))
        {
            return;
        }

        init(_obj as Vo_CellCopy);
    }

    public void AfterEnter()
    {
        if (vo.isFightClick)
        {
            InGameManager.I.CloseMainCamera();
        }
    }

    // 初始化数据
    void init(Vo_CellCopy _vo)
    {
        // The top bar is shown only when the panel was opened by a fight click.
        topBar.gameObject.SetActive(_vo.isFightClick);

        DataPort.note.View(false);
        if (Copy.single)
            Copy.single.setShow(false);
        if(MainController.instance)
            MainController.instance.FloorBtns.gameObject.SetActive(false);
        // Set here rather than in Awake, so showPanel treats the panel as open only once init has
        // run.
        instance = this;
        vo = _vo;
        cellItemList.setData(vo.dataUserActiv.baseData.awardShow, ',');
        List<string> reconmendPets = getRecommendPets(vo.dataUserActiv.baseData.param);
        // getRecommendPets lists owned pets first and returns their count in element 1, so cells
        // whose index is below that count are shown in colour and the rest are greyed; for
        // example, a count of "2" leaves cells 0 and 1 in colour.
        cellHeroList.OnUpdateCommonCell = delegate(int i, CommonCell petItem)
        {
            petItem.setDefaultBg(false);
            petItem.setStar(false);
            if (i < int.Parse(reconmendPets[1])) petItem.setGrey(false, true);
            else petItem.setGrey(true, false);
        };
        cellHeroList.setData(reconmendPets[0], ',');

        currLoad.loadRide();
        currLoad.loadHero();

        updataUI();
        DataPort.copyAct.onValueChanged += copyChange;
    }

    void copyChange(User_copyActivity cp)
    {
        // Changes that arrive while a battle is loaded but not yet ended are ignored.
        if (GameInfo.isLoadFight && !GameInfo.isFightEnd)
            return;
        if (cp != null)
            vo.dataUserActiv = cp;
        // While a fight request is pending, the stored record is still updated but the widgets are
        // not redrawn.
        if (isCanClickFight) updataUI();
    }

    void updataUI()
    {
        // 设置当前战斗力
        txt_power.text = UpdateFight();
        // 设置推荐战斗力
        string[] strs;
        // The info text may use a full-width or an ASCII colon, and the recommended power is the
        // part after it; for example, "Power:5000" gives "5000", and text with no colon shows "0".
        if (vo.dataBaseActiv.info.Contains("：")) strs = vo.dataBaseActiv.info.ToArray('：');
        else strs = vo.dataBaseActiv.info.ToArray(':');
        txt_recommend.text = Language.Get(24016, new string[] { strs.Length > 1 ? strs[1] : "0" });

        isGoFight = false;
        txt_sweep.text = Language.Get(24009, new string[] { DataPort.copyAct.GetCopyNumBuyChapter(vo.dataUserActiv.chapter).num.ToString() });
        txt_action.text = vo.dataUserActiv.baseData.needAction.ToString();
    }

    // 开始战斗点击事件
    public void OnClickFight()
    {
        // When the formation check returns true, this method stops and the follow-up is left to
        // the ClickFormat and GoFight callbacks passed to it.
        if (DataPort.pet.StartFightCheckFormation(FormationType.PIG, ClickFormat, GoFight))
            return;
        GoFight();
    }

    // 开始战斗
    public void GoFight()
    {
        if (vo == null)
            return;
        if (!isCanClickFight) return;
        if (!isCanFight(vo.dataUserActiv.baseData.id, true)) return;
        // The button stays locked until the server reply or the six-second timer unlocks it,
        // whichever comes first; restarting the coroutine by name resets any earlier timer.
        isCanClickFight = false;
        btnFight.interactable = false;
        StopCoroutine("delaySetBtnClick");
        StartCoroutine("delaySetBtnClick");
        DataPort.copyAct.GoFightApi(vo.dataUserActiv.baseData.id, goFightCB);
    }

    private IEnumerator delaySetBtnClick()
    {
        yield return new WaitForSeconds(6);
        isCanClickFight = true;
        btnFight.interactable = true;
    }

    void goFightCB(JsonData p)
    {
        // A reply with no "ok" key, or with "ok" equal to 1, is treated as success.
        if (((IDictionary)p).Contains("ok") && (int)p["ok"] != 1)
        {
            isCanClickFight = true;
            btnFight.interactable = true;
            return;
        }

        // On success the fallback timer is stopped, so the button stays locked while the battle
        // scene loads.
        StopCoroutine("delaySetBtnClick");

        isCanClickFight = false;
        btnFight.interactable = false;
        GameInfo.listAwards = new List<string>(p["halfAward"].ToString().ToArray('&'));

        // UpdateFight returns formatted text, so the value is parsed back with NumberStyles.Any to
        // get the integer power.
        XorInt currFight = (XorInt)Func.str2NumberInt(UpdateFight(), NumberStyles.Any);
        FightStartCommon fightData = GameInfo.Copy2FightStart(vo.dataUserActiv, 0, (int)currFight);
        User_ride ride = DataPort.ride.GetEquipedUserRide(FormationType.PIG);
        // Ride id 0 is sent when no ride is equipped for the PIG formation.
        fightData.rid = ride != null ? ride.rid : 0;

        GameInfo.LoadBattleScene(fightData);
    }

    public void ClickSweep()
    {
        DataPort.tip.ViewSys(Language.Get(24021));
    }

    public void ClickClose()
    {
        if (CopySelectMapV2.single)
            CopySelectMapV2.single.setYunEffVisable(false);

        // Inside the copy screen the panel is only hidden and the activity list is shown again;
        // otherwise the panel is closed as a standalone UI.
        if (Copy.single)
        {
            UIViewSwitcher.SetState("ReadyFightActivBoar", ViewState.Hide);
            Copy.single.setShowActiv(true);
        }
        else
        {
            MainController.CloseUI("ReadyFightActivBoar");
        }
        if (vo.isFightClick)
            GameInfo.CloseBattleScene();
    }

    public static void showPanel(Vo_CellCopy _vo)
    {
        // 判断当天还有没有开启次数
        if (_vo.dataUserActiv == null)
        {
            DataPort.tip.ViewSys(Language.Get(24018));
            return;
        }

        // A live instance means the panel is already open; a destroyed one evaluates false through
        // Unity's object comparison, so the panel can be opened again.
        if (instance)
            return;

        if (Copy.single)
        {
            UIViewSwitcher.LoadToState(Copy.single.ContainerList.transform, "ReadyFightActivBoar", ViewState.Show, _vo);
        }
        else
            MainController.OpenUI("ReadyFightActivBoar", null, _vo);
    }

    /// <summary>
    /// Checks, in order, that the player has a record for the copy, meets its opening level and has
    /// at least one entry left in its chapter. It returns false at the first failure and, when
    /// isTip is set, shows the matching message.
    /// </summary>
    public static bool isCanFight(int cid, bool isTip = false)
    {
        // 数据是否存在
        User_copyActivity _copyInfo = DataPort.copyAct.GetCopyBuyID(cid);
        if (_copyInfo == null)
        {
            if (isTip)
            {
                // cid 0, a cid with no base row and a known copy without a user record each get
                // their own message.
                if (cid == 0)
                    DataPort.tip.ViewSys(Language.Get(24020));
                else
                {
                    var baseData = DBManager.I.DBH.SelectFirstDB<Base_copyActivity>("base_copyActivity", "id=" + cid);
                    if (baseData == null)
                        DataPort.tip.ViewSys(Language.Get(24019));
                    else
                        DataPort.tip.ViewSys(Language.Get(24018));
                }
            }

            return false;
        }

        if (_copyInfo.baseData.openLv > DataPort.user.data.lv)
        {
            if (isTip)
            {
                DataPort.tip.ViewSys(Language.Get(24004, new string[] { _copyInfo.baseData.openLv.ToString() }));
            }

            return false;
        }

        User_copyActNum _num = DataPort.copyAct.GetCopyNumBuyChapter(_copyInfo.chapter);
        if (_num.num < 1)
        {
            if (isTip)
            {
                DataPort.tip.ViewSys(Language.Get(24017));
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Splits a comma-separated list of pet ids into pets owned with a level above 0 and the rest
    /// (not owned, or level 0), sorts each group by quality in descending order and writes each pet
    /// as "p_&lt;id&gt;:1". Element 0 is the joined string with owned pets first, and element 1 is
    /// the owned count. For example, "3,7" with pet 3 owned at level 5 and pet 7 not owned gives
    /// "p_3:1,p_7:1" and "1".
    /// </summary>
    List<string> getRecommendPets(string param)
    {
        List<string> dataNum = new List<string>();
        string strPetAll = string.Empty;
        string[] pidAll = param.Split(',');
        List<User_pet> haveHero = new List<User_pet>();
        List<Base_pet> nullHero = new List<Base_pet>();
        List<string> havePets = new List<string>();
        List<string> nullPets = new List<string>();
        foreach (var pidOne in pidAll)
        {
            User_pet thisOnePet = DataPort.pet.GetUserPetPID(int.Parse(pidOne));
            if (thisOnePet != null)
            {
                if (thisOnePet.lv == 0)
                {
                    Base_pet base_pet = DataPort.pet.SelectFirstBase(int.Parse(pidOne));
                    nullHero.Add(base_pet);
                }
                else
                {
                    haveHero.Add(thisOnePet);
                }
            }
            else
            {
                Base_pet base_pet = DataPort.pet.SelectFirstBase(int.Parse(pidOne));
                nullHero.Add(base_pet);
            }
        }

        List<User_pet> sortedhave = haveHero.OrderByDescending(s => s.BasePet.quality).ToList();
        List<Base_pet> sortednull = nullHero.OrderByDescending(s => s.quality).ToList();
        for (int i = 0; i < sortedhave.Count; i++)
        {
            havePets.Add("p_" + sortedhave[i].BasePet.id + ":1");
        }

        for (int i = 0; i < sortednull.Count; i++)
        {
            nullPets.Add("p_" + sortednull[i].id + ":1");
        }

        strPetAll = string.Join(",", havePets.ToArray()) + "," + string.Join(",", nullPets.ToArray());
        dataNum.Add(strPetAll);
        dataNum.Add(sortedhave.Count.ToString());
        return dataNum;
    }

    public void ClickFormat()
    {
        // The hero loader is hidden while the formation screen is open and is shown again in
        // formatCB.
        currLoad.gameObject.SetActive(false);
        var vo = new ForamtionData();
        vo.curFormationType = FormationType.PIG;
        vo.recommendPower = txt_recommend.text;
        vo.bgFight = BG.sprite;
        UIViewSwitcher.LoadToState(transform.parent, "Formation", ViewState.Show, vo, true, false,
            false, (g) =>
            {
                var t = g.GetComponent<UIView>();
                // formatCB runs after the formation view enters its Hide state, so heroes, ride
                // and power reflect any change made to the formation.
                t.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(formatCB);
            });
    }

    void formatCB()
    {
        currLoad.gameObject.SetActive(true);
        currLoad.loadRide();
        currLoad.loadHero();
        txt_power.text = UpdateFight();
    }

    /// <summary>
    /// Sums FightPower over the pets placed in the PIG formation and returns the total as formatted
    /// text for display.
    /// </summary>
    string UpdateFight()
    {
        int f = 0;
        var pets = DataPort.pet.GetUserPetsInPosition(FormationType.PIG);
        foreach (var pet in pets)
        {
            f += pet.FightPower;
        }

        return Func.Obj2StringNumber(f);
    }

    void OnDestroy()
    {
        vo = null;
        // Unsubscribing here stops the change event from calling into a destroyed panel.
        DataPort.copyAct.onValueChanged -= copyChange;
        StopCoroutine("delaySetBtnClick");
        vo = null;
        MainBarShowHide.SetStatus("ReadyFightActivBoar", false);
        MainBarShowHide.SetStatusScene("ReadyFightActivBoar", false);
    }
}
