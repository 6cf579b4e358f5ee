/*
 * Runs the pre-battle panel for activity stages. BefofEnter takes the Vo_CellCopy stored under
 * "ReadyFightActiv" and, if present, init fills awards, hero preview and labels, then subscribes
 * to activity copy changes. A fight click checks level and the chapter's attempt count, locks the
 * button behind a six-second timer and sends the request. An accepted reply stores half-rewards
 * and loads the battle scene with FT 0.
 */
using Battle;
using DB;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Panel_ReadyFightAct : MonoBehaviour
{
    [SerializeField]
    private Image bgMap;
    /// <summary>
    /// Set only in init; OnClickFight returns while it is null, but the other handlers use it
    /// without a check.
    /// </summary>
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
    private CellItemList cellItemList;

    [SerializeField]
    private GameObject raidsCont;

    [SerializeField]
    private GameObject topBar;

    [SerializeField]
    private Button btnFight;

    [SerializeField]
    private CopyLoadHeroCH loadHeroCH;

    [SerializeField]
    private CopyLoadHeroTW loadHeroTW;

    /// <summary>
    /// The loader Awake activated; formation refreshes and visibility toggles go through it.
    /// </summary>
    private CopyLoadHero currLoad;

    /// <summary>
    /// Set in init; showPanel returns early while it refers to a live panel.
    /// </summary>
    public static Panel_ReadyFightAct instance;

    private bool isGoFight;
    /// <summary>
    /// False from the fight request until the reply or the six-second timer; while false,
    /// copyChange stores new data but skips the redraw.
    /// </summary>
    private bool isCanClickFight = true;

    /// <summary>
    /// Formation type T uses the TW loader; C and any other value use the CH loader.
    /// </summary>
    private void Awake()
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
    }
    void Start()
    {
    }
    /// <summary>
    /// Returns without init when the pipeline holds nothing or holds an object whose exact runtime
    /// type is not Vo_CellCopy, so a subclass is rejected too.
    /// </summary>
    public void BefofEnter()
    {
        object o = UIViewPipeline.Get("ReadyFightActiv", false);
        if (o == null)
        {
            return;
        }

        if (o.GetType() != typeof(Vo_CellCopy))
        {
            return;
        }

        init(o as Vo_CellCopy);
    }

    /// <summary>
    /// Closes the main camera only for a panel opened from inside a fight.
    /// </summary>
    public void AfterEnter()
    {
        if (vo.isFightClick)
        {
            InGameManager.I.CloseMainCamera();
        }
    }

    private void init(Vo_CellCopy _vo)
    {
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
        instance = this;
        vo = _vo;
        cellItemList.setData(vo.dataUserActiv.baseData.awardShow, ',', false, true, true);
        currLoad.loadRide();
        currLoad.loadHero();
        updataUI();

        // Subscribes last, after the labels are first drawn; OnDestroy removes the handler.
        DataPort.copyAct.onValueChanged += copyChange;
    }
    /// <summary>
    /// Unlike the normal stage panel, new data is stored even while a fight request is pending;
    /// only the redraw waits for the button to unlock.
    /// </summary>
    private void copyChange(User_copyActivity cp)
    {
        if (GameInfo.isLoadFight && !GameInfo.isFightEnd)
        {
            return;
        }
        if (cp != null)
        {
            vo.dataUserActiv = cp;
        }
        if (isCanClickFight)
        {
            updataUI();
        }
    }

    private void updataUI()
    {
        // The background comes from urlPic and falls back to part + "_1" when urlPic is empty or
        // the sprite is not found.
        Sprite sprite = null;
        if (!string.IsNullOrEmpty(vo.dataUserActiv.baseData.urlPic))
        {
            sprite = LoadManager.GetBundleAsset<Sprite>("town/ui", vo.dataUserActiv.baseData.urlPic);
        }
        if (sprite == null)
        {
            sprite = LoadManager.GetBundleAsset<Sprite>("town/ui", vo.dataUserActiv.baseData.part + "_1");
        }
        bgMap.sprite = sprite;

        txt_power.text = Func.Obj2StringNumber(User_pet.UserFightPower, -1);
        string[] infoPower;
        if (vo.dataBaseActiv.info.Contains("："))
        {
            infoPower = vo.dataBaseActiv.info.ToArray('：', true, true);
        }
        else
        {
            infoPower = vo.dataBaseActiv.info.ToArray(':', true, true);
        }

        // The recommended power is the text after the first colon, full-width or ASCII, inserted
        // into template 24016; with no colon it shows "0".
        txt_power1.text = Language.Get(24016, new string[] { infoPower.Length > 1 ? infoPower[1] : "0" });

        isGoFight = false;

        // The attempt count shown belongs to the stage's chapter, not to the single stage.
        txt_sweep.text = Language.Get(43021) + DataPort.copyAct.GetCopyNumBuyChapter(vo.dataUserActiv.chapter).num;

        txt_action.text = vo.dataUserActiv.baseData.needAction.ToString();
    }

    /// <summary>
    /// The guards run in order: no data, locked button, failed fight check. Only then is the button
    /// locked and the timer started.
    /// </summary>
    public void OnClickFight()
    {
        if (vo == null)
        {
            return;
        }

        if (!isCanClickFight)
        {
            return;
        }

        if (!isCanFight(vo.dataUserActiv.baseData.id, true))
        {
            return;
        }

        isCanClickFight = false;
        btnFight.interactable = false;
        StopCoroutine("delaySetBtnClick");
        StartCoroutine("delaySetBtnClick");
        DataPort.copyAct.GoFightApi(vo.dataUserActiv.baseData.id, goFightCB);
    }
    /// <summary>
    /// A fallback that unlocks the button six seconds after a request that has not been answered;
    /// goFightCB stops it on success.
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
        GameInfo.listAwards = new List<string>(p["halfAward"].ToString().ToArray('&', true, true));

        // Always loads a new battle scene with FT 0; this panel has no restart path for fights.
        GameInfo.LoadBattleScene(vo.dataUserActiv, 0);
    }

    public void ClickSweep()
    {
        DataPort.tip.ViewSys(Language.Get(43029));
    }

    /// <summary>
    /// No click throttle or tutorial step here. formatCB runs from the Formation view's Show-state
    /// after-enter event.
    /// </summary>
    public void ClickFormat()
    {
        currLoad.gameObject.SetActive(false);

        ForamtionData formationVo = new ForamtionData();
        formationVo.curFormationType = FormationType.NORMAL;
        formationVo.recommendPower = txt_power1.text;
        formationVo.bgFight = bgMap.sprite;

        UIViewSwitcher.LoadToState(transform.parent, "Formation", ViewState.Show, formationVo, true, false, false, (o) =>
        {
            UIView view = o.GetComponent<UIView>();
            view.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(delegate ()
            {
                formatCB();
            });
        });
    }

    private void formatCB()
    {
        currLoad.gameObject.SetActive(true);
        currLoad.loadRide();
        currLoad.loadHero();
        txt_power.text = Func.Obj2StringNumber(User_pet.UserFightPower, -1);
    }

    /// <summary>
    /// Inside the Copy screen the view is hidden before Copy's activity list is re-shown; otherwise
    /// MainController closes it.
    /// </summary>
    public void ClickClose()
    {
        if (CopySelectMapV2.single)
        {
            CopySelectMapV2.single.setYunEffVisable(false);
        }
        if (Copy.single)
        {
            UIViewSwitcher.SetState("ReadyFightActiv", ViewState.Hide, null, true, true);
            Copy.single.setShowActiv(true);
        }
        else
        {
            MainController.CloseUI("ReadyFightActiv", false);
        }

        if (vo.isFightClick)
        {
            GameInfo.CloseBattleScene();
        }
    }
    /// <summary>
    /// Activity data missing from the vo gives a tip. Otherwise the panel opens inside Copy's
    /// container list when Copy exists, or through MainController.
    /// </summary>
    public static void showPanel(Vo_CellCopy _vo)
    {
        if (_vo.dataUserActiv == null)
        {
            DataPort.tip.ViewSys(Language.Get(43014));
            return;
        }

        if (instance)
        {
            return;
        }

        if (Copy.single)
        {
            UIViewSwitcher.LoadToState(Copy.single.ContainerList.transform, "ReadyFightActiv", ViewState.Show, _vo, false, false, false, null, false);
        }
        else
        {
            MainController.OpenUI("ReadyFightActiv", null, _vo);
        }
    }
    /// <summary>
    /// The checks run in order: stage exists, level, chapter attempts; there is no action-point
    /// check. Tips appear only when isTip is true.
    /// </summary>
    public static bool isCanFight(int cid, bool isTip = false)
    {
        User_copyActivity _user = DataPort.copyAct.GetCopyBuyID(cid);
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
                    Base_copyActivity baseInfo = DBManager.I.DBH.SelectFirstDB<Base_copyActivity>("base_copyActivity", "id=" + cid, string.Empty);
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

        // Attempts are counted per chapter, so every stage in a chapter draws on the same pool.
        User_copyActNum user_copyAct = DataPort.copyAct.GetCopyNumBuyChapter(_user.chapter);
        if (user_copyAct.num < 1)
        {
            if (isTip)
            {
                DataPort.tip.ViewSys(Language.Get(43025));
            }
            return false;
        }

        return true;
    }
    /// <summary>
    /// Clears the data, the subscription and the timer, and resets both main-bar statuses for this
    /// view.
    /// </summary>
    void OnDestroy()
    {
        vo = null;
        DataPort.copyAct.onValueChanged -= copyChange;
        StopCoroutine("delaySetBtnClick");

        MainBarShowHide.SetStatus("ReadyFightActiv", false);
        MainBarShowHide.SetStatusScene("ReadyFightActiv", false);
    }
}
